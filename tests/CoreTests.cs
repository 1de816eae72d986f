/*
 * Tests the level loading sequence, static batching and a list helper. LevelPreload fires before
 * any waypoint exists and LevelLoaded fires after both are registered; a restart raises both again
 * and keeps the same landmark objects. StaticBatchingAfterLevelLoaded waits for a loaded level,
 * while the obstacle variant needs more than that. The assembly attribute turns off parallel test
 * runs, because every test rebuilds the shared singletons and EngineHost state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ParkingGame.Gameplay;
using ParkingGame.Waypoints;
using PM.Utils;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreTests
{
    [Fact]
    public void LoadLevelRaisesPreloadThenLoadsTheLevelAndARestartKeepsIt()
    {
        DemoScene.Build();
        var seen = new List<string>();
        // Each handler records the waypoint count at the moment its event fires: 0 at preload and
        // 2 once the level is loaded.
        GameManager.Instance.LevelPreload += () => seen.Add("preload, waypoints " + WaypointManager.Instance.Count);
        GameManager.Instance.LevelLoaded += () => seen.Add("loaded, waypoints " + WaypointManager.Instance.Count);

        GameManager.Instance.LoadLevel();
        Assert.Equal(new[] { "preload, waypoints 0", "loaded, waypoints 2" }, seen);
        Assert.True(GameManager.Instance.IsLevelLoaded);
        Assert.NotNull(GameManager.Instance.FinishMonitor);
        PointOfInterest[] landmarks = PointsOfInterestManager.Instance.GetAllPoints();

        // A restart raises both events again, four entries in all, and keeps the same landmark
        // instances, none of them destroyed.
        GameManager.Instance.RestartLevel();
        Assert.Equal(landmarks, PointsOfInterestManager.Instance.GetAllPoints());
        Assert.True(landmarks.All(l => l != null));
        Assert.Equal(4, seen.Count);
    }

    [Fact]
    public void StaticBatchingCombinesOnceTheLevelIsLoaded()
    {
        DemoScene.Build();
        // This component is created before any level exists; it is combined only once a level
        // loads, and it comes first in the order Early, level01(Clone), Obstacles.
        var early = new GameObject("Early").AddComponent<StaticBatchingAfterLevelLoaded>();
        EngineHost.Frame();
        GameManager.Instance.LoadLevel();
        EngineHost.Run(1f);
        Assert.Equal(new[] { "Early", "level01(Clone)", "Obstacles" }, StaticBatchingUtility.combined.Select(o => o.name));

        // With the host cleared and no level loaded, the plain component still combines within a
        // second, but the obstacle variant does not.
        EngineHost.Clear();
        new GameObject("Alone").AddComponent<StaticBatchingAfterLevelLoaded>();
        new GameObject("Obstacles").AddComponent<StaticBatchingAfterLevelLoadedObstacles>();
        EngineHost.Run(1f);
        Assert.Equal(new[] { "Alone" }, StaticBatchingUtility.combined.Select(o => o.name));
    }

    [Fact]
    public void ListToDelimitedStringJoinsWithTheDelimiter()
    {
        // The delimiter defaults to a comma, and an empty list gives an empty string.
        Assert.Equal("1,2,3", new List<int> { 1, 2, 3 }.ListToDelimitedString());
        Assert.Equal("1;2;3", new List<int> { 1, 2, 3 }.ListToDelimitedString(';'));
        Assert.Equal("", new List<string>().ListToDelimitedString());
    }
}
