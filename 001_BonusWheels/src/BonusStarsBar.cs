/*
 * Shows a row of stars for accumulated free-spin symbols on a ReelsOneSlotMachine, and deactivates
 * itself on any other machine type. visibleStars counts stars already shown. Targets only ever add
 * stars, and a target of zero resets. GetNextBonusStar gives the transform of the next star slot.
 * DestinationReached reveals one more star and updates FreeSpinUI.
 */
using UnityEngine;
using System.Collections;

public class BonusStarsBar : MonoBehaviour
{
	private int visibleStars;
	private int lastVisibleStars;
	public GameObject[] stars;

	private ReelsOneSlotMachine reelsOneSlotMachine;
	
	public void Start()
	{
		ResetVisibleStars();

		reelsOneSlotMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as ReelsOneSlotMachine;
		if (reelsOneSlotMachine == null)
		{
			NGUITools.SetActive(this.gameObject, false);
		}
	}
	
	public void DestinationReached()
	{
		if (this.gameObject.activeInHierarchy)
		{
			StartCoroutine(this.SetVisibleStarsDelayed(visibleStars+1, 0));
		}
		
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.freespinsGained > 0)
		{
			MonoSingleton<FreeSpinUI>.Instance.freeSpinReachedBonusStar(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.freespinsGained);
		}
		
		MonoSingleton<FreeSpinUI>.Instance.RefreshStarsInBar();
	}

	public void SetVisibleStars(int setTo, float delay)
	{
		if (!this.gameObject.activeSelf)
		{
			return;
		}
		StartCoroutine(this.SetVisibleStarsDelayed(setTo, delay));
	}
	
	private IEnumerator SetVisibleStarsDelayed(int setTo, float delay)
	{
		yield return new WaitForSeconds(delay);
		// Only growth is applied. With visibleStars 2 and setTo 4, stars[2] and stars[3] are
		// switched on. A lower setTo changes nothing, and one above stars.Length only logs a
		// warning.
		if (setTo > 0 && visibleStars < setTo)
		{
			if (setTo <= stars.Length)
			{
				for (int i = visibleStars; i < setTo; i++)
				{
					NGUITools.SetActive(stars[i], true);
				}
				visibleStars = setTo;
			}
			else
			{
				Debug.LogWarning("Tried to set star to "+setTo+" (too high? max = "+stars.Length+")");
			}
		}
		else if (setTo == 0)
		{
			ResetVisibleStars();
		}
	}
	
	public void ResetVisibleStars()
	{
		if (reelsOneSlotMachine != null)
		{
			// The count becomes the machine's accumulated symbols while every star is hidden, so
			// later calls only reveal stars above that count.
			visibleStars = reelsOneSlotMachine.accumulatedFreespinSymbols;
		}
		else
		{
			visibleStars = 0;
		}
		for (int i = 0; i < stars.Length; i++)
		{
			NGUITools.SetActive(stars[i], false);
		}
	}

	public Transform GetNextBonusStar()
	{
		if (visibleStars < stars.Length)
		{
			return stars[visibleStars].transform;
		}
		else
		{
			// Once every slot is used, the last star's transform is returned again.
			return stars[stars.Length-1].transform;
		}
	}
}
