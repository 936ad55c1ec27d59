/*
 * AddScreen pushes entries onto a list. ExecuteBackAction pops the top entry and reloads the
 * previous entry's member and tab through UIPlayerProfileHandler, or closes the profile when
 * nothing is left. The OnClosePlayerProfile notification drops every profile entry.
 */
using UnityEngine;
using System.Collections.Generic;

// The screens the player opened, newest last; Back closes the newest and shows the one before it.
public class NavigationTracker : MonoSingleton<NavigationTracker>
{
	private readonly List<NavigationScreen> screens = new List<NavigationScreen>();

	void Awake()
	{
		CacheInstance();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnClosePlayerProfile");
	}

	private void OnClosePlayerProfile()
	{
		ClearProfileScreen();
	}

	public NavigationScreen AddScreen(ScreenType type, string memberId, ProfileTab tab)
	{
		if (screens.Count > 0)
		{
			NavigationScreen last = screens[screens.Count - 1];
			// Reopening the top screen for the same member, for example on another tab, returns
			// the existing entry, which keeps its earlier tab.
			if (last.type == type && last.memberId == memberId)
			{
				return last;
			}
		}
		NavigationScreen screen = new NavigationScreen(type, memberId, tab);
		screens.Add(screen);
		return screen;
	}

	public void ClearProfileScreen()
	{
		screens.RemoveAll(s => s.type == ScreenType.Profile);
	}

	public void ExecuteBackAction(GameObject sender)
	{
		if (screens.Count > 0)
		{
			screens.RemoveAt(screens.Count - 1);
		}
		// Covers both a back press with one entry left and one on an empty list.
		if (screens.Count == 0)
		{
			MonoSingleton<UIPlayerProfileHandler>.Instance.ClosePlayerProfile();
			return;
		}
		NavigationScreen previous = screens[screens.Count - 1];
		MonoSingleton<UIPlayerProfileHandler>.Instance.LoadPlayerProfile(previous.memberId, previous.tab);
	}
}
