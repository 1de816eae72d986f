/*
 * Builds a whole playable scene in code for the demo. It first registers the vehicle, two levels
 * and the career hints asset under resource paths. It then creates the managers, the hint borders,
 * the view button and the waypoint arrows under one root, which stays inactive until every field
 * is wired. The returned scene keeps the pieces the demo reads back. DriveTo and RunHints advance
 * the host one frame at a time, until the vehicle reaches a point or the hints stop running.
 */
using UnityEngine;
using Hints;
using ParkingGame;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.GameConfiguration;
using ParkingGame.IntroCameraAnimation;
using ParkingGame.Settings;
using ParkingGame.Starter;
using ParkingGame.Waypoints;
using Settings;
using CameraType = ParkingGame.Cameras.CameraType;

/// <summary>
/// Does what the engine and the game's scene would: builds the scene's objects and hands over the
/// level prefabs, the vehicle prefab and the hints asset.
/// </summary>
public class DemoScene
{
    /// <summary>
    /// Each of these points at a component that Build created and wired.
    /// </summary>
    public HintsManager hints;
    public HintsBorderVariant border;
    public HintsBorderVariant phoneBorder;
    public exSpriteFont message;
    public DimmLayer dimmer;
    public MenuWindow menu;
    public ToggleView viewButton;
    public WaypointArrow arrows;

    /// <summary>
    /// A new scene with the level "level01" (two waypoints, landmarks of 10 and 5 s, hint trigger 5)
    /// and the level "level02" (one waypoint, no landmarks); its objects awake once all is set, and start in the first frame.
    /// </summary>
    public static DemoScene Build(LevelSettings chosen = null)
    {
        EngineHost.Clear();
        // With no choice passed, a fresh LevelSettings applies, and its defaults pick level01 with
        // a 60 s time limit.
        GameSettings.Instance.levelSettings = chosen ?? new LevelSettings();
        var vehicle = new GameObject("Car");
        // One object serves every vehicle type, so Car, Van or Truck in the settings all load the
        // same vehicle.
        foreach (VehicleType type in System.Enum.GetValues(typeof(VehicleType)))
            Resources.Add("Vehicles/" + type, vehicle);
        // Waypoints only count trigger entries from colliders on the Vehicle layer, so the vehicle
        // must sit on it.
        vehicle.layer = LayerMask.NameToLayer("Vehicle");
        vehicle.AddComponent<SphereCollider>().radius = 1f;
        // level01 gets waypoints at z 20 and 40, and landmarks at x 15 beside them with bonuses of
        // 10 and 5.
        AddLevel("level01", 2, 10f, 5f);
        AddLevel("level02", 1);
        Resources.Add("LevelHints/Assets/Career_Hints", HintsAsset());

        var scene = new DemoScene();
        var root = new GameObject("Scene");
        // The root stays inactive while components are added, so none of them awakes before its
        // fields, such as the dimmer, the label and the borders, are set.
        root.SetActive(false);
        GameObject managers = Child("Managers", root, Vector3.zero);
        managers.AddComponent<GameConfigDataManager>();
        // GameManager is added ahead of the recorder and the waypoint manager, whose Awake
        // subscribes to GameManager.Instance.
        managers.AddComponent<GameManager>();
        managers.AddComponent<PointsOfInterestManager>();
        managers.AddComponent<GameStateRecorder>();
        managers.AddComponent<WaypointManager>();
        // AudioManager.Play finds its clip by Sound value, so the landmark sound needs this entry.
        managers.AddComponent<AudioManager>().clips.Add(new AudioManager.SoundClip { sound = Sound.PointOfInterest, clip = new AudioClip("landmark", 1f) });
        managers.AddComponent<DimmManager>();
        GameObject dim = Child("Dim", root, Vector3.zero);
        dim.AddComponent<Renderer>();
        scene.dimmer = dim.AddComponent<DimmLayer>();
        // The menu and the default hint border share this one dim layer.
        managers.AddComponent<MenuManager>().dimmer = scene.dimmer;
        scene.menu = Child("Menu", root, Vector3.zero).AddComponent<MenuWindow>();
        // The menu stays hidden until MenuManager.OpenMenu activates it.
        scene.menu.gameObject.SetActive(false);
        var cameras = managers.AddComponent<CameraSettingsManager>();
        cameras.carCamera = Child("CarCamera", root, Vector3.zero).AddComponent<Camera>();
        cameras.cabinCamera = Child("CabinCamera", root, Vector3.zero).AddComponent<Camera>();
        // Only Behind and Top have offsets; Free has none, so choosing Free leaves the car camera
        // where it was.
        cameras.carCameraPositions.Add(new CameraSettingsManager.CameraPosition { position = RelativeCameraPosition.Behind, offset = new Vector3(0, 2, -6) });
        cameras.carCameraPositions.Add(new CameraSettingsManager.CameraPosition { position = RelativeCameraPosition.Top, offset = new Vector3(0, 10, -1) });
        managers.AddComponent<CameraFreeMove>();
        managers.AddComponent<IntroCameraAnimations>();
        scene.message = Child("Message", root, Vector3.zero).AddComponent<exSpriteFont>();
        managers.AddComponent<MessageDisplayManager>().label = scene.message;

        GameObject hintsObject = Child("Hints", root, Vector3.zero);
        hintsObject.AddComponent<AudioSource>();
        scene.hints = hintsObject.AddComponent<HintsManager>();
        scene.hints.sounds = new[] { new AudioClip("typing", 0.3f) };
        // The default border takes 36 letters and dims through the shared layer; the phone border
        // takes 20 letters and gets no dimmer.
        scene.hints.defaultBorder = scene.border = Border("Border", hintsObject, 36, scene.dimmer);
        scene.phoneBorder = Border("PhoneBorder", hintsObject, 20, null);
        // Pairs hint id 5, the number each level's hint trigger carries, with the phone border.
        scene.hints.customBorders = new[] { new HintsManager.HintIDBorderVariant { hintID = 5, border = scene.phoneBorder } };

        scene.viewButton = Child("ViewButton", root, Vector3.zero).AddComponent<ToggleView>();
        // The three views in order: car camera behind, car camera on top, then the cabin camera
        // with position Free.
        scene.viewButton.views = new System.Collections.Generic.List<ToggleView.ViewType>
        {
            new ToggleView.ViewType(CameraType.Car, RelativeCameraPosition.Behind),
            new ToggleView.ViewType(CameraType.Car, RelativeCameraPosition.Top),
            new ToggleView.ViewType(CameraType.Cabin, RelativeCameraPosition.Free)
        };

        var arrowPrefab = new GameObject("Arrow");
        Resources.Add("Prefabs/Arrow", arrowPrefab);
        // Each arrow gets its one renderer on this Model child, and ShowArrows reads that
        // renderer.
        Child("Model", arrowPrefab, Vector3.zero).AddComponent<Renderer>();
        scene.arrows = Child("Arrows", root, Vector3.zero).AddComponent<WaypointArrow>();
        scene.arrows.gameplayArrowPrefab = arrowPrefab;
        // Green is for waypoints, blue for landmarks and yellow for the finish.
        scene.arrows.waypointArrowColor = new Color(0, 1, 0);
        scene.arrows.poiArrowColor = new Color(0, 0, 1);
        scene.arrows.finishArrowColor = new Color(1, 1, 0);
        scene.arrows.fadeArrowBeforeTarget = true;
        scene.arrows.fadeDistance = 4f;
        // Only the Car type gets an offset and pitch; Van and Truck share the vehicle object but
        // have no entry here.
        scene.arrows.arrowOffsets.Add(new WaypointArrow.ArrowOffset { car = VehicleType.Car, offset = new Vector3(0, 2, 0), arrowPitch = 10f });

        root.SetActive(true);
        EngineHost.Frame();
        return scene;
    }

    /// <summary>
    /// The parent is set before localPosition, so the position given is relative to the parent.
    /// </summary>
    static GameObject Child(string name, GameObject parent, Vector3 position)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = position;
        return child;
    }

    /// <summary>
    /// Waypoints along z every 20 m, landmarks beside them at x 15, hint 5 at z 10, finish at z 100.
    /// </summary>
    public static GameObject AddLevel(string name, int waypoints, params float[] landmarkBonuses)
    {
        var level = new GameObject(name);
        Resources.Add("Levels/" + name, level);
        // Waypoint i sits at z 20·(i+1), so two waypoints land at z 20 and 40.
        for (int i = 0; i < waypoints; i++)
            Trigger<Waypoint>("Waypoint" + i, level, new Vector3(0, 0, 20 * (i + 1)));
        // Landmark i takes bonus i and sits at x 15 beside waypoint i; bonuses beyond the waypoint
        // count keep stepping 20 along z.
        for (int i = 0; i < landmarkBonuses.Length; i++)
        {
            var landmark = Trigger<PointOfInterest>("Landmark" + i, level, new Vector3(15, 0, 20 * (i + 1)));
            landmark.timeBonus = landmarkBonuses[i];
            landmark.gameObject.AddComponent<PointOfInterestRecorder>();
        }
        // The hint trigger at z 10 lies on the way to the first waypoint.
        Trigger<HintsTrigger>("HintTrigger", level, new Vector3(0, 0, 10)).hintNumber = 5;
        // The finish is a plain child 100 m out with no collider.
        Child("Finish", level, new Vector3(0, 0, 100)).AddComponent<FinishMonitor>();
        level.AddComponent<StaticBatchingAfterLevelLoaded>();
        Child("Obstacles", level, Vector3.zero).AddComponent<StaticBatchingAfterLevelLoadedObstacles>();
        return level;
    }

    /// <summary>
    /// Every trigger is a sphere of radius 3. With the vehicle's radius of 1, the two spheres
    /// overlap once their centres are less than 4 apart, so driving onto a trigger's exact spot
    /// enters it.
    /// </summary>
    static T Trigger<T>(string name, GameObject level, Vector3 position) where T : Component
    {
        var sphere = Child(name, level, position).AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 3f;
        return sphere.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Builds one hint border: an animated frame holding the text, skip and skip-all buttons, left
    /// and right anchors 8 to either side, and one icon object per hint type. A null dimmer turns
    /// useDimmer off.
    /// </summary>
    static HintsBorderVariant Border(string name, GameObject parent, int letters, DimmLayer dimmer)
    {
        GameObject obj = Child(name, parent, Vector3.zero);
        var border = obj.AddComponent<HintsBorderVariant>();
        border.border = Child("Frame", obj, Vector3.zero).AddComponent<GameObjectAnimation>();
        border.borderText = Child("Text", border.border.gameObject, Vector3.zero).AddComponent<exSpriteFont>();
        border.maxNumberOfLeters = letters;
        border.buttonSkip = Child("Skip", obj, Vector3.zero).AddComponent<Button>();
        border.buttonSkipAll = Child("SkipAll", obj, Vector3.zero).AddComponent<Button>();
        border.useDimmer = dimmer != null;
        border.dimmer = dimmer;
        border.left = Child("Left", obj, new Vector3(-8, 0, 0)).transform;
        border.right = Child("Right", obj, new Vector3(8, 0, 0)).transform;
        foreach (var type in new[] { LevelHint.HintType.Icon_Info, LevelHint.HintType.Icon_Phone, LevelHint.HintType.Icon_Warning })
            border.icons.Add(new HintsBorderVariant.HintIcon { hintType = type, icon = Child(type.ToString(), obj, Vector3.zero) });
        return border;
    }

    static LevelHintAsset HintsAsset()
    {
        // Only level01 has hints, so level02 loads with none. Step 0 holds ids -2, -1 and 5, and
        // step 1 holds id -2.
        var level = new LevelHint { levelName = "level01" };
        level.stepHints.Add(Step(0, -2, LevelHint.HintType.Icon_Info, LevelHint.Side.Left, "Drive through the green gates and park at the finish", "Mind the landmarks"));
        level.stepHints.Add(Step(0, -1, LevelHint.HintType.Icon_Warning, LevelHint.Side.Right, "Go!"));
        level.stepHints.Add(Step(0, 5, LevelHint.HintType.Icon_Phone, LevelHint.Side.Right, "A landmark is to your right"));
        level.stepHints.Add(Step(1, -2, LevelHint.HintType.Icon_Info, LevelHint.Side.Left, "Step one: reverse in"));
        var asset = new LevelHintAsset();
        asset.levelHints.Add(level);
        return asset;
    }

    /// <summary>
    /// Each line becomes its own hint with the same type and side, in the given order, so the first
    /// step-0 hint shows two lines.
    /// </summary>
    static LevelHint.StepHint Step(int step, int id, LevelHint.HintType type, LevelHint.Side side, params string[] lines)
    {
        var hint = new LevelHint.StepHint { step_number = step, hint_id = id, hintsSequence = new System.Collections.Generic.List<LevelHint.Hint>() };
        foreach (string line in lines)
            hint.hintsSequence.Add(new LevelHint.Hint { text = line, hintType = type, side = side });
        return hint;
    }

    /// <summary>
    /// Moves the vehicle toward the target frame by frame at the speed, until it is there.
    /// </summary>
    public static void DriveTo(Vector3 target, float speed = 15f)
    {
        Transform vehicle = GameManager.Instance.Vehicle.transform;
        while (vehicle.position != target)
        {
            Vector3 way = target - vehicle.position;
            // Each frame counts as 1/30 s. At the default speed of 15 the vehicle moves 0.5 a
            // frame, so going from z 0 to z 10 takes 20 frames. Speed must be positive, or the
            // loop never ends.
            float step = speed * (1f / 30f);
            // Within one step of the target the vehicle snaps onto it, so the loop's equality test
            // becomes true instead of the vehicle overshooting.
            vehicle.position = way.magnitude <= step ? target : vehicle.position + way.normalized * step;
            EngineHost.Frame();
        }
    }

    /// <summary>
    /// Runs frames until the hints have finished showing.
    /// </summary>
    public void RunHints()
    {
        // Returns at once when no hint is running.
        while (hints.showHintIsRunning)
            EngineHost.Frame();
    }
}
