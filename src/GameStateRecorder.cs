using System;
using System.Collections.Generic;
using UnityEngine;
using ParkingGame.Gameplay;

/// <summary>
/// One object's recorded state.
/// </summary>
public interface IObjectState
{
}

/// <summary>
/// Records one object's state at the game's times and restores it on a rewind.
/// </summary>
public interface IObjectStateRecorder
{
    IObjectState ObjectState { get; }
    float BufferLengthSeconds { get; }
    void InitObject(float bufferLengthSeconds);
    void RecordFrame(float time);
    void SetFrame(float time);
    void StartRewind(float time);
    void StopRewind(float time);
    void Reset();
}

/// <summary>
/// Keeps the game's clock while the game plays and has every registered recorder record each
/// frame; a rewind (StartRewind, RewindTo, StopRewind) takes them back in time, and recording goes
/// on from there. A level load or restart starts a new history.
/// </summary>
public class GameStateRecorder : MonoBehaviour
{
    public static GameStateRecorder Instance { get; private set; }

    public float bufferLengthSeconds = 10f;
    public float RecordTime { get; private set; }
    public bool IsRewinding { get; private set; }

    private List<IObjectStateRecorder> recorders = new List<IObjectStateRecorder>();
    private float rewindStartTime;

    void Awake()
    {
        Instance = this;
        GameManager.Instance.LevelPreload += HandleLevelPreload;
        GameManager.Instance.LevelLoaded += HandleLevelLoaded;
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.LevelPreload -= HandleLevelPreload;
            GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
        }
    }

    public void RegisterRecorder(IObjectStateRecorder recorder)
    {
        recorders.Add(recorder);
        recorder.InitObject(bufferLengthSeconds);
    }

    void HandleLevelPreload()
    {
        // The old level's recorders go with it; a restart keeps the level and its recorders.
        if (GameManager.Instance.GameState != GameState.RestartingLevel)
            recorders.Clear();
    }

    void HandleLevelLoaded()
    {
        RecordTime = 0f;
        IsRewinding = false;
        foreach (var recorder in recorders)
            recorder.Reset();
    }

    void Update()
    {
        if (IsRewinding || GameManager.Instance.GameState != GameState.Playing)
            return;

        RecordTime += Time.deltaTime;
        foreach (var recorder in recorders)
            recorder.RecordFrame(RecordTime);
    }

    public void StartRewind()
    {
        IsRewinding = true;
        rewindStartTime = RecordTime;
        foreach (var recorder in recorders)
            recorder.StartRewind(RecordTime);
    }

    /// <summary>
    /// Back to the time, but no earlier than the buffer reaches from where the rewind started.
    /// </summary>
    public void RewindTo(float time)
    {
        RecordTime = Math.Max(time, Math.Max(0f, rewindStartTime - bufferLengthSeconds));
        foreach (var recorder in recorders)
            recorder.SetFrame(RecordTime);
    }

    public void StopRewind()
    {
        foreach (var recorder in recorders)
            recorder.StopRewind(RecordTime);
        IsRewinding = false;
    }
}
