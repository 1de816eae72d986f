/*
 * ScriptableObject asset that remembers the last Platform; its OnValidate does nothing.
 */
using UnityEngine;

namespace PM.Settings
{
    [System.Serializable]
    public class EditorConfig : ScriptableObject
    {
        public Platform lastPlatform;

        /// <summary>
        /// Validate this instance.
        /// </summary>
        public void OnValidate()
        {
        }
    }
}
