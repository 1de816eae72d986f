using ParkingGame.Settings;

namespace Settings
{
    /// <summary>
    /// The player's chosen level settings, and those of the loaded level.
    /// </summary>
    public class GameSettings
    {
        public static readonly GameSettings Instance = new GameSettings();

        public LevelSettings levelSettings = new LevelSettings();
        public LevelSettings loadedLevelSettings = new LevelSettings();
    }
}
