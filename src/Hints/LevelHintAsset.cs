/*
 * ScriptableObject listing LevelHint entries, loaded per game mode by HintsManager.
 */
using System.Collections.Generic;

namespace Hints
{
	public class LevelHintAsset:UnityEngine.ScriptableObject 
	{
		public List<LevelHint> levelHints = new List<LevelHint>();
	}
}
