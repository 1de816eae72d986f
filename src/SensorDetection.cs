/*
 * Holds parking-sensor data. PSensor sets a sensor's cast shape and its green, yellow and red
 * distance thresholds. SensorState is a serializable range and state pair. SensorsPreformance
 * pairs a device performance class with an update rate.
 */
using UnityEngine;
using ParkingGame.Starter;

public class PSensor : MonoBehaviour
{
    public SensorType type;
    public CastType castType;
    

    [HideInInspector]
    public bool isHit;

    [HideInInspector]
    public Vector3 halfExtentsBox;
    [HideInInspector]
    public float radius;
    [HideInInspector]
    public float hitDistance;

    [HideInInspector]
    public int rangeSatate;

    /// <summary>
    /// By default the thresholds descend: 3 for green, 1.5 for yellow, 0.85 for red.
    /// </summary>
    public float greenDistance = 3;
    public float yellowDistance = 1.5f;
    public float redDistance = 0.85f;
}

[System.Serializable]
public class SensorState
{
    public float range;
    public int rangeState;

    public SensorState()
    {
        range = 0;
        rangeState = 0;
    }
}

[System.Serializable]
public class SensorsPreformance
{
    public Performance.DevicePerformanceClass performanceClass;
    public int updateRate = 5;
}
