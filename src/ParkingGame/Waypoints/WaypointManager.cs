/*
 * Keeps the level's waypoints in registration order and counts how many have been visited. That
 * count is the index of the active one, and a level load resets it.
 */
using System.Collections.Generic;
using UnityEngine;
using ParkingGame.Gameplay;

namespace ParkingGame.Waypoints
{
    /// <summary>
    /// The level's waypoints in order; the vehicle entering the active one visits it and the next
    /// becomes active.
    /// </summary>
    public class WaypointManager : MonoBehaviour
    {
        public static WaypointManager Instance { get; private set; }

        public event System.Action<Waypoint, bool> WaypointVisited;

        public List<Waypoint> Waypoints { get; } = new List<Waypoint>();
        /// <summary>
        /// Index of the active waypoint. Say A and B registered in that order: Visit(B) is ignored,
        /// Visit(A) makes B active, and Visit(B) then sets VisitedAll.
        /// </summary>
        private int visitedCount;

        public int Count
        {
            get { return Waypoints.Count; }
        }

        public bool VisitedAll
        {
            // With no waypoints this is true at once, and ActiveWaypoint is null.
            get { return visitedCount >= Waypoints.Count; }
        }

        public Waypoint ActiveWaypoint
        {
            get { return VisitedAll ? null : Waypoints[visitedCount]; }
        }

        void Awake()
        {
            Instance = this;
            GameManager.Instance.LevelLoaded += HandleLevelLoaded;
        }

        void OnDestroy()
        {
            if (GameManager.Instance != null)
                GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
        }

        void HandleLevelLoaded()
        {
            // Only the count resets; waypoints leave the list when destroyed.
            visitedCount = 0;
        }

        public void RegisterWaypoint(Waypoint waypoint)
        {
            Waypoints.Add(waypoint);
        }

        public void DeregisterWaypoint(Waypoint waypoint)
        {
            Waypoints.Remove(waypoint);
        }

        /// <summary>
        /// Only the active waypoint can be visited.
        /// </summary>
        public void Visit(Waypoint waypoint)
        {
            // A repeat or out-of-order visit does nothing.
            if (waypoint != ActiveWaypoint)
                return;

            visitedCount++;
            // Listeners always receive true here.
            if (WaypointVisited != null)
                WaypointVisited(waypoint, true);
        }
    }
}
