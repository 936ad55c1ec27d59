using UnityEngine;

public class WatchVideosPopupStandalone : MonoSingleton<WatchVideosPopupStandalone>
{
	private void OnEnable()
	{
#if !UNITY_EDITOR && UNITY_IOS
		NGUITools.SetActive(gameObject, false);
#endif
	}

	private void Watch()
	{
		AppLovinWrapper.ShowRewardedVideo();
		NGUITools.SetActive(gameObject, false);
	}
}
