using UnityEngine;

// The debug panel built from script; its content holds the tools.
public class ScriptedDebugPanel : MonoSingleton<ScriptedDebugPanel>
{
	public ScriptedDebugPanelContent content;

	void Awake()
	{
		CacheInstance();
		if (content == null)
		{
			content = GetComponentInChildren<ScriptedDebugPanelContent>(true);
		}
	}
}
