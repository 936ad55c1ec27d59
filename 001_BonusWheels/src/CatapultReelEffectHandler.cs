/*
 * Keeps one CatapultReelEffect per reel, taken from each reel's catapult reel FX in Start, and
 * drives them through a numbered state. The reels-initialized notification sets state 0, and a
 * repeated state is ignored. On each change, every reel gets SetUp and its FX played. Reels before
 * the last two start their reveal, lose their locks and play the foliage tweens forward, while the
 * last two get the state applied.
 */
using UnityEngine;

public class CatapultReelEffectHandler : MonoBehaviour
{
	public CatapultReelEffect[] catapultReels = new CatapultReelEffect[5];
	/// <summary>
	/// Starts at -1 so the first SetState call, including one with 0, is never skipped.
	/// </summary>
	private int prevState = -1;
	
	private void Start() 
	{
		SetupReelFX();
	}
	
	private void OnReelsInitialized(Notification n) 
	{
		SetState(0);
	}
	
	private void SetupReelFX() 
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnReelsInitialized");

		catapultReels = new CatapultReelEffect[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels];
		for (int i = 0; i < catapultReels.Length; i++) 
		{
			ReelFX.ReelFXTypeCatapultReel reel = MonoSingleton<ReelsManager>.Instance.reelFX.GetReelFX<ReelFX.ReelFXTypeCatapultReel>(i);
			if (reel) 
			{
				catapultReels[i] = reel.catapultReelEffect;
			}
			else 
			{
				Debug.LogError("Unable to get ReelFX ReelFXTypeCatapultReel");
			}
		}
	}
	
	public void SetState(int state) 
	{
		if (state == prevState) 
		{
			return;
		}
		
		prevState = state;
		
		for (int i = 0; i < catapultReels.Length; i++) 
		{
			catapultReels[i].SetUp(i);
			MonoSingleton<ReelsManager>.Instance.reelFX.Play<ReelFX.ReelFXTypeCatapultReel>(i);
			
			// With five reels, reels 0 to 2 take this branch and reels 3 and 4 get the state.
			if (i < catapultReels.Length -2){
				ChangeVisibility(i, false);
				HideFoliage(i, true);
				SetLocks(i, false);
			} else {
				ApplyState(i, state);
			}
		}
	}
	
	private void ApplyState(int i, int state) 
	{
		switch(state) 
		{
			case 0:
				ChangeVisibility(i, true);
				SetLocks(i, true);
				SetMarks(i, 0);
				HideFoliage(i, false);
				break;

			case 1:
				HideFoliage(i, true);
				SetLocks(i, true);
				SetMarks(i, 0);
				ChangeVisibility(i, true);
				MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarBase.ControlsType.BottomStatusBar);
				break;

			case 2:
				// i > Length-2 holds only for the last reel, so the last reel stays fully shown
				// and the second-to-last starts its reveal.
				ChangeVisibility(i, i > catapultReels.Length -2);
				SetLocks(i, true);
				SetMarks(i, 1);
				break;

			case 3:
				ChangeVisibility(i, false);
				SetMarks(i, 2);
				break;
		}
	}

	private void ChangeVisibility(int index, bool isVisible) 
	{
		if (isVisible) 
		{
			catapultReels[index].ShowFullSymbol();
		}
		else 
		{
			catapultReels[index].AnimatedReveal();
		}
	}
	
	private void SetLocks(int index, bool isActive) 
	{
		if (isActive) 
		{
			catapultReels[index].ShowLock();
		}
		else 
		{
			catapultReels[index].HideLock();
		}
	}
	
	private void SetMarks(int index, int marks) {
		catapultReels[index].SetCheckMarks(marks);
	}
	
	/// <summary>
	/// The flag sets the direction the foliage tweens play: true plays them forward, false
	/// backward.
	/// </summary>
	private void HideFoliage(int index, bool isVisible)
	{
		catapultReels[index].PlayBrushFoliage(isVisible);
	}
}
