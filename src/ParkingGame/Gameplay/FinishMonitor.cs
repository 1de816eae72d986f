using UnityEngine;

namespace ParkingGame.Gameplay
{
    /// <summary>
    /// Marks the level's finish; GameManager finds it when the level loads.
    /// </summary>
    public class FinishMonitor : MonoBehaviour
    {
    }
}
