/*
 * Shows 3D arrows around the vehicle that point to the next waypoint, or to the finish, and to
 * each point of interest. On level load it picks the offsets for the current vehicle type. It then
 * rebuilds the arrow set, reusing existing instances before creating new ones, and snaps them to
 * the vehicle. LateUpdate fades each arrow toward its color and moves it with the vehicle. It also
 * turns the arrow's yaw toward its target, with a pitch that follows the camera. Visit events
 * retarget or hide arrows, and the end-game animation hides them all.
 */
using UnityEngine;
using ParkingGame.Starter;
using ParkingGame.Gameplay;
using System.Collections.Generic;
using ParkingGame;
using ParkingGame.Cameras;
using ParkingGame.Waypoints;

public class WaypointArrow : MonoBehaviour
{
    [System.Serializable]
    public struct ArrowOffset
    {
        public VehicleType car;
        public Vector3 offset;
        public float arrowPitch;
        public bool disableArrows;
        public bool disableWaypointArrow;
        public bool disablePOIArrows;
        public bool disableFinishArrow;
    }

    public GameObject gameplayArrowPrefab;

    [Tooltip("Color of arrows when pointing on waypoint")]
    public Color waypointArrowColor;
    [Tooltip("Color of arrows when pointing on POI")]
    public Color poiArrowColor;
    [Tooltip("Color of arrows when pointing on finish")]
    public Color finishArrowColor;

    [Tooltip("Determines how fast arrows are rotated")]
    public float arrowLerpSpeed = 5f;
    [Tooltip("Whether arrows should fade when neare target (requires transparency on shader)")]
    public bool fadeArrowBeforeTarget;
    [Tooltip("How far before target arrow will fade")]
    public float fadeDistance;
    [Tooltip("Distance from target when arrow is at max scale")]
    public float minScalingDistance;

    [Tooltip("Detarmines whether arrow pitching target is vehicle or arrow (does arrow pitch change depending on camera position according to car or arrow)")]
    public bool targetVehicleForArrowPitching;
    [Tooltip("Detarmines whether position and rotation offset should be applied in the world space or applied in arrow's model local space")]
    public bool offsetOnModel;
    [Tooltip("List of offsets for specific car. If specific car is not included then position and roataion offsets are set to 0")]
    public List<ArrowOffset> arrowOffsets = new List<ArrowOffset>();

    /// <summary>
    /// When the vehicle type has no entry, this is an all-default offset: zero offset, zero pitch,
    /// nothing disabled.
    /// </summary>
    private ArrowOffset selectedArrowOffset;

    private Transform vehicle;

    public Transform carCameraTransform;

    /// <summary>
    /// Arrows marked isVisited skip rotation and are drawn fully transparent.
    /// </summary>
    public class ArrowTarget
    {
        public Transform modelTransform;
        public Renderer modelRenderer;
        public Vector3 targetPosition;
        public Color arrowColor;
        public bool isVisited;
    }

    private List<ArrowTarget> arrows = new List<ArrowTarget>();

    /// <summary>
    /// During Init, this counts the old arrows not yet reused. Outside Init it has no further role.
    /// </summary>
    private int arrowsCount;

    /// <summary>
    /// A value of -1 means no waypoint or finish arrow exists.
    /// </summary>
    private int waypointArrowIndex = -1;

    /// <summary>
    /// Starts true, so LateUpdate does nothing before the first level load.
    /// </summary>
    private bool arrowsHidden = true;
    private bool hideFinishArrow = false;

    void Start()
    {
        // The game, waypoint, points-of-interest and camera managers must all exist when Start
        // runs.
        GameManager.Instance.LevelLoaded += HandleLevelLoaded;
        GameManager.Instance.EndGameAnimationStarted += HandleGameFinished;
        WaypointManager.Instance.WaypointVisited += HandleWaypointVisited;
        PointsOfInterestManager.Instance.PointOfInterestVisited += HandlePOIVisited;
        if (carCameraTransform == null)
        {
            carCameraTransform = CameraSettingsManager.Instance.CarCamera.transform;
        }

    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
            GameManager.Instance.EndGameAnimationStarted -= HandleGameFinished;
        }
        if (WaypointManager.Instance != null)
            WaypointManager.Instance.WaypointVisited -= HandleWaypointVisited;
        if (PointsOfInterestManager.Instance != null)
            PointsOfInterestManager.Instance.PointOfInterestVisited -= HandlePOIVisited;
            
    }

    void HandleLevelLoaded()
    {
        GetOffsetData();
        // The finish arrow is suppressed when the vehicle's offset disables it or when the level
        // has points of interest.
        hideFinishArrow = selectedArrowOffset.disableFinishArrow || PointsOfInterestManager.Instance.POIAvalable;
        
        Init();

        vehicle = GameManager.Instance.Vehicle.transform;

        for (int i = 0; i < arrows.Count; i++)
        {
            // Arrows copy the vehicle's pose and scale. With offsetOnModel the renderer child
            // carries the offset locally. Otherwise the child sits on its parent and LateUpdate
            // applies the offset in world space.
            arrows[i].modelTransform.SetPositionAndRotation(vehicle.position, vehicle.rotation);
            arrows[i].modelTransform.localScale = vehicle.localScale;

            if (offsetOnModel)
                arrows[i].modelRenderer.transform.localPosition = selectedArrowOffset.offset;
            else
                arrows[i].modelRenderer.transform.SetPositionAndRotation(arrows[i].modelTransform.position, arrows[i].modelTransform.rotation);
        }
    }

    void HandleGameFinished()
    {
        HideArrows(true);
    }

    void GetOffsetData()
    {
        // The first entry matching the current vehicle type is used.
        int index = arrowOffsets.FindIndex(x => x.car == Settings.GameSettings.Instance.levelSettings.VehicleType);
        if (index >= 0)
            selectedArrowOffset = arrowOffsets[index];
        else
        {
            selectedArrowOffset = new ArrowOffset();
            selectedArrowOffset.offset = Vector3.zero;
            selectedArrowOffset.arrowPitch = 0F;
            selectedArrowOffset.disableArrows = false;
            selectedArrowOffset.disableWaypointArrow = false;
            selectedArrowOffset.disablePOIArrows = false;
            selectedArrowOffset.disableFinishArrow = false;
        }

        // When disableArrows is set, Init creates no arrows and every existing arrow is destroyed.
        arrowsHidden = selectedArrowOffset.disableArrows;
    }

    void Init()
    {
        // Old arrows are reused front to back, and new ones are only appended once all old ones
        // are used. So any unused old arrows end up at the tail of the list.
        arrowsCount = arrows.Count;
        waypointArrowIndex = -1;

        if (!arrowsHidden)
        {

            if (!selectedArrowOffset.disableWaypointArrow)
            {
                if (WaypointManager.Instance.Count > 0)
                {
                    // The waypoint or finish arrow is always the first one reused or created, and
                    // its index is kept for HandleWaypointVisited.
                    waypointArrowIndex = arrows.IndexOf(TryReuseArrow(WaypointManager.Instance.Waypoints[0].transform.position, waypointArrowColor));
                }
                else if (!hideFinishArrow)
                {
                    waypointArrowIndex = arrows.IndexOf(TryReuseArrow(GameManager.Instance.FinishMonitor.transform.position, finishArrowColor));
                }
                else
                {
                    waypointArrowIndex = -1;
                }
            }
            else
            {
                waypointArrowIndex = -1;
            }


            if (!selectedArrowOffset.disablePOIArrows)
            {
                PointOfInterest[] poi = PointsOfInterestManager.Instance.GetAllPoints();
                for (int i = 0; i < poi.Length; i++)
                {
                    TryReuseArrow(poi[i].transform.position, poiArrowColor);
                }
            }
        }
        

        // Example: with 4 old arrows and 2 targets, arrows A and B are reused and arrowsCount is
        // left at 2. The loop then destroys D and then C from the end. With 6 targets, all 4 are
        // reused plus 2 new, and nothing is removed.
        if (arrowsCount > 0)
        {
            for (int i = 0; i < arrowsCount; i++)
            {
                int index = arrows.Count - 1;
                ArrowTarget target = arrows[index];
                Destroy(target.modelTransform.gameObject);
                arrows.RemoveAt(index);
            }
        }
        
        // This also resets arrowsHidden, so LateUpdate resumes for whatever arrows now exist.
        HideArrows(false);
    }

    ArrowTarget TryReuseArrow(Vector3 target, Color color)
    {
        ArrowTarget arrow;

        if (arrowsCount > 0)
        {
            // Example: with 4 old arrows, the first call takes index 4-4=0 and the second takes
            // 4-3=1.
            int index = arrows.Count - arrowsCount;
            arrow = arrows[index];
            arrowsCount--;
        }
        else
        {
            // New arrows are parented under this object at the origin. HandleLevelLoaded then
            // moves them onto the vehicle.
            GameObject obj = Instantiate(gameplayArrowPrefab, Vector3.zero, Quaternion.identity, transform);
            arrow = new ArrowTarget();
            arrow.modelTransform = obj.transform;
            arrow.modelRenderer = obj.GetComponentInChildren<Renderer>();
            arrows.Add(arrow);
        }

        arrow.isVisited = false;
        arrow.arrowColor = color;
        arrow.modelRenderer.material.color = color;
        arrow.targetPosition = target;

        return arrow;
    }

    void HideArrows(bool hide)
    {
        arrowsHidden = hide;
        for (int i = 0; i < arrows.Count; i++)
        {
            // Only the renderers are toggled. Setting arrowsHidden also stops LateUpdate from
            // moving the arrows.
            arrows[i].modelRenderer.enabled = !hide;
        }
    }

    void LateUpdate()
    {
        // Nothing runs while arrows are hidden, before a vehicle is assigned, or without a camera.
        if (arrowsHidden == false && arrows.Count > 0 && vehicle != null && carCameraTransform != null)
        {
            float delta = Time.deltaTime;
            for (int i = 0; i < arrows.Count; i++)
            {
                if (!arrows[i].isVisited)
                {
                    var color = arrows[i].arrowColor;
                    // With fading on, within fadeDistance the target alpha is zero, so the arrow
                    // fades out over a few frames.
                    if (fadeArrowBeforeTarget && Vector3.Distance(arrows[i].targetPosition, vehicle.position) < fadeDistance)
                    {
                        color.a = 0f;
                    }

                    // The blend factor is delta times 2.5, about 0.04 per frame at 60 fps. So
                    // color and fade changes take effect gradually.
                    arrows[i].modelRenderer.material.color = Color.Lerp(arrows[i].modelRenderer.material.color, color, delta * 2.5f);
                }
                else
                {
                    // Visited arrows go fully transparent at once instead of fading.
                    arrows[i].modelRenderer.material.color = Color.clear;
                }

                
            }

            Vector3 pos;
            if (offsetOnModel)
            {
                pos = vehicle.position;
            }
            else {
                // Example: an offset of (0,2,0) on an upright vehicle places the arrow 2 units
                // above it. The offset turns with the vehicle.
                pos = vehicle.position + vehicle.rotation * selectedArrowOffset.offset;
            }
            

            Quaternion rotation;
            for (int i = 0; i < arrows.Count; i++)
            {
                if (!arrows[i].isVisited)
                {
                    // The direction is computed from the vehicle's position, not from the offset
                    // position.
                    rotation = CalculateRotation(vehicle.position, arrows[i].targetPosition);

                    // The dot product lies between -1 and 1 and scales the vehicle's arrowPitch in
                    // degrees. A camera facing the same way as the reference axis gives the full
                    // pitch, and a perpendicular camera gives zero.
                    float arrowPitch = Vector3.Dot(targetVehicleForArrowPitching ? vehicle.forward.normalized : -arrows[i].modelTransform.forward.normalized, carCameraTransform.forward.normalized);

                    if (offsetOnModel)
                        arrows[i].modelRenderer.transform.localRotation = Quaternion.Euler(arrowPitch * selectedArrowOffset.arrowPitch, 0, 0);
                    else
                        rotation *= Quaternion.Euler(arrowPitch * selectedArrowOffset.arrowPitch, 0, 0);

                    // Position snaps each frame while rotation eases in by delta times
                    // arrowLerpSpeed.
                    arrows[i].modelTransform.SetPositionAndRotation( pos, Quaternion.Lerp(arrows[i].modelTransform.rotation, rotation, delta * arrowLerpSpeed));
                    
                    
                }
            }
        }
    }

    void HandleWaypointVisited(Waypoint waypoint, bool isVisited)
    {
        if (waypointArrowIndex >= 0)
        {
            // The arrow is retargeted to the finish once all waypoints are visited, and to the
            // active waypoint otherwise.
            arrows[waypointArrowIndex].targetPosition = WaypointManager.Instance.VisitedAll ? GameManager.Instance.FinishMonitor.transform.position : WaypointManager.Instance.ActiveWaypoint.transform.position;

            if (WaypointManager.Instance.VisitedAll)
            {
                if (hideFinishArrow)
                {
                    // With the finish arrow suppressed, the arrow takes the visit flag, so it
                    // turns transparent once the last waypoint is reached.
                    arrows[waypointArrowIndex].isVisited = isVisited;
                }
                else
                {
                    arrows[waypointArrowIndex].arrowColor = finishArrowColor;
                    arrows[waypointArrowIndex].isVisited = false;
                }



            }
            else
            {
                arrows[waypointArrowIndex].arrowColor = waypointArrowColor;
                arrows[waypointArrowIndex].isVisited = false;
            }
        }
    }

    void HandlePOIVisited(PointOfInterest poi)
    {
        // Arrows are matched to a point by exact position equality with the target stored at Init.
        // A point that has moved since then finds no arrow.
        int arrow = arrows.FindIndex(x => x.targetPosition == poi.transform.position);

        if (arrow >= 0)
        {
            arrows[arrow].isVisited = poi.IsVisited;
        }
    }

    Quaternion CalculateRotation(Vector3 from, Vector3 to)
    {
        // The look direction runs from the target toward the vehicle, so the model's negative
        // forward axis faces the target. Zeroing the x angle removes pitch and leaves only yaw.
        Quaternion rotation = Quaternion.LookRotation(from - to);

        Vector3 eulerAngles = rotation.eulerAngles;
        eulerAngles.x = 0;
        rotation.eulerAngles = eulerAngles;

        return rotation;
    }

}
