using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame
{
    public enum Sound { PointOfInterest }

    /// <summary>
    /// Plays the clip set for each sound on its AudioSource.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class AudioManager : MonoBehaviour
    {
        [System.Serializable]
        public struct SoundClip
        {
            public Sound sound;
            public AudioClip clip;
        }

        public static AudioManager Instance { get; private set; }

        public List<SoundClip> clips = new List<SoundClip>();
        private AudioSource source;

        void Awake()
        {
            Instance = this;
            source = GetComponent<AudioSource>();
        }

        /// <summary>
        /// A clip still playing is cut off only when interrupt is set.
        /// </summary>
        public void Play(Sound sound, bool interrupt)
        {
            if (source.isPlaying && !interrupt)
                return;

            source.clip = clips.Find(x => x.sound == sound).clip;
            source.Play();
        }
    }
}
