using UnityEngine;

namespace ParkingGame.Cameras
{
    /// <summary>
    /// The player's free move of the car camera: a drag moves it, sets position Free and raises
    /// CameraMoved.
    /// </summary>
    public class CameraFreeMove : MonoBehaviour
    {
        public static CameraFreeMove Instance { get; private set; }

        public event System.Action CameraMoved;

        void Awake()
        {
            Instance = this;
        }

        public void Drag(Vector3 delta)
        {
            Transform carCamera = CameraSettingsManager.Instance.CarCamera.transform;
            carCamera.localPosition = carCamera.localPosition + delta;
            CameraSettingsManager.Instance.SetCameraPosition(RelativeCameraPosition.Free);
            if (CameraMoved != null)
                CameraMoved();
        }
    }
}
