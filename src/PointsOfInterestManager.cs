/*
 * Keeps the level's points of interest as a singleton and counts how many are visited and
 * remaining. Points add and remove themselves through RegisterPoint and DeregisterPoint. Every
 * change, and every visit, triggers a full recount from each point's IsVisited flag. LevelPreload
 * clears the list unless the level is restarting. LevelLoaded resets the counters, recounts, and
 * sets POIAvalable. PointVisited grants bonus time and notifies subscribers. It then either ends
 * the game on the last point or shows a bonus message and plays a sound.
 */
using UnityEngine;
using System.Collections.Generic;
using ParkingGame;
using ParkingGame.Gameplay;
using CrashHandling;

public class PointsOfInterestManager: MonoBehaviour
{
    private static PointsOfInterestManager instance;
    public static PointsOfInterestManager Instance
    {
        get { return instance; }
    }

    public System.Action<PointOfInterest> PointOfInterestVisited;

    private List<PointOfInterest> points = new List<PointOfInterest>();
    public int visitedPoints { get; private set; }
    public int remainingPoints { get; private set; }
    public int pointsCount { get; private set; }

    public bool VisitedAll 
    {
        get
        {
            return remainingPoints == 0;
        }
    }

    public bool POIAvalable { get; private set; }

    public bool allowGameFinishOnLastPoint = false;

    private void OnPointOfInterestVisited (PointOfInterest point)
    {
        if (PointOfInterestVisited != null)
            PointOfInterestVisited (point);
    }

    private bool canShowMessage = true;

    void Awake()
    {
        instance = this;
        points.Clear();
        Init();
        // GameManager.Instance must already exist when this Awake runs.
        GameManager.Instance.LevelLoaded += HandleLevelLoaded;
        GameManager.Instance.LevelPreload += HandleLevelPreloaded;
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
            GameManager.Instance.LevelPreload -= HandleLevelPreloaded;
        }
    }

    void Init()
    {
        visitedPoints = 0;
        remainingPoints = 0;
        pointsCount = 0;

        // Bonus messages are suppressed on Baby difficulty and whenever the configured time flow
        // is not Decrease.
        canShowMessage = Settings.GameSettings.Instance.loadedLevelSettings.GameDifficulty != GameDifficulty.Baby && 
            ParkingGame.GameConfiguration.GameConfigDataManager.Instance.Config.TimeSettings.TimeFlow == ParkingGame.GameConfiguration.TimeFlow.Decrease;
        POIAvalable = false;
    }

    void HandleLevelLoaded ()
    {
        Init();
        UpdatePointsOfInterest();
        POIAvalable = pointsCount > 0;
    }

    void HandleLevelPreloaded ()
    {      
        // On a restart the list is kept, so points registered earlier stay counted. Any other
        // preload drops them before the new level's points register.
        if (GameManager.Instance.GameState != GameState.RestartingLevel)
            points.Clear();
    }

    /// <summary>
    /// This only acts when crash handling was canceled. With points in the level, the game finishes
    /// if at least one point was visited and fails otherwise. Without points it always fails.
    /// </summary>
    void HandleShouldGameEnd(CrashHandlingResult crashResult)
    {
        if (pointsCount > 0)
        {
            if (crashResult == CrashHandlingResult.CrashHandlingCanceled)
                if (visitedPoints > 0)
                    GameManager.Instance.PlayEndGameAnimation(GameResult.Finished);
                else
                    GameManager.Instance.PlayEndGameAnimation(GameResult.Failed);
        }
        else
        {
            if (crashResult == CrashHandlingResult.CrashHandlingCanceled)
                GameManager.Instance.PlayEndGameAnimation(GameResult.Failed);
        }
    }

    public void RegisterPoint(PointOfInterest point)
    {
        // Duplicate registrations are ignored, so a point is never counted twice.
        if (points.Contains(point))
            return;
            
        points.Add(point);
        UpdatePointsOfInterest();
    }

    public void DeregisterPoint(PointOfInterest point)
    {
        if (points.Remove(point))
            UpdatePointsOfInterest();
    }

    public void PointVisited(PointOfInterest point, float bonus)
    {
        GameManager.Instance.IncreaseTimeLimit(bonus);
        // The recount runs before the last-point check, so the visit that empties remainingPoints
        // ends the game on that same call.
        UpdatePointsOfInterest();
        OnPointOfInterestVisited (point);

        // Ending on the last point happens only when allowGameFinishOnLastPoint is set. Otherwise
        // a visited point gets the message and the sound instead.
        if (remainingPoints == 0 && allowGameFinishOnLastPoint)
            GameManager.Instance.PlayEndGameAnimation();
        else
        {
            if (point.IsVisited)
            {
                if (canShowMessage)
                    MessageDisplayManager.Instance.DisplayMessage("Bonus time: +" + point.timeBonus + " sec", 0.5f, 0.25f);
                AudioManager.Instance.Play(Sound.PointOfInterest, true);
            }
        }
    }

    void HandleAnimationEnded()
    {
        GameManager.Instance.LoadLevel();
    }

    /// <summary>
    /// Example: three points with one visited give visitedPoints 1, remainingPoints 2 and
    /// pointsCount 3. The counters are rebuilt from scratch each time, so they cannot drift.
    /// </summary>
    void UpdatePointsOfInterest()
    {
        visitedPoints = 0;
        remainingPoints = 0;
        pointsCount = points.Count;

        for (int i = 0; i < points.Count; i++)
        {
            if (points[i].IsVisited)
                visitedPoints++;
            else
                remainingPoints++;
        }
    }

    public PointOfInterest[] GetAllPoints()
    {
        // Callers receive a new array, so changing it does not alter the registered list.
        return points.ToArray();
    }
}
