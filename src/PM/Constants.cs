/*
 * Names of the plugin, scripting-define and editor configuration assets, each with and without the
 * extension.
 */
namespace PM
{
    /// <summary>
    /// Constants.
    /// </summary>
    public class Constants
    {
        const string assetExtension = ".asset";
        /// <summary>
        /// Each WithExtension constant repeats its base name with ".asset" written out literally.
        /// </summary>
        public const string pluginsConfigName = "PluginsConfig";
        public const string pluginsConfigNameWithExtension = "PluginsConfig.asset";
        public const string scriptingDefinesName = "ScriptingDefines";
        public const string scriptingDefinesNameWithExtension = "ScriptingDefines.asset";
        public const string editorConfigName = "EditorConfig";
        public const string editorConfigNameWithExtension = "EditorConfig.asset";
    }
}
