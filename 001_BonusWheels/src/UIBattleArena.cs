/*
 * Runs the chest-picking bonus round. Each time the object is enabled, it reads the active slot
 * machine from SlotsEngine, builds or reuses one row of chests per stage, and opens on the prize
 * stage. A click reveals a chest through RevealPrizeChest, RevealSpinChests or RevealOddsChest.
 * Each of these fills every chest's label from the machine's won value and its alternatives, then
 * shows the result in a tally group. Pyramid goes prize, spins, then multiplier; Knights goes
 * prize, then multiplier; Atlantis and Chicken stop after the prize. Once the prize and multiplier
 * flags are both set, the window reports to FreeSpinUI and hides itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBattleArena : MonoBehaviour  
{
	/// <summary>
	/// Chosen once per enable from the machine type. It decides which machine field each getter
	/// reads and which stage follows the prize pick.
	/// </summary>
	private UIBattleArena.E_MODE arenaMode;

	public GameObject prizeGroup;

	public GameObject oddsGroup;

	public GameObject spinGroup;

	public GameObject arenaChestPrefab;

	public GameObject arenaMultiplierPrefab;

	public GameObject arenaSpinsPrefab;

	public UICenterableGrid oddsGrid;

	public UICenterableGrid prizeGrid;

	public UICenterableGrid spinGrid;

	public UILabel multiplierWonLabel;

	public GameObject multiplierTallyGroup;

	public UILabel bonusWonLabel;

	public GameObject bonusTallyGroup;

	public UILabel spinsWonLabel;

	public GameObject spinsTallyGroup;

	public UIGridPlus tallyGroup_Grid;

	public float xStartValue;

	public List<UIArenaChest> prizeChests = new List<UIArenaChest>();

	public List<UIArenaChest> oddsChests = new List<UIArenaChest>();

	public List<UIArenaChest> spinChests = new List<UIArenaChest>();

	public Color disableColor = Color.gray;

	/// <summary>
	/// Index of the revealed chest in each list, -1 until a chest is picked; the Set*Values methods
	/// give that slot the won value.
	/// </summary>
	private int prizeSelected = -1;

	private int multiSelected = -1;

	private int spinSelected = -1;

	/// <summary>
	/// Both flags must be true before OnComplete schedules CloseWindow. Atlantis and Chicken set
	/// oddSelectionMade together with the prize pick.
	/// </summary>
	private bool oddSelectionMade;

	private bool prizeSelectionMade;

	public AudioClip startSound;

	public EasyFontTextMesh titleText;

	public EasyFontTextMesh glowTitleText;

	private SlotsEngine slotsEngine;

	/// <summary>
	/// After OnEnable, only the field whose type matches slotsEngine.machine is non-null; the
	/// failed as-casts leave the others null.
	/// </summary>
	private KnightSlotMachine knightMachine;

	private PyramidSlotMachine pyramidMachine;

	private AtlantisSlotMachine atlantisMachine;

	private ChickenSlotMachine chickenMachine;

	private static UIBattleArena instance = null;

	/// <summary>
	/// Finds the scene's UIBattleArena on first access and caches it.
	/// </summary>
	public static UIBattleArena Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (UIBattleArena)FindObjectOfType(typeof(UIBattleArena));
			}
			return instance;
		}
	}

	private void OnEnable()
	{
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		knightMachine = slotsEngine.machine as KnightSlotMachine;
		pyramidMachine = slotsEngine.machine as PyramidSlotMachine;
		atlantisMachine = slotsEngine.machine as AtlantisSlotMachine;
		chickenMachine = slotsEngine.machine as ChickenSlotMachine;
		// Drops delayed calls still pending from an earlier session, such as a stage switch or
		// CloseWindow, before the sound and the fresh setup are scheduled.
		CancelInvoke();
		Invoke("PlayStartSound", 0.2f);
		Initialize();
	}

	private void Initialize()
	{
		arenaMode = SetMode(slotsEngine.machine.type);
		prizeSelected = -1;
		multiSelected = -1;
		spinSelected = -1;
		multiplierWonLabel.text = string.Empty;
		prizeSelectionMade = false;
		oddSelectionMade = false;
		// Builds one chest per alternative plus one for the won value, so four other prizes give
		// five chests.
		CreatePrizeButtons(GetOtherBonusPrizes().Length + 1, prizeGrid.gameObject, prizeChests, arenaChestPrefab);
		PrepareChests(prizeChests, UIArenaChest.ArenaChestType.PRIZE);
		prizeGrid.maxPerLine = MaxPerLineForPrize;
		prizeGrid.Reposition();
		CreatePrizeButtons(GetOtherSpinCounts().Length + 1, spinGrid.gameObject, spinChests, arenaSpinsPrefab);
		PrepareChests(spinChests, UIArenaChest.ArenaChestType.SPIN);
		spinGrid.maxPerLine = MaxPerLineForSpin;
		spinGrid.Reposition();
		CreatePrizeButtons(GetOtherBonusMultis().Length + 1, oddsGrid.gameObject, oddsChests, arenaMultiplierPrefab);
		PrepareChests(oddsChests, UIArenaChest.ArenaChestType.ODDS);
		oddsGrid.maxPerLine = MaxPerLineForMultiplier;
		oddsGrid.Reposition();
		NGUITools.SetActive(prizeGroup, true);
		NGUITools.SetActive(oddsGroup, false);
		NGUITools.SetActive(spinGroup, false);
		string text = Localization.Localize("pickYourBonusPrize", "PICK YOUR BONUS PRIZE");
		titleText.Text = text;
		glowTitleText.Text = text;
		bonusTallyGroup.SetActive(false);
		multiplierTallyGroup.SetActive(false);
		spinsTallyGroup.SetActive(false);
		// Puts the three hidden tally groups back at xStartValue so every round's reveals start
		// from the same layout.
		bonusTallyGroup.transform.localPosition = new Vector3(xStartValue, bonusTallyGroup.transform.localPosition.y, bonusTallyGroup.transform.localPosition.z);
		multiplierTallyGroup.transform.localPosition = new Vector3(xStartValue, multiplierTallyGroup.transform.localPosition.y, multiplierTallyGroup.transform.localPosition.z);
		spinsTallyGroup.transform.localPosition = new Vector3(xStartValue, spinsTallyGroup.transform.localPosition.y, spinsTallyGroup.transform.localPosition.z);
	}

	/// <summary>
	/// Clones basePrefab count times under group and keeps their UIArenaChest components. When the
	/// list already holds exactly count chests from an earlier enable, it reuses them. Afterwards
	/// the template itself is deactivated.
	/// </summary>
	private void CreatePrizeButtons(int count, GameObject group, List<UIArenaChest> list, GameObject basePrefab)
	{
		if (list.Count == count)
		{
			return;
		}
		for (int j = 0; j < list.Count; j++)
		{
			NGUITools.Destroy(list[j].gameObject);
		}
		list.Clear();
		basePrefab.SetActive(true);
		for (int i = 0; i < count; i++)
		{
			GameObject gameObject = NGUITools.AddChild(group, basePrefab);
			UIArenaChest component = gameObject.GetComponent<UIArenaChest>();
			list.Add(component);
		}
		basePrefab.SetActive(false);
	}

	/// <summary>
	/// Returns every chest to its closed state: chest sprite shown, number hidden, collider on. It
	/// also hands each chest its type and its list index.
	/// </summary>
	private void PrepareChests(List<UIArenaChest> list, UIArenaChest.ArenaChestType type)
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].numberLabel.color = Color.white;
			NGUITools.SetActive(list[i].chestSprite.gameObject, true);
			NGUITools.SetActive(list[i].numberLabel.gameObject, false);
			list[i].buttonCollider.enabled = true;
			list[i].SetButton(type, i);
		}
	}

	/// <summary>
	/// Machine types not listed fall back to KNIGHTS.
	/// </summary>
	private UIBattleArena.E_MODE SetMode(SlotMachine.MachineType reelSet)
	{
		switch (reelSet)
		{
		case SlotMachine.MachineType.AtlantisCity:
			return UIBattleArena.E_MODE.ATLANTIS;
		case SlotMachine.MachineType.Chicken:
			return UIBattleArena.E_MODE.CHICKEN;
		case SlotMachine.MachineType.Knight:
			return UIBattleArena.E_MODE.KNIGHTS;
		case SlotMachine.MachineType.Pyramid:
			return UIBattleArena.E_MODE.PYRAMID;
		default:
			return UIBattleArena.E_MODE.KNIGHTS;
		}
	}

	/// <summary>
	/// Called after each reveal. The 1.5 s delay leaves the revealed value on screen before
	/// CloseWindow runs.
	/// </summary>
	private void OnComplete()
	{
		if (prizeSelectionMade && oddSelectionMade)
		{
			Invoke("CloseWindow", 1.5f);
		}
	}

	/// <summary>
	/// Reports the finished round to FreeSpinUI, then deactivates this object, so the next OnEnable
	/// sets the round up again.
	/// </summary>
	private void CloseWindow()
	{
		MonoSingleton<FreeSpinUI>.Instance.SubmitBattleArena();
		NGUITools.SetActive(base.gameObject, false);
	}

	private int MaxPerLineForSpin
	{
		get
		{
			if (arenaMode == UIBattleArena.E_MODE.PYRAMID)
			{
				return 0;
			}
			return 0;
		}
	}

	/// <summary>
	/// Only the Pyramid prize grid gets a limit of 3 per line; every other mode and grid returns 0.
	/// </summary>
	private int MaxPerLineForPrize
	{
		get
		{
			switch (arenaMode)
			{
			case UIBattleArena.E_MODE.KNIGHTS:
				return 0;
			case UIBattleArena.E_MODE.PYRAMID:
				return 3;
			case UIBattleArena.E_MODE.ATLANTIS:
				return 0;
			case UIBattleArena.E_MODE.CHICKEN:
				return 0;
			default:
				return 0;
			}
		}
	}

	private int MaxPerLineForMultiplier
	{
		get
		{
			switch (arenaMode)
			{
			case UIBattleArena.E_MODE.KNIGHTS:
				return 0;
			case UIBattleArena.E_MODE.PYRAMID:
				return 0;
			default:
				return 0;
			}
		}
	}

	private decimal GetBonusPrize()
	{
		switch (arenaMode)
		{
		case UIBattleArena.E_MODE.ATLANTIS:
			return atlantisMachine.freegamePrize;
		case UIBattleArena.E_MODE.CHICKEN:
			return chickenMachine.bonusPrize;
		case UIBattleArena.E_MODE.KNIGHTS:
			return knightMachine.freegamePrize;
		case UIBattleArena.E_MODE.PYRAMID:
			return pyramidMachine.freegamePrize;
		default:
			return 0m;
		}
	}

	/// <summary>
	/// When the matching machine field is null, four zero prizes are returned, which still produces
	/// five prize chests.
	/// </summary>
	private decimal[] GetOtherBonusPrizes()
	{
		decimal[] array = new decimal[4];
		switch (arenaMode)
		{
		case UIBattleArena.E_MODE.ATLANTIS:
			if (atlantisMachine != null)
			{
				array = atlantisMachine.freegameOtherPrizes;
			}
			break;
		case UIBattleArena.E_MODE.CHICKEN:
			if (chickenMachine != null)
			{
				array = chickenMachine.bonusOtherPrizes;
			}
			break;
		case UIBattleArena.E_MODE.KNIGHTS:
			if (knightMachine != null)
			{
				array = knightMachine.freegameOtherPrizes;
			}
			break;
		case UIBattleArena.E_MODE.PYRAMID:
			if (pyramidMachine != null)
			{
				array = pyramidMachine.freegameOtherPrizes;
			}
			break;
		}
		return array;
	}

	/// <summary>
	/// Walks the chests in order, giving the selected slot the real prize and the others the
	/// alternatives in turn. With five chests and prizeSelected 2, chests 0 and 1 get others[0] and
	/// others[1], chest 2 gets the won prize, and chests 3 and 4 get others[2] and others[3]. It
	/// needs at least Count minus one alternatives.
	/// </summary>
	private void SetPrizeValues()
	{
		decimal[] otherBonusPrizes = GetOtherBonusPrizes();
		int num = 0;
		for (int i = 0; i < prizeChests.Count; i++)
		{
			if (i != prizeSelected)
			{
				prizeChests[i].numberLabel.text = otherBonusPrizes[num].ToString(Game.numberFormatInt);
				num++;
			}
			else
			{
				prizeChests[i].numberLabel.text = GetBonusPrize().ToString(Game.numberFormatInt);
			}
		}
		bonusWonLabel.text = MetricSystem.Abbreviate(GetBonusPrize());
	}

	private decimal GetBonusMulti()
	{
		switch (arenaMode)
		{
		case UIBattleArena.E_MODE.KNIGHTS:
			return knightMachine.colosseumMult;
		case UIBattleArena.E_MODE.PYRAMID:
			return pyramidMachine.freegameMult;
		default:
			return 0m;
		}
	}

	/// <summary>
	/// Atlantis and Chicken get four zeros here. Their multiplier chests are built but never shown,
	/// because those modes never switch to the odds stage.
	/// </summary>
	private int[] GetOtherBonusMultis()
	{
		switch (arenaMode)
		{
		case UIBattleArena.E_MODE.KNIGHTS:
			return knightMachine.colosseumOtherMults;
		case UIBattleArena.E_MODE.PYRAMID:
			return pyramidMachine.freegameOtherMults;
		default:
			return new int[4];
		}
	}

	/// <summary>
	/// Same slot-filling walk as SetPrizeValues, with labels prefixed by x. The won multiplier also
	/// goes to the free-spin status bar through the localized payout_multiplier format.
	/// </summary>
	private void SetMultiValues()
	{
		int[] otherBonusMultis = GetOtherBonusMultis();
		int num = 0;
		for (int i = 0; i < oddsChests.Count; i++)
		{
			if (i != multiSelected)
			{
				oddsChests[i].numberLabel.text = "x" + otherBonusMultis[num];
				num++;
			}
			else
			{
				oddsChests[i].numberLabel.text = "x" + GetBonusMulti();
			}
		}
		MonoSingleton<FreeSpinUI>.Instance.freeSpinStatusBar.oddsLabel.text = string.Format(Localization.Localize("payout_multiplier", "Payouts [ff0000]x{0}"), GetBonusMulti());
		multiplierWonLabel.text = GetBonusMulti().ToString();
	}

	private int GetSpinCount()
	{
		if (arenaMode == UIBattleArena.E_MODE.PYRAMID)
		{
			return pyramidMachine.freegameSpins;
		}
		return 0;
	}

	/// <summary>
	/// Non-Pyramid modes get three zeros, giving four spin chests that only the Pyramid flow shows.
	/// </summary>
	private int[] GetOtherSpinCounts()
	{
		if (arenaMode == UIBattleArena.E_MODE.PYRAMID)
		{
			return pyramidMachine.freegameOtherSpins;
		}
		return new int[3];
	}

	/// <summary>
	/// Same walk as SetPrizeValues, for spin counts. No tally label is set here; RevealSpinChests
	/// copies it from the revealed chest.
	/// </summary>
	private void SetSpinValues()
	{
		int[] otherSpinCounts = GetOtherSpinCounts();
		int num = 0;
		for (int i = 0; i < spinChests.Count; i++)
		{
			if (i != spinSelected)
			{
				spinChests[i].numberLabel.text = otherSpinCounts[num].ToString();
				num++;
			}
			else
			{
				spinChests[i].numberLabel.text = GetSpinCount().ToString();
			}
		}
	}

	private void ActivateColliders(List<UIArenaChest> chest, bool isActive)
	{
		for (int i = 0; i < chest.Count; i++)
		{
			chest[i].buttonCollider.enabled = isActive;
		}
	}

	/// <summary>
	/// Shows only the multiplier row and retitles both title meshes. It runs through Invoke 1.5 s
	/// after a Knights prize reveal or a spin reveal.
	/// </summary>
	private void SwitchToOdds()
	{
		NGUITools.SetActive(prizeGroup, false);
		NGUITools.SetActive(oddsGroup, true);
		NGUITools.SetActive(spinGroup, false);
		string text = Localization.Localize("pick_multiplier", "PICK MULTIPLIER");
		titleText.Text = text;
		glowTitleText.Text = text;
	}

	private void SwitchToSpins()
	{
		NGUITools.SetActive(prizeGroup, false);
		NGUITools.SetActive(oddsGroup, false);
		NGUITools.SetActive(spinGroup, true);
		string text = Localization.Localize("pick_spins", "PICK NUMBER OF SPINS");
		titleText.Text = text;
		glowTitleText.Text = text;
	}

	/// <summary>
	/// Called with the clicked chest's index. Colliders go off first so no second prize chest can
	/// be picked. All values are then filled before the chosen chest's sprite gives way to its
	/// number, and the mode decides the next stage. OnComplete closes the window only in Atlantis
	/// and Chicken, where both flags are now set.
	/// </summary>
	public void RevealPrizeChest(int index)
	{
		prizeSelected = index;
		ActivateColliders(prizeChests, false);
		SetPrizeValues();
		NGUITools.SetActive(prizeChests[index].chestSprite.gameObject, false);
		NGUITools.SetActive(prizeChests[index].numberLabel.gameObject, true);
		bonusWonLabel.enabled = true;
		bonusTallyGroup.SetActive(true);
		tallyGroup_Grid.repositionNow = true;
		prizeSelectionMade = true;
		switch (arenaMode)
		{
		case UIBattleArena.E_MODE.ATLANTIS:
			oddSelectionMade = true;
			break;
		case UIBattleArena.E_MODE.CHICKEN:
			oddSelectionMade = true;
			break;
		case UIBattleArena.E_MODE.KNIGHTS:
			Invoke("SwitchToOdds", 1.5f);
			break;
		case UIBattleArena.E_MODE.PYRAMID:
			Invoke("SwitchToSpins", 1.5f);
			break;
		}
		OnComplete();
	}

	/// <summary>
	/// Final pick for Knights and Pyramid. Setting oddSelectionMade lets OnComplete schedule
	/// CloseWindow 1.5 s later.
	/// </summary>
	public void RevealOddsChest(int index)
	{
		multiSelected = index;
		ActivateColliders(oddsChests, false);
		SetMultiValues();
		NGUITools.SetActive(oddsChests[index].chestSprite.gameObject, false);
		NGUITools.SetActive(oddsChests[index].numberLabel.gameObject, true);
		oddSelectionMade = true;
		multiplierWonLabel.enabled = true;
		multiplierTallyGroup.SetActive(true);
		tallyGroup_Grid.repositionNow = true;
		OnComplete();
	}

	/// <summary>
	/// Reached only in the Pyramid flow. It reveals the spin count, copies that label text into the
	/// tally, and moves on to the multiplier stage after 1.5 s; it leaves the completion flags
	/// untouched.
	/// </summary>
	public void RevealSpinChests(int index)
	{
		spinSelected = index;
		ActivateColliders(spinChests, false);
		SetSpinValues();
		NGUITools.SetActive(spinChests[index].chestSprite.gameObject, false);
		NGUITools.SetActive(spinChests[index].numberLabel.gameObject, true);
		Invoke("SwitchToOdds", 1.5f);
		spinsWonLabel.text = spinChests[index].numberLabel.text;
		spinsWonLabel.enabled = true;
		spinsTallyGroup.SetActive(true);
		tallyGroup_Grid.repositionNow = true;
	}

	private void PlayStartSound()
	{
		SoundManager.PlaySFX(startSound);
	}

	/// <summary>
	/// Selects the arena flow; SetMode maps machine types onto it.
	/// </summary>
	public enum E_MODE
	{
		KNIGHTS = 0,
		PYRAMID = 1,
		ATLANTIS = 2,
		CHICKEN = 3
	}
}
