using UnityEngine;

namespace ParkingGame
{
    /// <summary>
    /// A command run by the Button on its object: HandlePressed on each ButtonUp.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class ButtonCommand : MonoBehaviour
    {
        private Button button;

        protected virtual void Awake()
        {
            button = GetComponent<Button>();
            button.ButtonUp += HandlePressed;
        }

        protected virtual void OnDestroy()
        {
            if (button != null)
                button.ButtonUp -= HandlePressed;
        }

        /// <summary>
        /// The command itself; the base has none.
        /// </summary>
        protected virtual void HandlePressed(Button button)
        {
        }
    }
}
