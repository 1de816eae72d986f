/*
 * Merges this object's hierarchy into static batches once the level has loaded. The first
 * component combines at once if the level is already loaded or no game manager exists; otherwise
 * it waits for the LevelLoaded event. The second polls at each end of frame, first until a game
 * manager exists and then until it reports the level loaded.
 */
using System.Collections;
using UnityEngine;
using ParkingGame.Gameplay;
namespace ParkingGame.Gameplay
{
    public class StaticBatchingAfterLevelLoaded : MonoBehaviour
    {
        void Start()
        {
            if (GameManager.Instance != null)
            {
                if (GameManager.Instance.IsLevelLoaded)
                    HandleLevelLoaded();
                else
                    GameManager.Instance.LevelLoaded += HandleLevelLoaded;
            }
            else
                HandleLevelLoaded();
        }

        void HandleLevelLoaded()
        {
            StaticBatchingUtility.Combine(gameObject);
        }

        void OnDestroy()
        {
            // Unsubscribing here stops a destroyed component from being called back on a later
            // level load.
            if (GameManager.Instance != null)
                GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
        }
    }
    public class StaticBatchingAfterLevelLoadedObstacles : MonoBehaviour
    {
		void Awake()
		{
			StartCoroutine("WaitForGameManager");
		}
	 	private IEnumerator WaitForGameManager()
		{
			while (GameManager.Instance == null)
			{
				yield return new WaitForEndOfFrame();
			}

			HandleLevelLoaded();
		}

        void OnDestroy()
        {
      
        }

        void HandleLevelLoaded()
        {
			if (GameManager.Instance  != null)
				StartCoroutine("WaitForload");
        }
        IEnumerator WaitForload()
        {
            // The game manager is known to be non-null here because WaitForGameManager has already
            // waited for it.
            while (!GameManager.Instance.IsLevelLoaded)
            {
                yield return new WaitForEndOfFrame();
            }
            StaticBatchingUtility.Combine(gameObject);
        }
    }
}
