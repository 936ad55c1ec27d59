using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// This is meant for a long progression UI with fluid motion
/// Give it a control to be attached to the UISlider
/// </summary>

public class QueensFavorManager : MonoBehaviour {
	#region version
	public const int ECON_VERSION = 1;
	#endregion version
	public const int MAX_FAVOR_LEVEL = 999;
	public const string Title_Line_01 = "Title_Line_01";
	public const string Title_Line_02 = "Title_Line_02";
	public const string Title_Line_03 = "Title_Line_03";
	public const string Timed_Sale_Text = "Timed_Sale_Text";
	private const int featureSpinCount = 50;
	public static readonly Dictionary<string,string> housePrizeKeys = new Dictionary<string,string> {
		//Title Line 1
		{ Title_Line_01, "2x_house"},
		//Title Line 2
		{ Title_Line_02, "h_prize"},
		//Title Line 3
		{ Title_Line_03, "2x_house_prize_winnings_linebreak_upper"},
		//Timed Sale Text
		{ Timed_Sale_Text, "time_sale_9_hp_loc"}
	};
	public static readonly Dictionary<string, string> queensFavorKeys = new Dictionary<string,string>{
		//Title Line 1
		{ Title_Line_01, "2x_queenss"},
		//Title Line 2
		{ Title_Line_02, "favor"},
		//Title Line 3
		{ Title_Line_03, "2x_queens_favor_winnings_linebreak_upper"},
		//Timed Sale Text
		{ Timed_Sale_Text, "time_sale_9_loc"}
	};

	public bool debugMsgs = false;
	public static QueensFavorManager Instance {
		get {
			if (_instance == null)
			{
				_instance = (QueensFavorManager) FindObjectOfType(typeof(QueensFavorManager));
				if (_instance == null) 
				{
					return null;
				}
			}
			return _instance;
		}
	}
	private static QueensFavorManager _instance;

	//Used for calculating what and when to award
	private const float SLIDER_UPDATE_TIME = 1f;
	private int dataLevel = 0;              //used for progression, should sync to player level
	private decimal winningsNeeded = 0;     //how far to get as an offset
	private decimal winningMult = 0;        //the multiplier it calculates based on what level we are on
	private decimal winningOrigin = 0;      //The next thing we shoot for
	private decimal levelCreditReward = 0;
	private int continuousFail = 0;        //number of times they've reset and not won anything from a feature win

	//player related persistent data
	private int playerLevel = 1;            //player level, sync with game logic
	private int startingLevel = 1;          //the level that started this cycle of feature
	private int spinsLeft = 0;              //number of the gameplay left to use
	private decimal winnings = 0;           //amount of the winnings accumulated
	public static decimal rewardsThisSession = 0;   //the total rewards earned so far in the current cycle
	private bool willShowReward = false;
	private bool animatingSlider = false;
	private float animationStartValue;
	private DateTime animationStartTime;
	private List<float> sliderValuesQueue = new List<float>();
	private int sliderLevel = 1; // Required for animating sliders across different levels (See Update())

	public UILabel winningsLabel;
	public UILabel levelLabel;
	public UILabel spinsLeftLabel;
	public GameObject icoUnlock;
	public GameObject sparkle;
	public UISlider QFSlider;
	public QueensFavorHelp Help;
	public QueensFavorUnlockInfo UnlockInfo;

	private QueensFavorReward mReward;
	public QueensFavorReward Reward { 
		get {
			if (mReward == null) {
				mReward = ConnectionlessPopupManager.GetWindow<QueensFavorReward>();
			}
			return mReward;
		}
	}

	private decimal totalWedgeMultiplier = 1;
	public decimal TotalMultiplier {
		get {
			decimal totalMultiplier = 1;
			if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale9_2xQueensFavorWinning)) {
				totalMultiplier *= 2;
			}
			totalMultiplier *= totalWedgeMultiplier;

			return totalMultiplier;
		}
	}

	private static int maximumTimesLeveledPerWin = int.MaxValue;

	public static bool IsFeatureUnlocked {
		get {
			return FeatureLocker.IsFeatureUnlocked(FeatureLockerConfig.FeatureNames.HOUSE_PRIZE);
		}
	}

	public static bool IsHousePrize {
		get {
			return SlotsApp.game != GlobalGameNames.GameNames.GOLD_DIGGIN;
		}
	}

	public static string GetLocalizationKey(string constKey) {
		Dictionary<string, string> dict;

		if (IsHousePrize) {
			dict = housePrizeKeys;
		} else {
			dict = queensFavorKeys;
		}

		if (!dict.ContainsKey(constKey)) {
			Debug.LogError("Could not find Queens Favor / House Prize localization key for constant key: "+
				constKey+ ". Are you using a const key defined in QueensFavorManager's dictionaries?");
			return "missing";
		}
		return dict[constKey];
	}

	#region CODE
	#region public methods

	public static void AddWinnings(decimal amount, bool chargeSpin = true) {
		if (!IsFeatureUnlocked) {
			return;
		}

		if (Instance == null) {
			return;
		}

		Instance.addWinnings(amount, chargeSpin);
	}

	public static void CheckRewardAndShow (){
		if (!IsFeatureUnlocked) {
			return;
		}

		if (Instance == null) {
			return;
		}

		Instance.checkRewardAndShow ();
	}

	public int PlayerLevel {
		get {
			return playerLevel;
		}
	}

	public int StartingLevel {
		get {
			return startingLevel;
		}
	}
	#endregion public methods

	void Start(){
		if (hideOnFirstPlayInLobby () || !IsFeatureUnlocked) {
			//hidden during first play in lobby and completely hidden if statement locked
			NGUITools.SetActive (gameObject, false);
			return;
		}

		initFeatureData ();
		loadPlayerData ();
		CheckForUpdate ();
		setDataLevelToPlayerLevel ();
		
		sliderLevel = playerLevel;
		updateQFUI (true);
		showIntroInGameScene ();

		NotificationCenter.DefaultCenter.AddObserver (this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnFreeSpinsStart");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnDisplayUIElement");
	}

	void OnFreeSpinsStart(Notification notification) {
		if (!IsFeatureUnlocked) {
			return;
		}

		HideHelpPopup ();
		HideUnlockInfo ();
	}

	void OnDisplayUIElement(Notification notification) {
		if (!IsFeatureUnlocked) {
			return;
		}

		if (notification.sender == Reward) {return;} //Don't bother hiding if we've just opened the reward.

		HideHelpPopup();
		HideUnlockInfo();
	}

	private void QFHP_ShowReward(Hashtable data = null)
	{
		if (!IsFeatureUnlocked) {
			return;
		}

		MultiplierWheelManager.UnbindToFeature(GetLocalizedFeatureNameForMW, GetLocalizedFeatureWinForMW, GetInitialAmountForMW, QFHP_ShowReward, SetCurrentReward);
		HideHelpPopup ();
		HideUnlockInfo ();
		AbstractWindowsManager.Instance.AddToQueue(Reward.gameObject);
	}

	private void SetCurrentReward(Hashtable data)
	{
		if (!IsFeatureUnlocked) {
			return;
		}

		decimal newReward = Math.Max((decimal)data["newreward"], rewardsThisSession);
		decimal appliedMult = Math.Max(MultiplierWheelManager.LastMultiplierValue, 1m);

		totalWedgeMultiplier = Math.Max(totalWedgeMultiplier, 1) * appliedMult;

		rewardsThisSession = newReward;
	}

	private void OnSpinEnded(Notification notification)
	{
		if (!IsFeatureUnlocked) {
			return;
		}

		if (willShowReward) {
			willShowReward = false;
			QFHP_ShowReward();
		}
	}

	private void checkRewardAndShow (){

		if(willShowReward){
			willShowReward = false;
			QFHP_ShowReward();
		}
	}

	public string GetLocalizedFeatureNameForMW() {
		return (IsHousePrize ? Localization.instance.Get("house_prize_title", "House Prize", false) :
			Localization.instance.Get("queens_favor_title", "Queen's Favor", false));
	}

	public string GetLocalizedFeatureWinForMW() {
		return (IsHousePrize ? Localization.instance.Get("multiplierHousePrizeWinType", "HOUSE PRIZE!", false) :
			Localization.instance.Get("multiplierQueensFavorWinType", "QUEEN'S FAVOR!", false));
	}

	public decimal GetInitialAmountForMW() {
		return rewardsThisSession;
	}

	public void ShowMultiplierWheel() {
		MultiplierWheelManager.BindToFeature(GetLocalizedFeatureNameForMW, GetLocalizedFeatureWinForMW, GetInitialAmountForMW, QFHP_ShowReward, SetCurrentReward);

		MultiplierWheelManager.ShowMultiplierWheel();
	}

	private void initFeatureData(){
		dataLevel = 0;              //used for progression, should sync to player level
		winningMult = 0; 			//the multiplier it calculates based on what level we are on
		winningOrigin = 0;          //the next thing we shoot for
		levelCreditReward = 0;
	}

	private void loadPlayerData(){
		playerLevel = Math.Max (App.Player.Properties.queensFavorLevel, 1);
		winnings = Decimal.Parse (PlayerPrefs.GetString ("QF_winnings", "0"));
		spinsLeft = Math.Max (PlayerPrefs.GetInt ("QF_spins_left", featureSpinCount), 1);
		startingLevel = PlayerPrefs.GetInt ("QF_starting_level", 1);
		rewardsThisSession = Decimal.Parse (PlayerPrefs.GetString ("QF_session_rewards", "0"));
		continuousFail = PlayerPrefs.GetInt ("QF_coninuous_fail", 0);
	}

	public void ResetFavor(){
		winnings = 0;
		spinsLeft = featureSpinCount;
		startingLevel = 1;
		rewardsThisSession = 0;
		sliderLevel = playerLevel = App.Player.Properties.queensFavorLevel = 1;
		App.Player.SaveState ();
		savePlayerData ();
		setDataLevelToPlayerLevel ();
		totalWedgeMultiplier = 1;
		updateQFUI (true);
	}

	private bool hideOnFirstPlayInLobby(){
		if (Game.currentScene == Game.GameScenes.lobby)
		{
			if (!PlayerPrefs.HasKey("QueensFavorIntroduced"))
			{
				return true;
			}
		}
		return false;
	}

	private void showIntroInGameScene(){
		if (!IsFeatureUnlocked) {
			return;
		}

		// If not in lobby and never played before, bring up the initial info window
		if (Game.currentScene == Game.GameScenes.game && !PlayerPrefs.HasKey("QueensFavorIntroduced"))
		{
			ShowHelpPopup();
			
			//mark notification telling coder not to show this message ever again
			PlayerPrefs.SetInt("QueensFavorIntroduced", 1);
			PlayerPrefs.Save ();
		}
	}

	//for tutorial purposes only
	public void Gain50PercentProgress()
	{
		if (!IsFeatureUnlocked) {
			return;
		}

		//do not charge spin for 50% update
		addWinnings(Math.Truncate(winningsNeeded / 2), false);
	}

	public void GainMultiProgress(decimal multiplier) {
		addWinnings(Math.Truncate(winningsNeeded * multiplier), false);
	}

	//for tutorial purpose only - not affecting economy
	public void Charge75PercentSpins()
	{
		if (!IsFeatureUnlocked) {
			return;
		}

		//charge a lot of spins but not any to 0
		spinsLeft = Math.Max(spinsLeft / 4, 1);

		//don't charge
		addWinnings(0, false);
	}

	private void savePlayerData()
	{	
		PlayerPrefs.SetString ("QF_winnings", winnings.ToString());
		PlayerPrefs.SetInt ("QF_spins_left", spinsLeft);
		PlayerPrefs.SetInt ("QF_starting_level", startingLevel);
		PlayerPrefs.SetString ("QF_session_rewards", rewardsThisSession.ToString());
		PlayerPrefs.SetInt ("QF_coninuous_fail", continuousFail);
		PlayerPrefs.SetInt ("QF_economy_version", ECON_VERSION);
	}

	private void setDataLevelToPlayerLevel(){
		if (dataLevel > playerLevel) {
			initFeatureData();
		}

		decimal baseCredits = Game.base199CreditPackSize;

		while (dataLevel < playerLevel && dataLevel < MAX_FAVOR_LEVEL) {
			incrementDataLevel();
		}

		winningOrigin = winningMult;
		winningOrigin *= baseCredits;

		adjustWinningAndReward ();
	}
	private void incrementDataLevel(){
		dataLevel++;
		if (winningMult == 0){
			//this the base start
			winningMult = 0.5m;
		}
		try
		{
			winningMult += winningMult * GetIncreaseByDataLevel(dataLevel);
		}
		catch (Exception)
		{
			//if it overflows catch and log
			string message = string.Format("QueensFavor Overflow dataLevel:{0} mult:{1} playerLevel:{2}", dataLevel.ToString(), winningMult.ToString(), playerLevel);
			Debug.LogError(message);
			D.LogClientError(message);
		}
	}

	private decimal GetIncreaseByDataLevel(int _dataLevel)
	{
		if (_dataLevel == 1)
		{
			return 0;
		}
		else if (_dataLevel == 2)
		{
			return 1;
		}
		else if ((_dataLevel-3) % 10 == 0)
		{
			return 0.10m;
		}
		else if ((_dataLevel-3) % 10 == 1)
		{
			return 0.05m;
		}
		else if ((_dataLevel-3) % 10 == 2)
		{
			return 0.04m;
		}
		else if ((_dataLevel-3) % 10 == 3)
		{
			return 0.03m;
		}
		else if ((_dataLevel-3) % 10 == 4)
		{
			return 0.02m;
		}
		else if ((_dataLevel-3) % 10 == 5)
		{
			return 0.01m;
		}
		else if ((_dataLevel-3) % 10 == 6)
		{
			return 0.02m;
		}
		else if ((_dataLevel-3) % 10 == 7)
		{
			return 0.03m;
		}
		else if ((_dataLevel-3) % 10 == 8)
		{
			return 0.04m;
		}
		else if ((_dataLevel-3) % 10 == 9)
		{
			return 0.05m;
		}
		else
		{
			return 0;
		}
	}

	private void adjustWinningAndReward(){
		winningsNeeded = winningOrigin * (decimal)Math.Pow (0.95,Math.Max(continuousFail - 3, 0)/2);			//do this only at rebirth/death!
		winningsNeeded = Math.Max (winningsNeeded, 1m);

		//calc the reward as well
		double l_multMin = 0d;
		double l_multMax = 0d;

		l_multMin = .005;
		l_multMax = .01;

		System.Random random = new System.Random ();
		levelCreditReward = (decimal)(random.NextDouble()* (l_multMax - l_multMin) + l_multMin) * winningsNeeded;
		//round to the nearest thing
		levelCreditReward = RoundNDigit(levelCreditReward, 4);

		if (debugMsgs) { Debug.LogError ("dataLevel set to: " + dataLevel + "; winnings needed: "+ winningsNeeded+"; levelCreditReward: "+ levelCreditReward); }
	}

	private decimal RoundNDigit(decimal d, int nDigit) {
		decimal nShifter = 1;

		for(int i=0; i<nDigit; ++i)
			nShifter *= 10;

		if(d < nShifter)
			return Math.Round(d);

		decimal nShifter2 = 1;
		while(d >= nShifter) {
			d /= 10;
			nShifter2 *= 10;
		}
		return Math.Round(d)*nShifter2;
	}

	public void restartSpinCycle(){
		spinsLeft = featureSpinCount;                    //number of the gameplay
		adjustWinningAndReward ();
		winnings = 0;                  //any leftover to carry forward
		rewardsThisSession = 0;        //clear rewards, not record, to restart
		sliderValuesQueue.Add(0f);
		startingLevel = playerLevel;        //start anew
		savePlayerData ();
		totalWedgeMultiplier = 1;
		updateQFUI (true);
	}
	public void ShowHelpPopup()
	{
		if (!IsFeatureUnlocked) {
			return;
		}

		Help.Show ();
	}
	public void HideHelpPopup()
	{
		if (!IsFeatureUnlocked) {
			return;
		}

		Help.Close ();
	}
	public void ShowUnlockInfo()
	{
		if (!IsFeatureUnlocked) {
			return;
		}

		UnlockInfo.Show ();
	}

	public void HideUnlockInfo()
	{
		if (!IsFeatureUnlocked) {
			return;
		}

		UnlockInfo.Close ();
	}

	#region Economy Versioning Functions
	
	private void CheckForUpdate()
	{
		int dataVersion = PlayerPrefs.GetInt ("QF_economy_version", 0);
		// Currently there is no previous version data.
		if (dataVersion == ECON_VERSION)
		{
			// All up to date. Exit quickly
			return;
		}
		
		// This means we are updating from not having a version to having a version. Resetting is good practice to ensure everyone gets a good start.
		winnings = 0;
		spinsLeft = featureSpinCount;
		rewardsThisSession = 0;
		startingLevel = playerLevel;
		continuousFail = 0;
	}
	#endregion

	//This holds all the math and logic for what we reward and how we display the slider

	private void addWinnings(decimal amount, bool chargeSpin = true) {
		if (!IsFeatureUnlocked) {
			return;
		}

		//is this an active spin? if charge, do so
		if(chargeSpin)
			spinsLeft = Math.Max(spinsLeft-1, 0);
		int timesLeveledUp = 0;
		if (amount != 0) {
			//add the money
			winnings += amount;

			while (winnings >= winningsNeeded && timesLeveledUp < maximumTimesLeveledPerWin) {
				sliderValuesQueue.Add(Mathf.Min((float) (winnings / winningsNeeded), 100f));
				winnings = winnings - winningsNeeded;
				//how much do they win for level up?
				decimal multiplyMe = levelCreditReward;
				if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale9_2xQueensFavorWinning) && multiplyMe < 39614081257132168796771975168m) {
					multiplyMe *= 2;
				}
				rewardsThisSession += multiplyMe;
				App.Player.Properties.IncreaseQueensFavorLevel();
				playerLevel ++;
				timesLeveledUp++;

				// Notify nice trackers of the level up
				ChallengeTracker.Instance.HousePrizeLeveledUp(playerLevel);

				//update data to new level
				setDataLevelToPlayerLevel ();
			}
			sliderValuesQueue.Add((float) (winnings / winningsNeeded));
		}

		if (spinsLeft <= 0) {
			//is rewards > startingLevel, show popup
			if(playerLevel > startingLevel && rewardsThisSession > 0){
				//can't show here because they might won't on their last spin
				//must wait for all the reels to stop, do this in the onsceneload
				willShowReward = true;
				
				// Yeah .... so if you call this more than once with rewards, it will automatically show.
				continuousFail = 0;
			}else{
				willShowReward = false;
				continuousFail++; //if this is too high, then the bonuses will rebounce back up to something small
				restartSpinCycle ();
				return;
			}
		}

		//mark to save ... this is a major event
		savePlayerData ();
		updateQFUI (false);
	}

	public void updateQFUI(bool updateWinningTarget = false){
		if (!IsFeatureUnlocked) {
			return;
		}

		if(updateWinningTarget)
		{
			decimal rounded = RoundNDigit(winningsNeeded,4);
			winningsLabel.text = "$"+MetricSystem.Abbreviate(rounded, 3, true, true);

			levelLabel.text = playerLevel.ToString ();
			QFSlider.sliderValue = (float) (winnings / winningsNeeded);
		}

		spinsLeftLabel.text = spinsLeft.ToString ();
		icoUnlock.SetActive (playerLevel > startingLevel);
	}

	private void Update(){
		if (!animatingSlider) {
			if (sliderValuesQueue.Count > 0) {
				animatingSlider = true;
				animationStartTime = DateTimeCheat.UtcNow;
				animationStartValue = QFSlider.sliderValue;
				if(debugMsgs){ Debug.Log("Start Value: "+animationStartValue+", End Value: "+sliderValuesQueue[0]); }
			}
		} else {
			float timeDiff = (float)(DateTimeCheat.UtcNow - animationStartTime).TotalSeconds;
			float timeTotal = SLIDER_UPDATE_TIME / sliderValuesQueue.Count;
			if (timeDiff < timeTotal) {
				QFSlider.sliderValue = (timeDiff / timeTotal) * (sliderValuesQueue [0] - animationStartValue) + animationStartValue;
			} else {
				QFSlider.sliderValue = sliderValuesQueue[0];
				sliderValuesQueue.RemoveAt(0);
				animatingSlider = false;

				// Check to see if the bar is sufficiently full to level up.
				if (QFSlider.sliderValue == 1) {
					// Show the unlocking info if we're leveling to 2 from 1 (Aka ending one level and starting another).
					if(sliderLevel == 1)
						ShowUnlockInfo();

					// If there is a queue length of 1, make the slider appear as empty
					if(sliderValuesQueue.Count == 1)
						QFSlider.sliderValue = 0;

					// At this point, we have leveled up, therefore increment our internal level counter
					sliderLevel++;

					// Now that we leveled up, update the right side winning display and icon display
					// Also notice the new winnings indicator only displays here and not before.
					decimal rounded = RoundNDigit(winningsNeeded,4);
					winningsLabel.text = "$"+MetricSystem.Abbreviate(rounded, 3, true, true);
					levelLabel.text = sliderLevel.ToString();
					NGUITools.SetActive(sparkle, true);
					// Sparkle animates itself, no need to disable it.
				}
			}
		}
	}

	#endregion code
}
