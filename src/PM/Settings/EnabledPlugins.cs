/*
 * ScriptableObject asset with one PluginConfig list per target platform, each starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PM.Settings
{
    [System.Serializable]
    public class EnabledPlugins : ScriptableObject
    {
        /// <summary>
        /// The multidex flag defaults to off and sits apart from the per-platform lists.
        /// </summary>
        public bool enableMultidex = false;
        public List<PluginConfig> iOSPlugins = new List<PluginConfig>();
        public List<PluginConfig> tvOSPlugins = new List<PluginConfig>();
        public List<PluginConfig> androidPlugins = new List<PluginConfig>();
        public List<PluginConfig> amazonPlugins = new List<PluginConfig>();
        public List<PluginConfig> windowsPlugins = new List<PluginConfig>();
        public List<PluginConfig> webplayerPlugins = new List<PluginConfig>();
    }
}
