/*
 * Drives a level's life: LoadLevel builds or resets the level and places a new vehicle from the
 * loaded settings, StartGame begins play, and PlayEndGameAnimation ends it with a result.
 * GameState is the shared state that other scripts read. RestartLevel sets RestartingLevel before
 * loading, so both the load and the LevelPreload handlers keep the existing level. A load raises
 * LevelPreload, VehicleLoaded and LevelLoaded in that order; GameStarted comes later, then
 * EndGameAnimationStarted and GameFinished.
 */
using System;
using UnityEngine;
using ParkingGame.Levels;
using ParkingGame.Settings;
using Settings;

namespace ParkingGame.Gameplay
{
    public enum GameState { LoadingLevel, RestartingLevel, LevelLoaded, Playing, Finished }

    public enum GameResult { Finished, Failed }

    public enum GameDifficulty { Baby, Easy, Normal, Hard }

    /// <summary>
    /// The game's flow: loads the chosen level and its vehicle, restarts, starts and ends the game.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager Instance { get; private set; }

        public event Action LevelPreload;
        public event Action LevelLoaded;
        public event Action VehicleLoaded;
        public event Action GameStarted;
        public event Action EndGameAnimationStarted;
        public event Action GameFinished;

        public bool IsLevelLoaded { get; private set; }
        public GameState GameState { get; private set; }
        public GameResult GameResult { get; private set; }
        public GameObject Vehicle { get; private set; }
        public FinishMonitor FinishMonitor { get; private set; }
        public float TimeLimit { get; private set; }

        public LevelSettings CurrentLevelSettings
        {
            get { return GameSettings.Instance.loadedLevelSettings; }
        }

        private GameObject level;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Replaces the level with the prefab "Levels/LevelName" of the chosen settings, or on a
        /// restart resets the loaded level's elements; then a new vehicle "Vehicles/VehicleType"
        /// stands at the level's origin.
        /// </summary>
        public void LoadLevel()
        {
            IsLevelLoaded = false;
            if (LevelPreload != null)
                LevelPreload();

            // A restart needs a level that is already loaded, because it resets the elements of
            // the current level instead of building a new one.
            if (GameState == GameState.RestartingLevel)
            {
                foreach (LevelElement element in level.GetComponentsInChildren<LevelElement>())
                    element.ResetObjectState();
            }
            else
            {
                Destroy(level);
                // The chosen settings are copied, so later changes to them leave the loaded
                // level's settings, read through CurrentLevelSettings, as they are until the next
                // fresh load.
                GameSettings.Instance.loadedLevelSettings = GameSettings.Instance.levelSettings.Copy();
                level = Instantiate(Resources.Load("Levels/" + CurrentLevelSettings.LevelName) as GameObject);
                FinishMonitor = level.GetComponentInChildren<FinishMonitor>();
            }

            Destroy(Vehicle);
            Vehicle = Instantiate(Resources.Load("Vehicles/" + CurrentLevelSettings.VehicleType) as GameObject, level.transform.position, level.transform.rotation, null);
            // Every load, a restart included, takes the time limit back from the settings and
            // drops any IncreaseTimeLimit bonus; for example, 60 plus a 10 second bonus goes back
            // to 60.
            TimeLimit = CurrentLevelSettings.TimeLimit;
            if (VehicleLoaded != null)
                VehicleLoaded();

            // The state becomes LevelLoaded before LevelLoaded fires, so its handlers no longer
            // see RestartingLevel.
            GameState = GameState.LevelLoaded;
            IsLevelLoaded = true;
            if (LevelLoaded != null)
                LevelLoaded();
        }

        public void RestartLevel()
        {
            // Set before loading, so that LoadLevel and the LevelPreload handlers take the restart
            // path.
            GameState = GameState.RestartingLevel;
            LoadLevel();
        }

        public void StartGame()
        {
            GameState = GameState.Playing;
            if (GameStarted != null)
                GameStarted();
        }

        public void IncreaseTimeLimit(float seconds)
        {
            TimeLimit += seconds;
        }

        /// <summary>
        /// The game ends with the result; no end-game animation is set, so it finishes at once.
        /// </summary>
        public void PlayEndGameAnimation(GameResult result = GameResult.Finished)
        {
            GameResult = result;
            if (EndGameAnimationStarted != null)
                EndGameAnimationStarted();

            GameState = GameState.Finished;
            if (GameFinished != null)
                GameFinished();
        }
    }
}
