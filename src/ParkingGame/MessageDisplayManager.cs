using UnityEngine;

namespace ParkingGame
{
    /// <summary>
    /// Shows short messages on its sprite-text label.
    /// </summary>
    public class MessageDisplayManager : MonoBehaviour
    {
        public static MessageDisplayManager Instance { get; private set; }

        public exSpriteFont label;
        private float hideTime = -1f;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Shows the message for showTime seconds and hides it hideTime seconds later.
        /// </summary>
        public void DisplayMessage(string message, float showTime, float hideTime)
        {
            label.text = message;
            label.Commit();
            this.hideTime = Time.time + showTime + hideTime;
        }

        void Update()
        {
            if (hideTime >= 0 && Time.time >= hideTime)
            {
                hideTime = -1f;
                label.text = string.Empty;
                label.Commit();
            }
        }
    }
}
