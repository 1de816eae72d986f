using UnityEngine;

namespace ParkingGame.Waypoints
{
    /// <summary>
    /// A waypoint of the level, registered with WaypointManager in the order of the level.
    /// </summary>
    public class Waypoint : MonoBehaviour
    {
        private int vehicleLayer;

        void Awake()
        {
            vehicleLayer = LayerMask.NameToLayer("Vehicle");
            WaypointManager.Instance.RegisterWaypoint(this);
        }

        void OnDestroy()
        {
            if (WaypointManager.Instance != null)
                WaypointManager.Instance.DeregisterWaypoint(this);
        }

        void OnTriggerEnter(Collider collider)
        {
            if (collider.gameObject.layer == vehicleLayer)
                WaypointManager.Instance.Visit(this);
        }
    }
}
