/*
 * Holds the game's config on a scene object and exposes the last one to awake as Instance. By
 * default, its time flow is Decrease.
 */
using UnityEngine;

namespace ParkingGame.GameConfiguration
{
    public enum TimeFlow { Increase, Decrease }

    [System.Serializable]
    public class TimeSettings
    {
        public TimeFlow TimeFlow = TimeFlow.Decrease;
    }

    [System.Serializable]
    public class GameConfig
    {
        public TimeSettings TimeSettings = new TimeSettings();
    }

    /// <summary>
    /// The game's config, set in the scene.
    /// </summary>
    public class GameConfigDataManager : MonoBehaviour
    {
        public static GameConfigDataManager Instance { get; private set; }

        public GameConfig Config = new GameConfig();

        void Awake()
        {
            Instance = this;
        }
    }
}
