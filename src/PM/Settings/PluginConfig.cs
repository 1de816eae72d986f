using System;
using PM;

namespace PM.Settings
{
    /// <summary>
    /// A platform entry pointing at a shared PluginDefinition; per its comment, this tag takes
    /// precedence over the definition's tag.
    /// </summary>
    [Serializable]
    public class PluginConfig
    {
        public PluginDefinition pluginDefinition;
        public bool isEnabled;
        public int defaultInitValue = 3; //3 = default
        public string cachedName;
        public string tag; //if the tag of the definition changes, we can keep the tag of the project the same. Use this tag as a master
        public bool isRequired; //plugin must be enabled on this platform for X to function
        public int cachedPluginId;
        public bool stagedToRemove;
    }
}
