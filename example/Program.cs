/*
 * Plays level01 from load to restart and prints each stage with the game clock. It shows the hint
 * while it types and once done, the hints after start, and the state at the hint trigger, the
 * first waypoint and the landmark. It also prints the arrows, three presses of the view button,
 * the statically batched objects, a rewind to 1 s and the landmarks left after a restart.
 */
using System;
using System.Linq;
using UnityEngine;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.Waypoints;

/// <summary>
/// Plays the engine's part for one level: loads and starts it, drives the vehicle through it and
/// prints what the game shows.
/// </summary>
public static class Program
{
    /// <summary>
    /// ShowArrows reads the arrows object from here.
    /// </summary>
    static DemoScene scene;

    public static void Main()
    {
        scene = DemoScene.Build();
        GameManager.Instance.LoadLevel();
        Show("level01 loaded, " + PointsOfInterestManager.Instance.remainingPoints + " landmarks, " + WaypointManager.Instance.Count + " waypoints");
        EngineHost.Run(1f);
        Show("hint typing: " + scene.border.borderText.shownText + ", screen dimmed: " + scene.dimmer.GetComponent<Renderer>().material.color.a.ToString("F1"));
        scene.RunHints();
        Show("hint shown: " + scene.border.borderText.shownText);
        GameManager.Instance.StartGame();
        scene.RunHints();
        Show("game started, hint shown: " + scene.border.borderText.shownText);
        ShowArrows();

        // The route runs through the hint trigger at z 10, the first waypoint at z 20, then the
        // landmark at x 15 beside it.
        DemoScene.DriveTo(new Vector3(0, 0, 10));
        scene.RunHints();
        Show("hint trigger: " + scene.phoneBorder.borderText.shownText);
        DemoScene.DriveTo(new Vector3(0, 0, 20));
        Show("waypoint 1 visited");
        ShowArrows();
        DemoScene.DriveTo(new Vector3(15, 0, 20));
        Show("landmark visited, message: " + scene.message.shownText + ", time limit " + GameManager.Instance.TimeLimit);
        ShowArrows();

        for (int click = 0; click < 3; click++)
        {
            EngineHost.Click(scene.viewButton.gameObject);
            var cameras = CameraSettingsManager.Instance;
            Show("view button: " + cameras.CurrentCamType + " " + cameras.CurrentCameraPosition + ", car camera at " + cameras.CarCamera.transform.localPosition);
        }

        Show("combined for static batching: " + string.Join(", ", StaticBatchingUtility.combined.Select(o => o.name)));
        GameStateRecorder.Instance.StartRewind();
        // RewindTo goes no earlier than the 10 s buffer before the rewind's start, so 1 s holds
        // only if at most 11 s were recorded.
        GameStateRecorder.Instance.RewindTo(1f);
        GameStateRecorder.Instance.StopRewind();
        Show("rewound to 1 s, landmark visited: " + PointsOfInterestManager.Instance.GetAllPoints()[0].IsVisited);

        GameManager.Instance.RestartLevel();
        Show("restarted, " + PointsOfInterestManager.Instance.remainingPoints + " landmarks to visit");
    }

    static void Show(string text)
    {
        // Newlines become slashes, so a multi-line hint stays on one output line.
        Console.WriteLine("[{0,5:F2} s] {1}", Time.time, text.Replace("\n", " / "));
    }

    static void ShowArrows()
    {
        foreach (Renderer arrow in scene.arrows.GetComponentsInChildren<Renderer>())
            Show("  arrow " + (arrow.enabled ? "shown" : "hidden") + ", yaw " + arrow.transform.rotation.eulerAngles.y.ToString("F0") + ", colour " + arrow.material.color);
    }
}
