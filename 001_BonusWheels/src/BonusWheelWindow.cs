/*
 * Drives the bonus wheel popup: it builds wedge objects on a radial grid, paints them from
 * BonusWheelManager's grades, and animates a three-stage spin to the wedge Economy picks. Wins add
 * to a static total that is also cached in PlayerPrefs under BonusWheelPrizeCache, so an
 * uncollected prize survives closing the window; HandleBonusCollected clears both. The manager's
 * UI events are subscribed in OnEnable and removed in OnDisable. A jackpot result runs a separate
 * panel that moves in, counts coins up to the jackpot value, punches the label and closes. The
 * manager reads isSpinning before rebuilding or repainting the wheel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BonusWheelWindow : ConnectionlessPopupSingleton<BonusWheelWindow>
{
	public UIRadialGrid grid;
	public GameObject wedge;
	public int count = 20;
	public int rotations = 2;
	public float startForce = -36f;
	public float stage1Duration = 3f;
	public GoEaseType spinStage1Type = GoEaseType.Linear;
	public GoEaseType spinStage2Type = GoEaseType.CubicInOut;
	public float stage2Duration = 10f;
	public GoEaseType spinStage3Type = GoEaseType.Punch;
	public float stopForce = 36f;
	public float stage3Duration = 3f;
	public GameObject spinButton;
	public UILabel numSpinsLabel;
	public UILabel timeLabel;
	public CountUpFormatLabel totalCounter;
	public GameObject continueButton;
	public LightEffects lightEffects;
	public GameObject wheelGroup;
	public GameObject storeGroup;
	public UILabel[] storeLabels;
	public GameObject winGroup;
	public GameObject addJackpotGroup;
	public GameObject wedgeHighlight;
	public UISprite spinButtonSprite;
	/// <summary>
	/// One WheelWedgeData per wheel position, indexed the same way as Economy.bonusWheel and
	/// Economy.bonusWheelResultIndex.
	/// </summary>
	public List<WheelWedgeData> BWW = new List<WheelWedgeData>();
	public ParticleSystem coinLauncher;
	public AudioClip coinLauncherSound;
	public GameObject buyButton;
	public GameObject jackpotGroup;
	public GameObject jackpotButton;
	public GameObject doubleJackpotGroup;
	GoTweenChain tweenChain;
	bool isSpinning;
	public BonusWheelTallyCloseAnimation tallyCloseAnimation;
	public AudioClip wheelSpinSound;
	public AudioClip wheelStopSound;
	public AudioClip wheelWinSound;
	private AudioSource wheelSpinLooping;
	public UILabel jackpotLabel;
	public int dailyJackpotTotal;
	bool jackpotClaimed = false;
	public LightEffects jplightEffects;

	public UILabel coinLabel;
	private decimal currentValue = 0;
	/// <summary>
	/// Setting this also refreshes coinLabel; CountUp writes the backing field and updates the
	/// label itself.
	/// </summary>
	public decimal CurrentValue
	{
		get { return currentValue; }
		set
		{
			currentValue = value; 
			UpdateCoinLabel(currentValue);
		}
	}
	private AudioSource countUpSound;
	public TweenPosition jackpotTweenPos;

	[SerializeField]
	private UITweener[] windowCloseTweens;

	[SerializeField]
	private UITweener WheelGroupTween;
	[SerializeField]
	private UITweener StoreGroupTween;
	[SerializeField]
	private UITweener JackpotGroupTween;

	/// <summary>
	/// Static running total of wheel wins, shared across window instances and reset only by
	/// HandleBonusCollected.
	/// </summary>
	static decimal total;

	public bool IsSpinning {
		get {
			return isSpinning;
		}
	}

	private decimal GetCachedPrize ()
	{
		// Returns 0 when nothing is cached; DetermineWin and HandleBonusCollected write the cached
		// text.
		if (PlayerPrefs.HasKey ("BonusWheelPrizeCache")) {
			return decimal.Parse (PlayerPrefs.GetString ("BonusWheelPrizeCache"));
		}
		return 0;
	}

	void OnEnable ()
	{
		// Without a manager the window turns itself off before registering any listeners.
		if (BonusWheelManager.Instance == null) {
			Debug.LogError ("SOMETHING BAD HAS HAPPENED AND BONUS WHEEL IS TRYING TO SHOW WITH NO MANAGER.");
			NGUITools.SetActive (this.gameObject, false);
			return;
		}

		Register ();

		//Handle opening store first (this way we don't open up wheel first then to the store so it is trans>wheel
		if (BonusWheelManager.Instance.openStoreFirst) {
			// openStoreFirst is one-shot: it is cleared here so the next opening shows the wheel.
			BonusWheelManager.Instance.openStoreFirst = false;
			total = GetCachedPrize ();
			totalCounter.targetValue = total;
			SetActiveStoreGroup (true);
			SetActiveWheelGroup (false);
		} else {
			if (BonusWheelManager.NumberOfSpinsStatic <= 0) {
				// With no spins left and a prize or bonus to collect, the collect popup is shown
				// instead and this window turns off.
				if (GetCachedPrize () > 0 || BonusCollect.CanCollect ()) {
					//Show the bonus collect window.
					total = GetCachedPrize ();
					InitBonusCollectWindow ();
					NGUITools.SetActive (this.gameObject, false);
					return;
				}
			}
			total = GetCachedPrize ();
			totalCounter.targetValue = total;
			ShowMainWheelScreen (null);
		}

		
		// Continue appears when no spins remain or the free spin is used up, so it stays hidden
		// while a free spin waits.
		if (BonusWheelManager.NumberOfSpinsStatic <= 0) {
			NGUITools.SetActive (this.continueButton, true);
		} else {
			NGUITools.SetActive (this.continueButton, !BonusWheelManager.Instance.FreeSpinAvailable);
		}

		UpdateUI (null);
		lightEffects.ChangeState (BaseLightEffects.STATE.IDLE);

		SetActiveWinGroup (false);
		SetActiveBuyButton (true);
		SetActiveAddJackpotGroup (false);
		SetActiveAddJackpotButton (true);
		SetUpStoreLabels ();
	}

	void Start ()
	{
		// SetJackpot reads grade 0, the largest value once InitializeWheelGrades has sorted, so
		// the grades must be built before Start.
		SetJackpot ();
		PrepareWheel ();
	}

	void Update ()
	{
		UpdateSpinTimeLabel ();

		//a little revert fix
		if (winGroup.activeSelf) {
			// Copies the grid's rotation each frame so the win group turns with the wheel while it
			// is shown.
			winGroup.transform.localRotation = grid.transform.localRotation;
		}
	}

	void LateUpdate ()
	{

	}

	void OnDisable ()
	{
		BonusWheelManager.OpenedWheelVoluntarily = false; //Reset for next time it is enabled
		Unregister ();
		lightEffects.ForceStopAllAnimations ();
	}

	private void PopulateList ()
	{
		// Instantiates count wedges under the grid only when BWW's size differs from count.
		// Reposition then lays out the children before PrepareWheel reads each wedge's rotation.
		if (BWW.Count != count) {
			for (int i = 0; i < count; i++) {

				WheelWedgeData r = NGUITools.AddChild (grid.gameObject, wedge).GetComponent<WheelWedgeData> ();
				BWW.Add (r);
			}
		}

		grid.Reposition ();
	}

	public void PrepareWheel ()
	{
		PopulateList ();

		int jackpotOrientedWedgeIndex = 0;

		for (int i = 0; i < count; i++) {
			// Maps the value at position i to its grade; the last position whose grade is named
			// Jackpot is the one remembered.
			int wedgeIndex = BonusWheelManager.Instance.GetGradeIndexFromValue (Economy.bonusWheel [i]);

			if (BonusWheelManager.Instance.wedgeGrades [wedgeIndex].uniqueName == "Jackpot") {
				jackpotOrientedWedgeIndex = i;
			}

			// Display angle is 90 minus the wedge's z rotation, wrapped: z 120 gives -30, which
			// becomes 330. z 90.5 gives -0.5, which stays because it is above -1.
			float updatedGridAngle = 90f - BWW [i].transform.localRotation.eulerAngles.z;

			if (updatedGridAngle <= -1f) {
				updatedGridAngle += 360f;
			}

			BWW [i].SetWedge (BonusWheelManager.Instance.wedgeGrades [wedgeIndex].value, BonusWheelManager.Instance.wedgeGrades [wedgeIndex].uniqueName
				, BonusWheelManager.Instance.wedgeGrades [wedgeIndex].textColor
				, BonusWheelManager.Instance.wedgeGrades [wedgeIndex].effectColor
				, BonusWheelManager.Instance.wedgeGrades [wedgeIndex].wedgeColor
				, BonusWheelManager.Instance.wedgeGrades [wedgeIndex].frameColor
				, updatedGridAngle
				, BWW [i].transform.localRotation.eulerAngles.z
				, "{0:#,##0}"
			);
		}
		int minVal = jackpotOrientedWedgeIndex - 3;
		int maxVal = jackpotOrientedWedgeIndex + 3;

		// Next's upper bound is exclusive, so +1 makes the range the jackpot position ±3
		// inclusive. The double modulo wraps negatives: with 20 wedges, jackpot at 1 and a pick of
		// -2 gives ((-2 % 20) + 20) % 20 = 18. The idle wheel thus rests within three wedges of
		// the jackpot.
		int resultIndex = new System.Random ().Next (minVal, maxVal + 1);
		int trueIndex = new int ();
		trueIndex = ((resultIndex % BWW.Count) + BWW.Count) % BWW.Count;
		grid.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, BWW [trueIndex].angle));
	}

	void Register ()
	{
		// Listens on the manager's GameObject, where the manager dispatches its UI events.
		UIEventListener.Get (spinButton).onClick += SpinButtonClick;
		EventExtension.AddEventListener (this.gameObject, "BonusWheelUpdateUI", BonusWheelManager.Instance.gameObject, new Action<IEventObject> (UpdateUI), 1);
		EventExtension.AddEventListener (this.gameObject, "ReturnToMainWheelScreen", BonusWheelManager.Instance.gameObject, new Action<IEventObject> (ShowMainWheelScreen), 1);
	}

	void Unregister ()
	{
		UIEventListener.Get (spinButton).onClick -= SpinButtonClick;
		//Null checking because events occur before bonus wheel is destroyed and subscribed objects will fire off when set to inactive.
		if (BonusWheelManager.Instance != null) {
			EventExtension.RemoveEventListener (this.gameObject, "BonusWheelUpdateUI", BonusWheelManager.Instance.gameObject, new Action<Com.EpixCode.Util.Events.EpixEvents.EventObject> (UpdateUI));
			EventExtension.RemoveEventListener (this.gameObject, "ReturnToMainWheelScreen", BonusWheelManager.Instance.gameObject, new Action<Com.EpixCode.Util.Events.EpixEvents.EventObject> (ShowMainWheelScreen));
		}
	}

	void SpinButtonClick (GameObject sender)
	{
		Spin ();
	}

	void UpdateUI (IEventObject ieObject)
	{
		SetActiveAddJackpotButton (!BonusWheelManager.Instance.HasPurchasedJackpotWedge);
		UpdateSpinCountLabel (BonusWheelManager.Instance.NumberOfSpins);
	}

	void ShowMainWheelScreen (IEventObject ieObject)
	{
		SetActiveAddJackpotGroup (false);
		SetActiveStoreGroup (false);
		SetActiveWheelGroup (true);
		WheelGroupTween.Play (false);
		StoreGroupTween.Reset ();
		JackpotGroupTween.Reset ();
	}

	void UpdateSpinTimeLabel ()
	{
		timeLabel.text = Localization.Localize ("next_free_spin", string.Empty, false) + BonusWheelManager.Instance.TimerMessage;
	}

	void UpdateSpinCountLabel (int num)
	{
		numSpinsLabel.text = num.ToString ();
	}

	void ChangeSpinButtonColor ()
	{
		// Idle color only when spins remain and no spin is running; otherwise the active color.
		if (BonusWheelManager.Instance.NumberOfSpins > 0) {
			if (isSpinning) {
				spinButtonSprite.color = activeSpinColor;
			} else {
				spinButtonSprite.color = idleSpinColor;
			}
		} else {
			spinButtonSprite.color = activeSpinColor;
		}
	}

	void SetJackpot ()
	{
		// The jackpot is the largest distinct wheel value, and DetermineWin compares results
		// against it.
		dailyJackpotTotal = (int)BonusWheelManager.Instance.wedgeGrades [0].value;
		jackpotLabel.text = dailyJackpotTotal.ToString ("#,##0");
	}

	void Spin ()
	{
		// Clicks during a spin are ignored; with no spins left the click is forwarded to the buy
		// button instead.
		if (isSpinning) {
			return;
		}

		if (BonusWheelManager.Instance.NumberOfSpins <= 0) {
			buyButton.SendMessage ("OnClick");
			return;
		}

		SetActiveWinGroup (false);
		NGUITools.SetActive (this.continueButton, false);
		SetActiveBuyButton (false);
		SetActiveAddJackpotButton (false);

		// Set before the result is drawn, so InitializeWheelGrades and OnDataReady leave the
		// layout alone until OnSpinComplete.
		isSpinning = true;

		Economy.spinBonusWheel ();
		// Economy.spinBonusWheel fills the result index and value used here and in DetermineWin.
		// The highlight turns to that wedge before the spin starts.
		float toValue = BWW [Economy.bonusWheelResultIndex].angle;
		wedgeHighlight.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, BWW [Economy.bonusWheelResultIndex].highlightAngle));
		lightEffects.ForceStopAllAnimations ();
		// The spin is deducted before any animation, and the free spin is used first.
		BonusWheelManager.Instance.RemoveSpins (1);

		ToggleSpinCollider (false);

		// Stage 1 turns the grid by startForce relative to where it rests. Stage 2 goes to the
		// absolute angle 360 × rotations + target: 2 rotations and a 45° wedge give 765°. Stage 3
		// punches by stopForce relative. The win is settled when stage 2 ends, before the final
		// punch.
		float angle = 360 * rotations;

		tweenChain = new GoTweenChain ();

		GoTweenConfig stage1 = new GoTweenConfig ().localEulerAngles (new Vector3 (0f, 0f, startForce), true)
			.setEaseType (spinStage1Type)
			.onComplete ((chargeComplete) => {
				lightEffects.ChangeState (BaseLightEffects.STATE.ACTION);
			});

		GoTweenConfig spinStage2 = new GoTweenConfig ().localEulerAngles (new Vector3 (0f, 0f, angle + toValue), false)
			.setEaseType (spinStage2Type)
			.onComplete ((spinStage2Complete) => {
				DetermineWin ();
			});

		GoTweenConfig spinStage3 = new GoTweenConfig ().localEulerAngles (new Vector3 (0f, 0f, stopForce), true)
			.setEaseType (spinStage3Type)
			.onComplete ((punchComplete) => {
				OnSpinComplete (toValue);
			});

		var tween1 = new GoTween (grid.gameObject.transform, stage1Duration, stage1);
		var tween2 = new GoTween (grid.gameObject.transform, stage2Duration, spinStage2);
		var tween3 = new GoTween (grid.gameObject.transform, stage3Duration, spinStage3);

		tweenChain.append (tween1).append (tween2).append (tween3).autoRemoveOnComplete = true;

		tweenChain.play ();

		wheelSpinLooping = SoundManager.PlaySFX (wheelSpinSound, true);
	}

	void OnSpinComplete (float angle)
	{
		// Sets the rotation to the won wedge's exact angle once the punch stage is done.
		grid.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, angle));
		ToggleSpinCollider (true);
		lightEffects.ChangeState (BaseLightEffects.STATE.IDLE);
		isSpinning = false;
		SetActiveWinGroup (false);
		SetActiveBuyButton (true);
		SetActiveAddJackpotButton (true);
	}

	void StopWheelSound ()
	{
		// The looping spin sound is stopped only if one was started; the stop and win sounds play
		// either way.
		if (wheelSpinLooping) {
			SoundManager.StopSFXObject (wheelSpinLooping);
		}
		SoundManager.PlaySFX (wheelStopSound);
		SoundManager.PlaySFX (wheelWinSound, false, 0.3f);
	}

	void DetermineWin ()
	{
		//Check for the winner, I mean jackpot but not really jackpot because no progressive here
		if (Economy.bonusWheelResult == dailyJackpotTotal) {
			Debug.LogError ("(Not an error) BonusWheel jackpot won!");
			SetActiveJackpotWin (true);
		}

		coinLauncher.Play ();
		SoundManager.PlaySFX (coinLauncherSound);
		SetActiveWinGroup (true);

		StopWheelSound ();

		// Each win adds to the static total, and the running total is cached as text at once so an
		// uncollected prize is kept if the window closes.
		total += Economy.bonusWheelResult;
		totalCounter.SetText (total);
		NGUITools.SetActive (this.continueButton, true);
		ChallengeManager.Contribute (ClubChallengeType.BONUS_WHEEL_WINNINGS, Economy.bonusWheelResult, false);
		PlayerPrefs.SetString ("BonusWheelPrizeCache", total.ToString ());
	}

	void ToggleSpinCollider (bool isActive)
	{
		spinButton.GetComponent<Collider> ().enabled = isActive;
	}

	void SetActiveWinGroup (bool isActive)
	{
		NGUITools.SetActive (winGroup, isActive);
	}

	void SetActiveBuyButton (bool isActive)
	{
		NGUITools.SetActive (buyButton, isActive);
	}

	void SetActiveWheelGroup (bool isActive)
	{
		NGUITools.SetActive (wheelGroup, isActive);
	}

	void SetActiveStoreGroup (bool isActive)
	{
		NGUITools.SetActive (storeGroup, isActive);
	}

	void SetActiveAddJackpotGroup (bool isActive)
	{
		NGUITools.SetActive (addJackpotGroup, isActive);
	}

	void SetActiveJackpotWin (bool isActive)
	{
		if (isActive) {
			ShowJackpot ();
		} else {
			CloseJackpot ();
		}
	}

	void SetActiveAddJackpotButton (bool isActve)
	{
		//Never show Add Jackpot when User is spinning
		if (isSpinning) {
			NGUITools.SetActive (jackpotButton, false);

			if (doubleJackpotGroup) {
				NGUITools.SetActive (doubleJackpotGroup, true);
			}
			return;
		}

		//Never show Add Jackpot button when user has purchased Jackpot
		if (BonusWheelManager.Instance.HasPurchasedJackpotWedge) {
			NGUITools.SetActive (jackpotButton, false);
			if (doubleJackpotGroup) {
				NGUITools.SetActive (doubleJackpotGroup, true);
			}
			return;
		}

		// Otherwise the button follows isActve and the double-jackpot group, if assigned, shows
		// its opposite.
		NGUITools.SetActive (jackpotButton, isActve);

		//active whenever we are not spinning AND have not purchased jackpot
		if (doubleJackpotGroup) {
			NGUITools.SetActive (doubleJackpotGroup, !isActve);
		}
	}

	void SetUpStoreLabels ()
	{
		// Labels are filled in purchase order, skipping purchases without credits, so label k
		// shows the k-th purchase that has a credits entry.
		var purchases = SpinWheelPurchaseHandler.SpecialPurchases ();
		int index = 0;
		foreach (var purchase in purchases) {
			if (!purchase.ContainsKey ("credits")) {
				continue;
			}
			storeLabels [index].text = decimal.Parse (purchase ["credits"], System.Globalization.NumberStyles.Any).ToString (Game.numberFormatInt);
			index++;
		}	
	}

	void AddSpinCheat ()
	{
		// Adds a spin only when running in the editor.
		if (UnityEngine.Application.isEditor) {
			BonusWheelManager.Instance.AddSpins (1);
		}
	}

	public float countDuration = 5f;
	public float finalResultsDuration = 1.5f;
	public Color idleSpinColor = Color.green;
	public Color activeSpinColor = Color.white;

	public void Play (decimal targetValue)
	{
		StartCoroutine (DoEffect (targetValue));
	}

	private void UpdateCoinLabel (decimal currentValue)
	{	
		coinLabel.text = currentValue.ToString (Game.numberFormatInt);
	}

	/// <summary>
	/// Waits until the jackpot panel's move-in tween has finished, plus 0.1 s, before counting.
	/// </summary>
	public IEnumerator DoEffect (decimal targetValue)
	{	
		yield return new WaitForSeconds (jackpotTweenPos.duration + jackpotTweenPos.delay + .1f); // Add a little padding
		StartCountUp (targetValue);
	}

	private void StartCountUp (decimal targetValue)
	{
		currentValue = 0;
		StartCoroutine (CountUp (targetValue));
	}

	private IEnumerator CountUp (decimal targetValue)
	{
		// The rate is per second: the gap divided by countDuration, scaled by each frame's
		// deltaTime. For 50000 over 5 s that is 10000 per second, about 167 per frame at 60 fps.
		decimal incrementPerFrame = (targetValue - currentValue) / (decimal)countDuration;

		while (currentValue < targetValue) {
			currentValue += incrementPerFrame * (decimal)Time.deltaTime;
			UpdateCoinLabel (currentValue);
			yield return null;
		}

		GoTweenConfig punchConfiguration = new GoTweenConfig ().localPosition (new Vector3 (0f, 10f, 0f), false).setEaseType (GoEaseType.Punch)
			.onComplete ((completed) => {
				OnPunchComplete ();
			});

		Go.to (coinLabel.transform, 0.5f, punchConfiguration);
		// The last step can overshoot, so the value is set to the exact target.
		currentValue = targetValue;
		UpdateCoinLabel (currentValue);
	}

	void OnPunchComplete ()
	{
		// Plays the panel's tween in reverse, then closes the jackpot once that tween's duration
		// and delay have passed.
		jackpotTweenPos.Play (false);
		Invoke ("CloseJackpot", jackpotTweenPos.duration + jackpotTweenPos.delay);
	}

	void ShowJackpot ()
	{
		// Reset before Play so the move-in restarts from its beginning; the label stays blank
		// until the count-up begins.
		jackpotTweenPos.Reset ();
		jackpotTweenPos.Play (true);
		NGUITools.SetActive (jackpotGroup, true);
		coinLabel.text = string.Empty;
		jplightEffects.Idle1 ();
		Play (dailyJackpotTotal);
	}

	void CloseJackpot ()
	{
		jplightEffects.ForceStopAllAnimations ();
		NGUITools.SetActive (jackpotGroup, false);
		NotificationCenter.DefaultCenter.PostNotification (this, "UpdatePlayerStats");
	}

	public void ShowBonusCompleteWindow ()
	{
		lightEffects.ForceStopAllAnimations ();
		InitBonusCollectWindow ();

		float totalTimeToWaitBeforeClosingWindow = 0;
		// The wait is the longest delay plus duration among the close tweens; tweens of 0.2 + 0.5
		// and 0 + 0.4 give 0.7 s.
		for (int i = 0; i < windowCloseTweens.Length; i++) {
			if(windowCloseTweens[i].delay + windowCloseTweens[i].duration > totalTimeToWaitBeforeClosingWindow) {
				totalTimeToWaitBeforeClosingWindow = windowCloseTweens[i].delay + windowCloseTweens[i].duration;
			}
			windowCloseTweens [i].Play (false);
		}

		this.DelayCloseBonusWheelComplete (totalTimeToWaitBeforeClosingWindow);

		// DelayCloseBonusWheelComplete has cancelled any scheduled CloseJackpot, so a still-open
		// jackpot panel is closed here directly.
		if (jackpotGroup.activeSelf) {
			SetActiveJackpotWin (false);
		}
	}

	public static decimal GetTotalWheelWinnings ()
	{
		return total;
	}

	void InitBonusCollectWindow ()
	{
		ConnectionlessPopupManager.EnableWindow<LoginBonusPopup> (100, true);
	}

	public static void HandleBonusCollected ()
	{
		// Clears both the in-memory total and the cache so the next opening starts from zero.
		total = 0;
		PlayerPrefs.SetString ("BonusWheelPrizeCache", "0");
	}

	public void DelayCloseBonusWheelComplete (float delay)
	{
		// CancelInvoke drops every pending Invoke on this component, including a scheduled
		// CloseJackpot, before scheduling the deactivation.
		CancelInvoke ();
		Invoke ("DeactivateBonusWheelCompleteWindow", delay);
	}

	void DeactivateBonusWheelCompleteWindow ()
	{
		NGUITools.SetActive (this.gameObject, false);
	}
}
