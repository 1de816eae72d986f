using UnityEngine;
using ParkingGame.Levels;

/// <summary>
/// A landmark of the level: the vehicle's first entry visits it and earns its time bonus; a restart
/// makes it unvisited again.
/// </summary>
public class PointOfInterest : LevelElement
{
    public float timeBonus;
    private int vehicleLayer;

    public bool IsVisited { get; set; }

    void Awake()
    {
        vehicleLayer = LayerMask.NameToLayer("Vehicle");
        PointsOfInterestManager.Instance.RegisterPoint(this);
    }

    void OnDestroy()
    {
        if (PointsOfInterestManager.Instance != null)
            PointsOfInterestManager.Instance.DeregisterPoint(this);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer != vehicleLayer || IsVisited)
            return;

        IsVisited = true;
        PointsOfInterestManager.Instance.PointVisited(this, timeBonus);
    }

    public override void ResetObjectState()
    {
        base.ResetObjectState();
        IsVisited = false;
    }
}
