/*
 * Turns a mouse release over the object's collider into a ButtonUp event that carries the button.
 */
using UnityEngine;

namespace ParkingGame
{
    /// <summary>
    /// Raises ButtonUp when clicked.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public event System.Action<Button> ButtonUp;

        void OnMouseUpAsButton()
        {
            if (ButtonUp != null)
                ButtonUp(this);
        }
    }
}
