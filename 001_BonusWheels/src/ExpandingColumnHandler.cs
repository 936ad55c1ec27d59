/*
 * Keeps one column-grow effect per reel, fetched from the reels manager at Start so the array's
 * length equals the machine's reel count; Show grows one reel's column, animated or not, and must
 * not run before Start.
 */
using ReelFX;
using UnityEngine;

// The winning-streak wild columns: one column grow effect per reel.
public class ExpandingColumnHandler : MonoBehaviour
{
	public ReelFXTypeColumnGrow[] columnGrowEffect;

	void Start()
	{
		columnGrowEffect = new ReelFXTypeColumnGrow[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels];
		for (int reel = 0; reel < columnGrowEffect.Length; reel++)
		{
			columnGrowEffect[reel] = MonoSingleton<ReelsManager>.Instance.reelFX.GetReelFX<ReelFXTypeColumnGrow>(reel);
		}
	}

	public void Show(int reel, bool animated)
	{
		columnGrowEffect[reel].Grow(animated);
	}

	public void HideAll()
	{
		MonoSingleton<ReelsManager>.Instance.reelFX.Stop<ReelFXTypeColumnGrow>(-1);
	}
}
