/*
 * Drives the thunder buffalo free-spin panel from spin notifications. It keeps labels for the
 * remaining free spins and the total free-spin payout. After each spin it flies a pooled marker
 * from every free-spin symbol on the reels, through a midpoint, to a display point. Each marker
 * that arrives calls back into this object to play a particle burst and show the "+N spins"
 * effect. Wild multipliers are shown on win-box highlighters as 3 to the power of
 * multiWildSymbolHit, a counter that is reset at every spin start. The engine's machine must be a
 * ThunderBuffaloSlotMachine, because Awake casts it with `as` and then uses it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreeSpinsThunderBuffalo : MonoBehaviour
{
	/// <summary>
	/// Delay before OnSpinEnded refreshes the total-won label, so the amount changes after the
	/// coins have flown in.
	/// </summary>
	const float TIME_FOR_COINS_TO_FLY_IN = 1.75f;
	/// <summary>
	/// Pause before the panel closes after the last free spin, used only when finalCreditPayout is
	/// above zero; with a zero payout the panel closes at once.
	/// </summary>
	const float TIME_TO_WAIT_AT_END = 3.2f;
	/// <summary>
	/// Start scale for a highlighter's tween; the first multiplier hit uses 1.5 and each later hit
	/// adds 0.075, so the third hit gives 1.5 + 2 * 0.075 = 1.65.
	/// </summary>
	const float INITIAL_SCALE_MULTIPLIER = 1.5f;
	const float INCREMENT_SCALE_MULTIPLIER = 0.075f;

	[SerializeField] private UILabel spinsRemainingLabel;
	[SerializeField] private CountUpLabel totalWonLabel;

	[SerializeField] private FlyToTarget flyingMGprefab;
	[SerializeField] private GameObject flyingMGParentGroup;
	[SerializeField] private Transform flyingMGMidPoint;
	[SerializeField] private Transform flyingMGFlyToEnd;
	[SerializeField] private GameObject freeSpinsAddedEffect;
	[SerializeField] private UILabel freeSpinsAddedEffectLabel;
	[SerializeField] private float freeSpinsAddedEffectHideDelay;
	[SerializeField] private ParticleSystem freeSpinParticleBurst;
	public GameObject freeSpinCoinDestination;

	private SlotsEngine slotsEngine;
	private ThunderBuffaloSlotMachine thunderBuffaloMachine;

	private Vector3[] flyingPath;
	/// <summary>
	/// One pooled marker for each reel cell, created in Awake and found by the index j *
	/// numberOfReels + i.
	/// </summary>
	private List<FlyToTarget> flyingMGList = new List<FlyToTarget>();
	/// <summary>
	/// Number of multiplier notifications since the last reset; it is the exponent of the
	/// multiplier that is shown.
	/// </summary>
	private int multiWildSymbolHit;
	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_Postspin");	// attached to postspin since we want to show the UI according to what is on the reels
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateThunderBuffaloSpins");
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowThunderBuffaloMultiplier");
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		// On any other machine type this cast yields null, and the loop below would throw.
		thunderBuffaloMachine = slotsEngine.machine as ThunderBuffaloSlotMachine;

		// Instantiate the objects that will move to the display
		for (int i = 0; i < thunderBuffaloMachine.numberOfReels; i++)
		{
			// Builds reels * rows markers, so a 5 x 3 machine gets 15, enough for every cell to
			// hold a free-spin symbol at once.
			for (int j = 0; j < thunderBuffaloMachine.numberOfRows; j++)
			{
				GameObject newObject = NGUITools.AddChild(flyingMGParentGroup, flyingMGprefab.gameObject);
				FlyToTarget flyelement = newObject.GetComponent<FlyToTarget>();
				flyingMGList.Add(flyelement);
			}
		}
	}

	/// <summary>
	/// Each enable hides every marker, resets the multiplier scales and hides the "+N" effect, so a
	/// new round starts with none of the last round's visuals.
	/// </summary>
	private void OnEnable()
	{
		UpdateTotalWinningLabel();
		UpdateSpinsRemainingLabel();

		for (int i = 0; i < flyingMGList.Count; i++)
		{
			NGUITools.SetActive(flyingMGList[i].gameObject, false);
		}

		ResetThunderBuffaloMultiplier();
		HideUpdateSpinsRemaining();
	}

	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
	}

	private void OnSpinStarted()
	{
		ResetThunderBuffaloMultiplier();
		UpdateSpinsRemainingLabel();
	}

	private void OnSlotsEngine_Postspin()
	{
		PlayGetBonusFromReelAnimation();
	}

	private void OnSpinEnded()
	{
		// True only on the final free spin: this spin is a free spin and the next token is not.
		if (thunderBuffaloMachine.spinType == SlotMachine.SpinType.FREESPIN && thunderBuffaloMachine.NextToken() != SlotMachine.SpinType.FREESPIN)
		{
			// Invoke looks up the method by its name, so renaming EndOfFreeSpins or
			// UpdateTotalWinningLabel breaks these calls without a compile error.
			Invoke("EndOfFreeSpins", thunderBuffaloMachine.finalCreditPayout > 0 ? TIME_TO_WAIT_AT_END : 0.0f);
		}

		Invoke("UpdateTotalWinningLabel", TIME_FOR_COINS_TO_FLY_IN);
	}

	private void PlayGetBonusFromReelAnimation()
	{
		for (var i = 0; i < thunderBuffaloMachine.numberOfReels; i++)
		{
			for (var j = 0; j < thunderBuffaloMachine.numberOfRows; j++)
			{
				if (thunderBuffaloMachine.GetSymbol(i, j) == SlotMachine.SYMBOL_FREESPIN)
				{
					// Maps (reel, row) to its own pool slot. On 5 reels, reel 2 row 1 gives 1 * 5
					// + 2 = 7. Every cell gets a different slot from 0 to reels * rows - 1.
					int nIndex = j * thunderBuffaloMachine.numberOfReels + i;

					// The marker is turned off while it is moved to the symbol and turned on again
					// just before it flies.
					NGUITools.SetActive(flyingMGList[nIndex].gameObject, false);
					// The row is passed to SymbolPositionManager as j + 1.
					flyingMGList[nIndex].transform.position = MonoSingleton<SymbolPositionManager>.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.GAME, i, j + 1);
					// Path of three points: the symbol, the shared midpoint and the end point.
					flyingPath = new Vector3[3];
					flyingPath[0] = flyingMGList[nIndex].transform.position;
					flyingPath[1] = flyingMGMidPoint.position;
					flyingPath[2] = flyingMGFlyToEnd.position;
					NGUITools.SetActive(flyingMGList[nIndex].gameObject, true);

					// Setup callback
					flyingMGList[nIndex].setAlphaToZeroOnComplete = true;
					// On arrival the marker sends reachedMessage to this object, so N free-spin
					// symbols lead to N particle bursts and N "+N" updates.
					flyingMGList[nIndex].destinationReachedTarget = gameObject;
					flyingMGList[nIndex].reachedMessage = "OnSymbolDestinationReached";

					// Play
					flyingMGList[nIndex].Fly(flyingPath);
				}
			}
		}
	}

	private void UpdateTotalWinningLabel()
	{
		totalWonLabel.SetText(thunderBuffaloMachine.totalFreespinPayout);
	}

	private void UpdateSpinsRemainingLabel()
	{
		spinsRemainingLabel.text = thunderBuffaloMachine.GetTokenCount(SlotMachine.SpinType.FREESPIN).ToString();
	}

	private void UpdateThunderBuffaloSpins()
	{
		// Text such as "+5", taken from the machine's freespinsGained.
		freeSpinsAddedEffectLabel.text = string.Format("+{0}", thunderBuffaloMachine.freespinsGained);
		NGUITools.SetActive(freeSpinsAddedEffect, true);
		UpdateSpinsRemainingLabel();
		Invoke("HideUpdateSpinsRemaining", freeSpinsAddedEffectHideDelay);
	}

	private void HideUpdateSpinsRemaining()
	{
		NGUITools.SetActive(freeSpinsAddedEffect, false);
	}

	private void ShowThunderBuffaloMultiplier(Notification notif)
	{
		// By default every reel is scanned; a "reelNumber" entry limits the scan to reels 0
		// through that number, inclusive.
		int iReelLength = thunderBuffaloMachine.numberOfReels - 1;

		if (notif != null && notif.data.Contains("reelNumber"))
		{
			iReelLength = (int)notif.data["reelNumber"];
		}
		// Raised before the scan, so the first call shows 3^1 = "3X", the second "9X" and the
		// third "27X".
		multiWildSymbolHit++;
		for (var i = 0; i <= iReelLength; i++)
		{
			for (var j = 0; j < thunderBuffaloMachine.numberOfRows; j++)
			{
				if (thunderBuffaloMachine.GetSymbol(i, j) == SlotMachine.SYMBOL_WILD)
				{
					MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(i, j).SetValue(string.Format("{0}X", System.Math.Pow(3, multiWildSymbolHit)));
					// Later hits start their scale tween larger; see INITIAL_SCALE_MULTIPLIER.
					float incrementalMultiplier=INITIAL_SCALE_MULTIPLIER+((multiWildSymbolHit-1)*INCREMENT_SCALE_MULTIPLIER);
					MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(i, j).SetTweenScaleFrom(new Vector3(incrementalMultiplier, incrementalMultiplier, 1.0f));
					// Adds a win box with a clear colour at the wild cell, so the highlighter with
					// its multiplier text is shown there.
					MonoSingleton<WinBoxes>.Instance.AddWinBox(i, j, 0, Color.clear, true);
				}
			}
		}
	}

	/// <summary>
	/// Sets the counter back to zero and puts every highlighter's start scale back to the initial
	/// 1.5.
	/// </summary>
	private void ResetThunderBuffaloMultiplier()
	{
		multiWildSymbolHit = 0;

		for (var i = 0; i < thunderBuffaloMachine.numberOfReels; i++)
		{
			for (var j = 0; j < thunderBuffaloMachine.numberOfRows; j++)
			{
				MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(i, j).SetTweenScaleFrom(new Vector3(INITIAL_SCALE_MULTIPLIER, INITIAL_SCALE_MULTIPLIER, 1.0f));
			}
		}
	}

	/// <summary>
	/// Runs by Invoke after the last free spin: it resets the multipliers, passes the results to
	/// FreeSpinUI and hides the panel.
	/// </summary>
	private void EndOfFreeSpins()
	{
		ResetThunderBuffaloMultiplier();
		MonoSingleton<FreeSpinUI>.Instance.SpinResults();
		NGUITools.SetActive(gameObject, false);
	}

	/// <summary>
	/// Called once for each marker that arrives.
	/// </summary>
	private void OnSymbolDestinationReached()
	{
		freeSpinParticleBurst.Play();
		UpdateThunderBuffaloSpins();
	}
}
