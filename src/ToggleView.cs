/*
 * A button that cycles through a configured list of camera views. Each view is a camera type plus
 * a relative position. Loading a vehicle resets the cycle to the first view. A press advances to
 * the next view and wraps to the start, except after a free camera move, when the press re-applies
 * the current view. ChangeCamera jumps to a view by position. Both a press and ChangeCamera raise
 * OnToggled with the chosen camera type.
 */
using UnityEngine;
using System.Collections.Generic;
using ParkingGame;
using ParkingGame.Cameras;
using ParkingGame.Settings;
using ParkingGame.Gameplay;
using ParkingGame.IntroCameraAnimation;
using CameraType = ParkingGame.Cameras.CameraType;

public class ToggleView : ButtonCommand
{
    public CameraType defaultCamera;

    /// <summary>
    /// Set by a free camera move or a press. Cleared by a vehicle load or ChangeCamera. A press
    /// uses it to decide whether to advance.
    /// </summary>
    private bool init;
    [System.Serializable]
    public struct ViewType
    {
        public CameraType cameraType;
        public RelativeCameraPosition cameraPosition;

        public ViewType(CameraType cameraType, RelativeCameraPosition cameraPosition)
        {
            this.cameraType = cameraType;
            this.cameraPosition = cameraPosition;
        }
    }

    public List<ViewType> views;
    private int counter;
    public event System.Action<CameraType> OnToggled;

    protected override void Awake()
    {
        base.Awake();
        // GameManager and CameraFreeMove instances must already exist when this Awake runs.
        GameManager.Instance.VehicleLoaded += OnVehicleLoaded;
        CameraFreeMove.Instance.CameraMoved += CameraFreeMove_Instance_CameraMoved;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (GameManager.Instance != null)
            GameManager.Instance.VehicleLoaded -= OnVehicleLoaded;
        if (CameraFreeMove.Instance != null)
            CameraFreeMove.Instance.CameraMoved -= CameraFreeMove_Instance_CameraMoved;
    }

    void OnVehicleLoaded()
    {
        init = false;
        counter = 0;

        // This assumes views holds at least one entry.
        CameraSettingsManager.Instance.ChangeCameraType(views[counter].cameraType);

        if (views[counter].cameraType == CameraType.Car)
        {
            // The position is applied only when no intro animation will play. That covers three
            // cases: no intro component, an intro that should not show, or a level that disables
            // the intro camera animation.
            if (IntroCameraAnimations.Instance == null ||
                (IntroCameraAnimations.Instance != null && !IntroCameraAnimations.Instance.ShouldShowIntro  ) ||
                (GameManager.Instance.CurrentLevelSettings != null && !GameManager.Instance.CurrentLevelSettings.EnableIntroCameraAnim))
            {
                CameraSettingsManager.Instance.SetCameraPosition(views[counter].cameraPosition);
            }

        }
        
    }

    void CameraFreeMove_Instance_CameraMoved()
    {
        init = true;
    }

    public void ChangeCamera(CameraType cameraType, RelativeCameraPosition cameraPosition)
    {
        // Views are matched by position only, and the last match wins. If nothing matches, counter
        // keeps its current view.
        for ( int i = 0; i < views.Count; i++ )
        {
            if (views[i].cameraPosition == cameraPosition)
                counter = i;
        }
        
        init = false;
        CameraSettingsManager.Instance.ChangeCameraType(views[counter].cameraType);

        if (views[counter].cameraType == CameraType.Car)
        {
            // Only Car cameras take a relative position. Other types just switch type.
            CameraSettingsManager.Instance.SetCameraPosition(views[counter].cameraPosition);
        }

        if (OnToggled != null)
            OnToggled(views[counter].cameraType);
    }

    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);

        if (views.Count == 0)
            return;

        // when cam was moved, but view didint changed, button will toggle to current view
        if (init == false || CameraSettingsManager.Instance.CurrentCameraPosition != RelativeCameraPosition.Free || CameraSettingsManager.Instance.CurrentCamType == CameraType.Cabin)
        {
            // toggle camera view to next
            counter++;
        }
        init = true;
        
        
        // Example: with three views, counter 2 becomes 3 on a press and wraps to 0.
        if (counter >= views.Count)
            counter = 0;

        CameraSettingsManager.Instance.ChangeCameraType(views[counter].cameraType);

        if(views[counter].cameraType == CameraType.Car)
            CameraSettingsManager.Instance.SetCameraPosition(views[counter].cameraPosition);

        if (OnToggled != null)
            OnToggled(views[counter].cameraType);
    }
}
