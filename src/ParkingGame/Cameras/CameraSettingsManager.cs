using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame.Cameras
{
    public enum CameraType { Car, Cabin }

    public enum RelativeCameraPosition { Free, Behind, Top }

    /// <summary>
    /// Switches the active camera by type and puts the car camera at a relative position.
    /// </summary>
    public class CameraSettingsManager : MonoBehaviour
    {
        [System.Serializable]
        public struct CameraPosition
        {
            public RelativeCameraPosition position;
            public Vector3 offset;
        }

        public static CameraSettingsManager Instance { get; private set; }

        public Camera carCamera;
        public Camera cabinCamera;
        public List<CameraPosition> carCameraPositions = new List<CameraPosition>();

        public CameraType CurrentCamType { get; private set; }
        public RelativeCameraPosition CurrentCameraPosition { get; private set; }

        public Camera CarCamera
        {
            get { return carCamera; }
        }

        void Awake()
        {
            Instance = this;
        }

        public void ChangeCameraType(CameraType cameraType)
        {
            CurrentCamType = cameraType;
            carCamera.enabled = cameraType == CameraType.Car;
            cabinCamera.enabled = cameraType == CameraType.Cabin;
        }

        /// <summary>
        /// A position with no offset set, such as Free, leaves the car camera where it is.
        /// </summary>
        public void SetCameraPosition(RelativeCameraPosition position)
        {
            CurrentCameraPosition = position;
            int index = carCameraPositions.FindIndex(x => x.position == position);
            if (index >= 0)
                carCamera.transform.localPosition = carCameraPositions[index].offset;
        }
    }
}
