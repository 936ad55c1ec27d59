/*
 * Keeps the lock and respin indicators in step with the slot engine's spin notifications. After
 * each spin, it flags whether any locked cell holds a wild or another symbol. On Plato machines it
 * also opens the respin HUD when a respin is next, sets the darkener, and clears everything when
 * no token follows. Several paths write the respin labels in turn, each clamping the value to zero
 * or more: the token count first, then the Plato machine's respinFeatureSpins.
 */
using UnityEngine;

public class FreeSpinLockedSymbolsIndicator : MonoBehaviour
{
    [SerializeField]
    private Transform unlockedWild; // the 'NEW' graphics when something becomes unlocked
    [SerializeField]
    private Transform unlockedHigh;
    [SerializeField]
    private UILabel lockedIn;

    [SerializeField]
    private GameObject lockSymbolGroup;

    [SerializeField]
    private UILabel[] respinsRemainingLabels;
    [SerializeField]
    private GameObject respinsCounterGroup;
    [SerializeField]
    private GameObject respinsCounterFreeSpinsGroup;

    [SerializeField]
    private GameObject respinDarkener;

    void OnEnable()
    {
        Deactivate();
    }

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
        
    }

    public void OnSpinEnded( Notification n )
    {
		// Casting to PlatoSlotMachine below assumes a Plato type always means that machine class.
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Plato)
		{
			// The next token is a respin but this spin was not one, so the respin feature has just
			// started.
			if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.RESPIN && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType != SlotMachine.SpinType.RESPIN)
			{
				ShowSecondaryHUD();
            RefreshLocked();
			}

			int respins = ((PlatoSlotMachine)MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine).respinFeatureSpins;

			if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN)
			{
				// In free spins, the darkener shows only when no respin feature spins are left, 0
				// or fewer.
				SetActiveRespinFade(respins <= 0);
			}


			if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.NONE)
			{
				Deactivate();
			}
		}

        // Runs for every machine type and writes the token count to the labels, which the Plato
        // block below then overwrites.
        RefreshLocked();

        if(respinsRemainingLabels.Length > 0 && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine is PlatoSlotMachine)
        {
            int displayValue = ((PlatoSlotMachine)MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine).respinFeatureSpins;

            if(displayValue < 0)
                displayValue = 0;
        
            for(int i = 0; i < respinsRemainingLabels.Length; ++i)
            {
                respinsRemainingLabels[i].text = displayValue.ToString();
            }
        }
        //we don't animate the spin result, so ending credits is mostly blank
        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout > 0)
            MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabelText(WinValueDisplay.E_LABEL_TYPE.PRIMARY,
                MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout.ToString(Game.numberFormatInt),
                new Color(1f, 1f, 1f, 1f));

    }
    public void OnSpinStarted(Notification n)
    {
        UpdateRemainingRespins();
        if (respinsRemainingLabels.Length > 0 && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine is PlatoSlotMachine)
        {
            // Shows the count after the spin just started: 3 shows 2, and 0 clamps to 0.
            int displayValue = ((PlatoSlotMachine)MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine).respinFeatureSpins - 1;

            if(displayValue < 0)
                displayValue = 0;
        
            for(int i = 0; i < respinsRemainingLabels.Length; ++i)
            {
                respinsRemainingLabels[i].text = displayValue.ToString();
            }
        }
    }

    private void RefreshLocked()
    {
		UpdateRemainingRespins();

        bool high = false;
        bool wild = false;
        for (int reels = 0; reels < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels ; reels++)
        {
            for (int rows = 0; rows < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows ; rows++)
            {
                // A locked wild sets the wild flag, and any other locked symbol sets the high
                // flag. lockedIn shows if either is set.
                if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.symbolsLocked[reels, rows] == true)
                {
                    if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetSymbol(reels, rows) == SlotMachine.SYMBOL_WILD)
                        wild = true;
                    else
                        high = true;
                }
            }
        }

        NGUITools.SetActive(unlockedHigh.gameObject, high);
        NGUITools.SetActive(unlockedWild.gameObject, wild);
        NGUITools.SetActive(lockedIn.gameObject, (high || wild) ? true : false);
    }

	private void UpdateRemainingRespins()
	{
		if (respinsRemainingLabels.Length > 0)
		{
			// Negative token counts are shown as 0.
			int displayValue = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetTokenCount(SlotMachine.SpinType.RESPIN);

			if (displayValue < 0)
				displayValue = 0;

			for (int i = 0; i < respinsRemainingLabels.Length; ++i)
			{
				respinsRemainingLabels[i].text = displayValue.ToString();
			}
		}
	}

    private void Deactivate()
    {
        NGUITools.SetActive(unlockedWild.gameObject, false);
        NGUITools.SetActive(unlockedHigh.gameObject, false);
        NGUITools.SetActive(lockedIn.gameObject, false);
        NGUITools.SetActive( respinsCounterGroup, false );
        NGUITools.SetActive( respinsCounterFreeSpinsGroup, false );
        NGUITools.SetActive(lockSymbolGroup, false);
        // The darkener is left on while the other indicators are hidden.
        NGUITools.SetActive(respinDarkener, true);
    }

    public void ShowRespins()
    {
        // Swaps the lock HUD for the free-spin respin counter group.
        NGUITools.SetActive(lockSymbolGroup, false);
        NGUITools.SetActive(lockedIn.gameObject, false);
        NGUITools.SetActive( respinsCounterGroup, false );
        NGUITools.SetActive( respinsCounterFreeSpinsGroup, true );
    }

    private void ShowSecondaryHUD()
    {
        NGUITools.SetActive(lockSymbolGroup, true);
        NGUITools.SetActive(lockedIn.gameObject, true);
        NGUITools.SetActive(respinsCounterGroup, true);
        NGUITools.SetActive(respinsCounterFreeSpinsGroup, false);
    }

    private void SetActiveRespinFade(bool isActive)
    {
        NGUITools.SetActive(respinDarkener, isActive);
    }
}
