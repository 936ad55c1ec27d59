using UnityEngine;

// The screen layout in use (landscape or portrait); toggling it moves every saved layout.
public class UISavedLayoutsManager : MonoSingleton<UISavedLayoutsManager>
{
	public static class LayoutType
	{
		public const UISavedLayoutType LandscapeLayout = UISavedLayoutType.Landscape;
	}

	public static UISavedLayoutType currentLayoutType = UISavedLayoutType.Landscape;

	void Awake()
	{
		CacheInstance();
		currentLayoutType = Screen.height > Screen.width ? UISavedLayoutType.Portrait : UISavedLayoutType.Landscape;
	}

	public void ToggleLayouts(UISavedLayoutType layout)
	{
		currentLayoutType = layout;
		UISavedLayout.RepositionAll(layout);
	}
}
