/*
 * Records a point of interest's visited flag over time so a rewind can restore it. Awake registers
 * with GameStateRecorder, polling each frame until that singleton exists. InitObject must run
 * before RecordFrame or SetFrame, because both use pointState. Only changes are stored:
 * RecordFrame compares against the cached isVisited and adds an entry only when the flag differs.
 */
using UnityEngine;
using System.Collections;

public class PointOfInterestRecorder : MonoBehaviour, IObjectStateRecorder
{
    private PointOfInterestState pointState;
    public IObjectState ObjectState
    {
        get { return pointState; }
    }

    private PointOfInterest point;

    public float BufferLengthSeconds { get; private set; }

    void Awake()
    {
        if (GameStateRecorder.Instance != null)
        {
            Init();
        }
        else
        {
            StartCoroutine("WaitForGameStateRecorder");
        }
    }

    IEnumerator WaitForGameStateRecorder()
    {
        while (GameStateRecorder.Instance == null)
        {
            yield return new WaitForEndOfFrame();
        }

        Init();
    }

    void Init()
    {
        point = this.GetComponent<PointOfInterest>();
        GameStateRecorder.Instance.RegisterRecorder(this);
    }

    public void InitObject(float bufferLengthSeconds)
    {
        BufferLengthSeconds = bufferLengthSeconds;
        pointState = new PointOfInterestState();
        // The tracker is seeded with the point's current flag, so later lookups have a starting
        // value before any recorded change.
        pointState.wasPointVisited = new ValueChangeTracker<bool>(point.IsVisited);
        isVisited = point.IsVisited;
    }

    private bool isVisited;

    public void RecordFrame(float time)
    {
        if(isVisited != point.IsVisited)
        {
            pointState.wasPointVisited.AddChange(time, point.IsVisited);
            isVisited = point.IsVisited;
        }
    }

    public void Reset(){
        // The cache is cleared and all tracked changes are dropped back to time zero. If
        // InitObject has not run yet, only the cache is cleared.
        isVisited = false;
        if(pointState != null)
            pointState.wasPointVisited.RemoveToTime(0);
    }

    public void SetFrame(float time)
    {
        point.IsVisited = pointState.wasPointVisited.GetValue(time);
        // The cache is updated along with the point, so the next RecordFrame does not store the
        // restored value as a new change.
        isVisited = point.IsVisited;
    }

    public void StartRewind(float time)
    {
        // Recording at the rewind boundaries captures any change made since the last recorded
        // frame.
        RecordFrame(time);
    }

    public void StopRewind(float time)
    {
        RecordFrame(time);
    }

}

public class PointOfInterestState : IObjectState
{
    public ValueChangeTracker<bool> wasPointVisited;
}
