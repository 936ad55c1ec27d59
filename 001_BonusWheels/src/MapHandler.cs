using UnityEngine;

// The level map, shown at a level-up in place of the level-up window; it pays the level-up reward.
public class MapHandler : MonoSingleton<MapHandler>
{
	public GameObject map;

	public void QueueShowMap()
	{
		MonoSingleton<PlayerScore>.Instance.addRewardsToPlayer();
		if (OtherWindowsManager.Instance != null)
		{
			OtherWindowsManager.Instance.ShowWindow(map);
		}
	}
}
