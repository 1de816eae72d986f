using System;
using UnityEngine;

namespace ParkingGame
{
    /// <summary>
    /// Scales its object from closedScale to openScale over duration (Play), or back (PlayReverse).
    /// </summary>
    public class GameObjectAnimation : MonoBehaviour
    {
        public float duration = 0.25f;
        public Vector3 closedScale = Vector3.zero;
        public Vector3 openScale = Vector3.one;

        private float progress;
        private float direction;

        public bool IsPlaying
        {
            get { return direction != 0f; }
        }

        /// <summary>
        /// Plays from the first frame, closed.
        /// </summary>
        public void Play()
        {
            progress = 0f;
            direction = 1f;
            Apply();
        }

        /// <summary>
        /// Plays backward from the last frame, open.
        /// </summary>
        public void PlayReverse()
        {
            progress = 1f;
            direction = -1f;
            Apply();
        }

        /// <summary>
        /// Holds where it is.
        /// </summary>
        public void Stop()
        {
            direction = 0f;
        }

        void Update()
        {
            if (direction == 0f)
                return;

            progress = Math.Clamp(progress + direction * Time.deltaTime / duration, 0f, 1f);
            Apply();
            if (progress == 0f || progress == 1f)
                direction = 0f;
        }

        void Apply()
        {
            transform.localScale = Vector3.Lerp(closedScale, openScale, progress);
        }
    }
}
