/*
 * ScriptableObject describing a plugin: its name, disable define, tag and defaults, with reference
 * count and unique id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PM.Settings
{
    /// <summary>
    /// Plugin definition. 
    /// </summary>
    [System.Serializable]
    public class PluginDefinition : ScriptableObject
    {
        public string name = string.Empty;
        [System.Obsolete("This value is unused")]
        public string path = string.Empty;
        public string disableDefine = string.Empty;
        /// <summary>
        /// Defaults to 1, whereas a PluginConfig's own defaultInitValue starts at 3.
        /// </summary>
        public int defaultInitValue = 1;
        public int referenceCount = 0;
        public int uniqueDefinitionId = 0; //used to map the definitions to current list of definitions.
        public string tag = string.Empty;
        public bool isAndroidLibrary = true;

        /// <summary>
        /// Three separate Platform lists: where the plugin is supported, enabled by default, and
        /// required.
        /// </summary>
        public List<Platform> supportedPlatforms = new List<Platform>();
        public List<Platform> defaultPlatforms = new List<Platform>();
        public List<Platform> requiredOnPlatforms = new List<Platform>();
    }
}
