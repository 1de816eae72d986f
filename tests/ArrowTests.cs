/*
 * Tests the waypoint and landmark arrows. After a level loads, they check the arrow renderers
 * under scene.arrows for count, colour, yaw and height. Then they drive the car to set points and
 * watch each arrow turn to its next target, fade out or clear. One test reloads into a level
 * without landmarks to see the arrows reused and turned to the finish. Another shows how the
 * vehicle type and the disable flags in arrowOffsets decide which arrows are built.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ParkingGame.Gameplay;
using ParkingGame.Settings;
using ParkingGame.Starter;

public class ArrowTests
{
    /// <summary>
    /// The order of this array is what the tests rely on when they index arrows[0] (green,
    /// waypoint) and arrows[1] (blue, landmark).
    /// </summary>
    static Renderer[] Arrows(DemoScene scene)
    {
        return scene.arrows.GetComponentsInChildren<Renderer>();
    }

    /// <summary>
    /// The yaw is read from the parent transform, which acts as the arrow's pivot, not from the
    /// renderer's own transform; Unity gives it in degrees from 0 to 360.
    /// </summary>
    static float Yaw(Renderer arrow)
    {
        return arrow.transform.parent.rotation.eulerAngles.y;
    }

    [Fact]
    public void ArrowsPointAtTheWaypointsAndLandmarksAndMoveOnAsTheyAreVisited()
    {
        var scene = DemoScene.Build();
        GameManager.Instance.LoadLevel();
        // Three seconds of engine time let the arrows settle before their angles are read; the
        // later Run(3f) calls do the same after each move.
        EngineHost.Run(3f);
        Renderer[] arrows = Arrows(scene);
        Assert.Equal(3, arrows.Length);
        // Colours are compared through ToString, so the check is on the formatted channel values
        // rather than on exact floats.
        Assert.Equal(new Color(0, 1, 0).ToString(), arrows[0].material.color.ToString());
        Assert.Equal(new Color(0, 0, 1).ToString(), arrows[1].material.color.ToString());
        // The last argument of Assert.Equal is the number of decimals kept: 0 compares whole
        // degrees, and 1 allows for 216.87 being stored as 216.8699.
        Assert.Equal(180f, Yaw(arrows[0]), 0);
        Assert.Equal(216.87f, Yaw(arrows[1]), 1);
        // For the default vehicle the arrow pivot sits 2 units up; the Van case in the last test
        // expects 0.
        Assert.Equal(2f, arrows[0].transform.parent.position.y, 3);

        // Reaching the first waypoint sends arrow 0 on to the next waypoint, so its yaw changes
        // from 180 to about 172.87.
        DemoScene.DriveTo(new Vector3(2.5f, 0, 20));
        EngineHost.Run(3f);
        Assert.Equal(172.87f, Yaw(arrows[0]), 1);
        DemoScene.DriveTo(new Vector3(15, 0, 20));
        // Just after the landmark is reached, its arrow is only part faded; half a second later it
        // is fully clear.
        Assert.True(arrows[1].material.color.a < 0.5f);
        EngineHost.Run(0.5f);
        Assert.Equal(Color.clear, arrows[1].material.color);
        // Reaching the last waypoint clears the waypoint arrow at once, with no extra time run.
        DemoScene.DriveTo(new Vector3(0, 0, 40));
        Assert.Equal(Color.clear, arrows[0].material.color);

        // The end-game animation disables every arrow renderer rather than only clearing its
        // colour.
        GameManager.Instance.PlayEndGameAnimation();
        Assert.All(arrows, a => Assert.False(a.enabled));
    }

    [Fact]
    public void WithoutLandmarksTheLastWaypointTurnsTheArrowToTheFinishAndLeftoverArrowsGo()
    {
        var scene = DemoScene.Build();
        GameManager.Instance.LoadLevel();
        Renderer first = Arrows(scene)[0];
        Settings.GameSettings.Instance.levelSettings.LevelName = "level02";
        GameManager.Instance.LoadLevel();
        // One frame must pass before the leftover arrow is gone; the sole survivor is the very
        // renderer built for the first level.
        EngineHost.Frame();
        Assert.Equal(new[] { first }, Arrows(scene));
        Assert.True(Arrows(scene).All(a => a.enabled));

        DemoScene.DriveTo(new Vector3(2.5f, 0, 20));
        EngineHost.Run(3f);
        // Yellow after the last waypoint marks the arrow turned toward the finish, which level02
        // uses in place of landmarks.
        Assert.Equal(new Color(1, 1, 0).ToString(), first.material.color.ToString());
        Assert.Equal(178.21f, Yaw(first), 1);

        // With the arrows object destroyed first, the end-game animation no longer reaches the
        // renderer, so it stays enabled.
        Object.Destroy(scene.arrows.gameObject);
        GameManager.Instance.PlayEndGameAnimation();
        Assert.True(first.enabled);
    }

    [Fact]
    public void VehicleTypeOffsetsAndSwitchesDecideTheArrows()
    {
        var scene = DemoScene.Build(new LevelSettings { VehicleType = VehicleType.Van });
        (Resources.Load("Levels/level01") as GameObject).transform.position = new Vector3(5, 0, 0);
        GameManager.Instance.LoadLevel();
        EngineHost.Frame();
        Assert.Equal(0f, Arrows(scene)[0].transform.parent.position.y);
        Assert.Equal(new Vector3(5, 0, 0).ToString(), Arrows(scene)[0].transform.position.ToString());

        var settings = Settings.GameSettings.Instance.levelSettings;
        settings.VehicleType = VehicleType.Car;
        // The offset entry is copied out, changed and written back into arrowOffsets before each
        // reload reads it.
        WaypointArrow.ArrowOffset offset = scene.arrows.arrowOffsets[0];
        offset.disablePOIArrows = true;
        scene.arrows.arrowOffsets[0] = offset;
        GameManager.Instance.LoadLevel();
        Assert.Single(Arrows(scene));

        // With disableArrows set no arrow is built, and driving to a waypoint must still run
        // without one.
        offset.disableArrows = true;
        scene.arrows.arrowOffsets[0] = offset;
        GameManager.Instance.LoadLevel();
        Assert.Empty(Arrows(scene));
        DemoScene.DriveTo(new Vector3(5, 0, 20));

        offset.disableArrows = false;
        offset.disablePOIArrows = false;
        // With only the waypoint arrow disabled, the two landmark arrows remain.
        offset.disableWaypointArrow = true;
        scene.arrows.arrowOffsets[0] = offset;
        GameManager.Instance.LoadLevel();
        Assert.Equal(2, Arrows(scene).Length);

        // A fresh entry for Car with only disableFinishArrow set: in level02, after the last
        // waypoint, the arrow goes clear instead of turning yellow.
        offset = new WaypointArrow.ArrowOffset { car = VehicleType.Car, disableFinishArrow = true };
        scene.arrows.arrowOffsets[0] = offset;
        settings.LevelName = "level02";
        GameManager.Instance.LoadLevel();
        DemoScene.DriveTo(new Vector3(0, 0, 20));
        EngineHost.Frame();
        Assert.Equal(Color.clear, Arrows(scene)[0].material.color);
    }
}
