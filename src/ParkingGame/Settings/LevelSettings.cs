using ParkingGame.Gameplay;
using ParkingGame.Starter;

namespace ParkingGame.Settings
{
    public enum GameMode { Career, Challenge }

    /// <summary>
    /// Settings of one level: those the player chose, and those of the loaded level.
    /// </summary>
    [System.Serializable]
    public class LevelSettings
    {
        public string LevelName { get; set; } = "level01";
        public GameMode GameMode { get; set; }
        public VehicleType VehicleType { get; set; }
        public GameDifficulty GameDifficulty { get; set; } = GameDifficulty.Normal;
        public bool EnableIntroCameraAnim { get; set; }
        public float TimeLimit { get; set; } = 60f;

        public LevelSettings Copy()
        {
            return (LevelSettings)MemberwiseClone();
        }
    }
}
