// Stand-in for the Unity engine: components, assets, time, logging and the attributes that the
// game's scripts use, each doing only what those scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>
    /// With isTrigger, tells its object's scripts when another collider comes within the radius.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal readonly HashSet<Collider> inside = new HashSet<Collider>();
    }

    public class Camera : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Host's part: a clip of that length in seconds.
        /// </summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Plays its clip; it counts as playing for the clip's length.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private AudioClip playedClip;
        private float playStart;

        public bool isPlaying
        {
            get { return playedClip != null && Time.time - playStart < playedClip.length; }
        }

        public void Play()
        {
            playedClip = clip;
            playStart = Time.time;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset : null;
        }

        /// <summary>
        /// Host's part: hands over an asset under its path. A GameObject becomes a prefab, out of the
        /// scene; give it before adding its components and children, so none of them awakes.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject)
                EngineHost.assets.Add((GameObject)asset);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class WaitForFixedUpdate
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>
        /// From min up to, not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public struct LayerMask
    {
        private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Vehicle" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layers, layerName);
        }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// Host's part: the roots combined so far, in order.
        /// </summary>
        public static readonly List<GameObject> combined = new List<GameObject>();

        public static void Combine(GameObject staticBatchRoot)
        {
            combined.Add(staticBatchRoot);
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
