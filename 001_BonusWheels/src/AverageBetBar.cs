/*
 * Decides whether the selected bet level (SlotsEngine.betLevelSelection) is at or above
 * Game.GetAverageBet(), on Awake and again on each OnBetSelectionChange notification. setUI then
 * shows the above-average label and checkmarks or the below-average label and chevrons, plays
 * tweenBar with false, and plays it with true timeToShowBar seconds later.
 */
using UnityEngine;

public class AverageBetBar : MonoBehaviour
{
	public UILabel aboveAverage;
	public UILabel belowAverage;
	
	public UISprite[] checkmarks;
	public UISprite[] downChevrons;
	
	public TweenPosition tweenBar;

	private float timeToShowBar = 3.5f;

	private void Awake()
	{
		Destroy(this.gameObject);
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBetSelectionChange");
		
		this.setUI(SlotsEngine.betLevelSelection >= Game.GetAverageBet());
	}
	
	private void OnBetSelectionChange()
	{
		this.setUI(SlotsEngine.betLevelSelection >= Game.GetAverageBet());
	}
	
	// should checkmark or downchevron(art) be shown?
	private void setUI(bool above)
	{
		aboveAverage.enabled = above;
		for (int i=0; i<checkmarks.Length; i++)
		{
			checkmarks[i].enabled = above;
		}
		
		belowAverage.enabled = !above;
		for (int i=0; i < downChevrons.Length; i++ )
		{
			downChevrons[i].enabled = !above;
		}
		
		// animate in with direction argument
		this.tweenBar.Play(false);
		
		//start hide animation after a couple seconds
		CancelInvoke("doTweenOut");
		// CancelInvoke runs just before this, so each bet change restarts the full 3.5 second
		// delay. Without it, a hide scheduled by an earlier change would fire early and close the
		// bar on the new state.
		Invoke("doTweenOut", timeToShowBar);
	}
	
	public void doTweenOut()
	{
		this.tweenBar.Play(true);
	}
}
