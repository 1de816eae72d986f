/*
 * Tests the camera view button and CameraSettingsManager. Clicks step through the button's list of
 * views and wrap at the end, and OnToggled reports the camera type each click lands on. A
 * free-move drag is undone by the next click, except when it started from the cabin view. The
 * intro camera animation leaves the car camera in a free position until a restart. View packs the
 * type, the relative position and the car camera's local position into one string, so a single
 * assert covers all three.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.Settings;
using CameraType = ParkingGame.Cameras.CameraType;

public class CameraTests
{
    static string View()
    {
        var cameras = CameraSettingsManager.Instance;
        // Unity formats a Vector3 with two decimals, which gives the expected strings such as
        // "(0.00, 2.00, -6.00)".
        return cameras.CurrentCamType + " " + cameras.CurrentCameraPosition + " " + cameras.CarCamera.transform.localPosition;
    }

    [Fact]
    public void ViewButtonMovesToTheNextViewAndWraps()
    {
        var scene = DemoScene.Build();
        var toggled = new List<CameraType>();
        // OnToggled fires on every click with the type switched to: Top gives Car, then Cabin,
        // then Car again, as the last assert shows.
        scene.viewButton.OnToggled += toggled.Add;
        GameManager.Instance.LoadLevel();
        Assert.Equal("Car Behind (0.00, 2.00, -6.00)", View());

        EngineHost.Click(scene.viewButton.gameObject);
        Assert.Equal("Car Top (0.00, 10.00, -1.00)", View());
        EngineHost.Click(scene.viewButton.gameObject);
        Assert.Equal(CameraType.Cabin, CameraSettingsManager.Instance.CurrentCamType);
        // In the cabin view the cabin camera is enabled and the car camera disabled, not just
        // moved.
        Assert.True(CameraSettingsManager.Instance.cabinCamera.enabled);
        Assert.False(CameraSettingsManager.Instance.carCamera.enabled);
        EngineHost.Click(scene.viewButton.gameObject);
        Assert.Equal("Car Behind (0.00, 2.00, -6.00)", View());
        Assert.Equal(new[] { CameraType.Car, CameraType.Cabin, CameraType.Car }, toggled);
    }

    [Fact]
    public void AfterAFreeMoveTheButtonReturnsToTheViewExceptFromTheCabin()
    {
        var scene = DemoScene.Build();
        GameManager.Instance.LoadLevel();
        // A drag of (1, 0, 0) moves the car camera locally from x 0 to x 1 and marks the position
        // Free.
        CameraFreeMove.Instance.Drag(new Vector3(1, 0, 0));
        Assert.Equal("Car Free (1.00, 2.00, -6.00)", View());
        // From Free, a click goes back to the view held before the drag, Behind, instead of
        // advancing to Top.
        EngineHost.Click(scene.viewButton.gameObject);
        Assert.Equal("Car Behind (0.00, 2.00, -6.00)", View());

        // A free move begun from the cabin view does not return to the cabin; the click goes to
        // Car Behind instead.
        scene.viewButton.ChangeCamera(CameraType.Cabin, RelativeCameraPosition.Free);
        CameraFreeMove.Instance.Drag(new Vector3(1, 0, 0));
        EngineHost.Click(scene.viewButton.gameObject);
        Assert.Equal("Car Behind (0.00, 2.00, -6.00)", View());

        scene.viewButton.ChangeCamera(CameraType.Car, RelativeCameraPosition.Top);
        Assert.Equal("Car Top (0.00, 10.00, -1.00)", View());
        // With no views in the list, a click leaves the camera where it is.
        scene.viewButton.views.Clear();
        EngineHost.Click(scene.viewButton.gameObject);
        Assert.Equal("Car Top (0.00, 10.00, -1.00)", View());
    }

    [Fact]
    public void TheIntroKeepsTheCarCameraWhereItIsUntilARestart()
    {
        DemoScene.Build(new LevelSettings { EnableIntroCameraAnim = true });
        GameManager.Instance.LoadLevel();
        // With the intro animation enabled, the camera is left Free at the origin after loading;
        // only a restart puts it back Behind.
        Assert.Equal("Car Free (0.00, 0.00, 0.00)", View());
        GameManager.Instance.RestartLevel();
        Assert.Equal("Car Behind (0.00, 2.00, -6.00)", View());
    }
}
