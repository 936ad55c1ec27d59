using UnityEngine;

// A window that stays up while the reels' big win plays and closes itself when it is over.
public class WaitForBigWinComplete : MonoBehaviour
{
	private void Update()
	{
		ReelsManager reels = MonoSingleton<ReelsManager>.Instance;
		if (reels == null || !reels.IsPlayingBigWin())
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
}
