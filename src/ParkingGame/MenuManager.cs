using UnityEngine;

namespace ParkingGame
{
    /// <summary>
    /// A menu's window, shown while the menu is open.
    /// </summary>
    public class MenuWindow : MonoBehaviour
    {
    }

    /// <summary>
    /// Opens and closes menu windows; the screen dims while one is open.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        public static MenuManager Instance { get; private set; }

        public event System.Action<MenuWindow> MenuClose;
        public DimmLayer dimmer;

        void Awake()
        {
            Instance = this;
        }

        public void OpenMenu(MenuWindow window)
        {
            window.gameObject.SetActive(true);
            DimmManager.Instance.EnableDimm(false, dimmer);
        }

        public void CloseMenu(MenuWindow window)
        {
            window.gameObject.SetActive(false);
            DimmManager.Instance.DisableDimm(false, dimmer);
            if (MenuClose != null)
                MenuClose(window);
        }
    }
}
