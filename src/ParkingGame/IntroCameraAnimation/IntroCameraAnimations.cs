using UnityEngine;
using ParkingGame.Gameplay;

namespace ParkingGame.IntroCameraAnimation
{
    /// <summary>
    /// Tells whether the intro camera animation will run: on a fresh load of a level that enables
    /// it, not on a restart.
    /// </summary>
    public class IntroCameraAnimations : MonoBehaviour
    {
        public static IntroCameraAnimations Instance { get; private set; }

        public bool ShouldShowIntro
        {
            get { return GameManager.Instance.CurrentLevelSettings.EnableIntroCameraAnim && GameManager.Instance.GameState != GameState.RestartingLevel; }
        }

        void Awake()
        {
            Instance = this;
        }
    }
}
