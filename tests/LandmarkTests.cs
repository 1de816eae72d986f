/*
 * Tests landmarks (points of interest) and the recorder that rewinds their state. Visiting a
 * landmark adds bonus time once, shows a message that clears after a second, plays a sound and
 * raises PointOfInterestVisited. With allowGameFinishOnLastPoint, the last landmark ends the game.
 * A restart keeps the same landmarks but resets them to unvisited. GameStateRecorder rewinds
 * restore the visited flag as it was at that time, and ValueChangeTracker keeps the timed values
 * and drops later ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ParkingGame;
using ParkingGame.Gameplay;
using ParkingGame.GameConfiguration;
using ParkingGame.Settings;

public class LandmarkTests
{
    /// <summary>
    /// These are the positions the car is driven to in order to reach the first and second
    /// landmarks.
    /// </summary>
    static readonly Vector3 firstLandmark = new Vector3(15, 0, 20);
    static readonly Vector3 secondLandmark = new Vector3(15, 0, 40);

    [Fact]
    public void VisitingALandmarkAddsItsBonusOnceWithMessageSoundAndEvent()
    {
        var scene = DemoScene.Build();
        GameManager.Instance.LoadLevel();
        var visited = new List<PointOfInterest>();
        PointsOfInterestManager.Instance.PointOfInterestVisited += visited.Add;
        Assert.Equal(2, PointsOfInterestManager.Instance.remainingPoints);
        Assert.True(PointsOfInterestManager.Instance.POIAvalable);

        DemoScene.DriveTo(firstLandmark);
        // One visit raises TimeLimit to 70 and shows the "+10 sec" message.
        Assert.Equal(70f, GameManager.Instance.TimeLimit);
        Assert.Equal("Bonus time: +10 sec", scene.message.shownText);
        Assert.True(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new[] { PointsOfInterestManager.Instance.GetAllPoints()[0] }, visited);
        Assert.Equal(1, PointsOfInterestManager.Instance.visitedPoints);

        EngineHost.Run(1f);
        // The message clears after a second, and a second visit to the same landmark adds no time
        // and raises no event.
        Assert.Equal("", scene.message.shownText);
        DemoScene.DriveTo(Vector3.zero);
        DemoScene.DriveTo(firstLandmark);
        Assert.Equal(70f, GameManager.Instance.TimeLimit);
        Assert.Single(visited);
    }

    [Fact]
    public void NoBonusMessageOnBabyOrWhenTimeCountsUp()
    {
        var scene = DemoScene.Build(new LevelSettings { GameDifficulty = GameDifficulty.Baby });
        GameManager.Instance.LoadLevel();
        DemoScene.DriveTo(firstLandmark);
        // On Baby the message is never set (null, not ""), yet the bonus time is still added.
        Assert.Null(scene.message.shownText);
        Assert.Equal(70f, GameManager.Instance.TimeLimit);

        scene = DemoScene.Build();
        // With time counting up, the message is likewise never set, while TimeLimit still becomes
        // 70.
        GameConfigDataManager.Instance.Config.TimeSettings.TimeFlow = TimeFlow.Increase;
        GameManager.Instance.LoadLevel();
        DemoScene.DriveTo(firstLandmark);
        Assert.Null(scene.message.shownText);
        Assert.Equal(70f, GameManager.Instance.TimeLimit);
    }

    [Fact]
    public void LastLandmarkEndsTheGameWhenAllowed()
    {
        var scene = DemoScene.Build();
        // This flag is set before LoadLevel, so it is in place when the level's landmarks are set
        // up.
        PointsOfInterestManager.Instance.allowGameFinishOnLastPoint = true;
        GameManager.Instance.LoadLevel();
        int ended = 0;
        GameManager.Instance.EndGameAnimationStarted += () => ended++;
        DemoScene.DriveTo(firstLandmark);
        Assert.Equal(0, ended);
        // One second clears the first bonus message before the last landmark is reached.
        EngineHost.Run(1f);

        DemoScene.DriveTo(secondLandmark);
        Assert.Equal(1, ended);
        Assert.Equal(GameResult.Finished, GameManager.Instance.GameResult);
        // The visit that finishes the game leaves the message empty instead of showing a bonus.
        Assert.Equal("", scene.message.shownText);
    }

    [Fact]
    public void RestartKeepsTheLandmarksUnvisitedAndAnotherLevelBringsItsOwn()
    {
        DemoScene.Build();
        GameManager.Instance.LoadLevel();
        DemoScene.DriveTo(firstLandmark);
        PointOfInterest[] landmarks = PointsOfInterestManager.Instance.GetAllPoints();

        GameManager.Instance.RestartLevel();
        Assert.Equal(landmarks, PointsOfInterestManager.Instance.GetAllPoints());
        Assert.False(landmarks[0].IsVisited);
        Assert.Equal(2, PointsOfInterestManager.Instance.remainingPoints);

        Settings.GameSettings.Instance.levelSettings.LevelName = "level02";
        GameManager.Instance.LoadLevel();
        // level02 has no landmarks, so the count is 0 and POIAvalable is false.
        Assert.Equal(0, PointsOfInterestManager.Instance.pointsCount);
        Assert.False(PointsOfInterestManager.Instance.POIAvalable);
    }

    [Fact]
    public void RewindRestoresTheVisitedFlagOfItsTimeAndRecordingGoesOnFromThere()
    {
        DemoScene.Build();
        GameManager.Instance.LoadLevel();
        GameManager.Instance.StartGame();
        var recorder = GameStateRecorder.Instance;
        DemoScene.DriveTo(new Vector3(15, 0, 10));
        // The record time is taken beside the landmark, before the visit, as a point to rewind to.
        float beforeVisit = recorder.RecordTime;
        DemoScene.DriveTo(firstLandmark);
        PointOfInterest landmark = PointsOfInterestManager.Instance.GetAllPoints()[0];

        recorder.StartRewind();
        // Just before the end of the recording the flag is still set; rewinding to beforeVisit
        // clears it.
        recorder.RewindTo(recorder.RecordTime - 0.01f);
        Assert.True(landmark.IsVisited);
        recorder.RewindTo(beforeVisit);
        Assert.False(landmark.IsVisited);
        recorder.StopRewind();

        // After StopRewind, recording goes on from the rewound state, so two seconds later the
        // dropped visit has not come back.
        EngineHost.Run(2f);
        recorder.StartRewind();
        recorder.RewindTo(recorder.RecordTime - 0.5f);
        Assert.False(landmark.IsVisited);
        recorder.StopRewind();

        DemoScene.DriveTo(new Vector3(15, 0, 10));
        DemoScene.DriveTo(firstLandmark);
        float secondVisit = recorder.RecordTime;
        GameManager.Instance.RestartLevel();
        GameManager.Instance.StartGame();
        // After the restart, rewinding past the time of the old second visit shows the landmark
        // unvisited; the earlier history is not carried over.
        EngineHost.Run(secondVisit + 1f);
        recorder.StartRewind();
        recorder.RewindTo(recorder.RecordTime - 0.1f);
        Assert.False(landmark.IsVisited);
    }

    [Fact]
    public void TrackerGivesTheValueOfItsTimeAndDropsWhatFollows()
    {
        var tracker = new ValueChangeTracker<int>(1);
        tracker.AddChange(2f, 5);
        tracker.AddChange(4f, 7);
        // The tracker starts at 1, with changes at 2 and 4. Reading at 9 gives 7, and reading at 3
        // gives 5 and drops the change at 4, so a later read at 9 also gives 5.
        Assert.Equal(7, tracker.GetValue(9f));
        Assert.Equal(5, tracker.GetValue(3f));
        Assert.Equal(5, tracker.GetValue(9f));
        Assert.Equal(1, tracker.GetValue(1.9f));

        tracker.AddChange(3f, 6);
        // RemoveToTime(0) drops every change, so every read falls back to the starting value 1.
        tracker.RemoveToTime(0f);
        Assert.Equal(1, tracker.GetValue(9f));
    }
}
