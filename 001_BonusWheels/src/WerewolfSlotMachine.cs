public class WerewolfSlotMachine : StandardSlotMachine
{
	public bool hotStreak { get; private set; }

	protected override void InitMachineData()
	{
		InitStandard(MachineType.Werewolf, 5, SYMBOL_MINIGAME);
	}

	// The streak's winnings add up like a freespin round's.
	protected override void PrepMachine()
	{
		decimal streakPayout = totalFreespinPayout;
		base.PrepMachine();
		if (spinType == SpinType.RESPIN)
		{
			totalFreespinPayout = streakPayout;
		}
	}

	protected override void SetFinalPayout()
	{
		base.SetFinalPayout();
		if (spinType == SpinType.RESPIN)
		{
			totalFreespinPayout += finalCreditPayout;
		}
	}

	// 3 "mg" lock the bet and give a free respin; while respins keep winning the hot streak goes on.
	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (spinType == SpinType.RESPIN)
		{
			hotStreak = CalcPayout() > 0;
			if (hotStreak)
			{
				InsertToken(SpinType.RESPIN, spinBetLevel);
			}
			else
			{
				SlotsEngine.Instance.UnlockBetSelection();
			}
		}
		else if (minigameFeatureTriggered && (spinType == SpinType.NORMAL || spinType == SpinType.BONUS))
		{
			SlotsEngine.Instance.LockBetSelection();
			InsertToken(SpinType.RESPIN, spinBetLevel);
		}
	}
}
