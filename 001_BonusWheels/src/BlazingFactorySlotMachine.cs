using System.Collections.Generic;

// A 3 reel machine put together from features; the factory mode picks which.
public class BlazingFactorySlotMachine : StandardSlotMachine
{
	public enum FactoryMode
	{
		Classic,
		IceDiamonds,
		LightningRewind,
	}

	public enum SlotMode
	{
		Classic,
		IceMode,
	}

	// featureState: 0 idle, 1 earned on this spin, 2 playing on this spin.
	public abstract class BlazingFeature
	{
		public int featureState;

		public abstract BlazingFeatureType type();

		// once a spin, before its results
		public virtual void Start(BlazingFactorySlotMachine machine)
		{
		}

		// after the reels' results, before they are tallied
		public virtual void Results(BlazingFactorySlotMachine machine)
		{
		}

		public virtual decimal Multiplier()
		{
			return 1;
		}

		// once the reels have stopped
		public virtual void Actuate(BlazingFactorySlotMachine machine)
		{
		}
	}

	// A special symbol ("sp") in the middle of the reels locks its reel for 3 respins; there it turns wild, and the respins pay 2x, 3x, then 4x.
	public class Respin2x3x4xFeature : BlazingFeature
	{
		public int featureReel;
		public int featureRow;
		private int respinsPlayed;

		public override BlazingFeatureType type()
		{
			return BlazingFeatureType.Respin2x3x4x;
		}

		public override void Start(BlazingFactorySlotMachine machine)
		{
			if (featureState == 1 && machine.spinType == SpinType.RESPIN)
			{
				featureState = 2;
			}
		}

		public override void Results(BlazingFactorySlotMachine machine)
		{
			if (featureState == 2)
			{
				machine.SetSymbol(featureReel, featureRow, SYMBOL_WILD);
			}
		}

		public override decimal Multiplier()
		{
			return featureState == 2 ? 2 + respinsPlayed : 1;
		}

		public override void Actuate(BlazingFactorySlotMachine machine)
		{
			if (featureState == 2)
			{
				respinsPlayed++;
				if (machine.GetTokenCount(SpinType.RESPIN) == 0)
				{
					featureState = 0;
					machine.reelsLocked[featureReel] = false;
				}
				return;
			}
			if (featureState != 0 || (machine.spinType != SpinType.NORMAL && machine.spinType != SpinType.BONUS))
			{
				return;
			}

			featureReel = machine.numberOfReels / 2;
			featureRow = machine.numberOfRows / 2;
			if (machine.GetSymbol(featureReel, featureRow) == SYMBOL_SPECIAL)
			{
				featureState = 1;
				respinsPlayed = 0;
				machine.reelsLocked[featureReel] = true;
				machine.InsertToken(SpinType.RESPIN, machine.spinBetLevel, 3);
			}
		}
	}

	// In freespins a wild expands over its reel and stays until the freespins end (or every reel is wild).
	public class LibertyFreespinsFeature : BlazingFeature
	{
		public override BlazingFeatureType type()
		{
			return BlazingFeatureType.LibertyFreespins;
		}

		public override void Results(BlazingFactorySlotMachine machine)
		{
			machine.isAnyReelExpanding = false;
			for (int r = 0; r < machine.numberOfReels; r++)
			{
				machine.reelsExpanding[r] = machine.spinType == SpinType.FREESPIN && !machine.reelsLocked[r] && machine.ExpandWild(r);
			}
		}

		public override void Actuate(BlazingFactorySlotMachine machine)
		{
			if (machine.spinType != SpinType.FREESPIN)
			{
				return;
			}

			bool lastFreespin = machine.NextToken() != SpinType.FREESPIN;
			for (int r = 0; r < machine.numberOfReels; r++)
			{
				machine.reelsLocked[r] = !lastFreespin && (machine.reelsLocked[r] || machine.reelsExpanding[r]);
			}
			// Once every reel is wild none is left to spin: the reels all spin again.
			if (System.Array.TrueForAll(machine.reelsLocked, locked => locked))
			{
				System.Array.Clear(machine.reelsLocked, 0, machine.numberOfReels);
			}
		}
	}

	// One losing spin in five may nudge a reel a step for a free look.
	public class ChanceNudgeFeature : BlazingFeature
	{
		public override BlazingFeatureType type()
		{
			return BlazingFeatureType.ChanceNudge;
		}

		public override void Start(BlazingFactorySlotMachine machine)
		{
			if (!machine.nudging)
			{
				return;
			}

			featureState = 2;
			for (int r = 0; r < machine.numberOfReels; r++)
			{
				machine.reelsLocked[r] = machine.reelNudgeSteps[r] == 0;
			}
		}

		public override void Actuate(BlazingFactorySlotMachine machine)
		{
			if (machine.nudging)
			{
				featureState = 0;
				machine.nudging = false;
				for (int r = 0; r < machine.numberOfReels; r++)
				{
					machine.reelNudgeSteps[r] = 0;
					machine.reelsLocked[r] = false;
				}
			}
			else if (machine.EarnsChanceFeature())
			{
				featureState = 1;
				machine.reelNudgeSteps[RandomSet.singleInRange(0, machine.numberOfReels - 1)] = RandomSet.singleInRange(0, 1) * 2 - 1;
				machine.nudging = true;
				machine.InsertToken(SpinType.RESPIN, machine.spinBetLevel);
			}
		}
	}

	// One losing spin in five may rewind the reels for a respin that looks for a win.
	public class RewindFeature : BlazingFeature
	{
		public override BlazingFeatureType type()
		{
			return BlazingFeatureType.Rewind;
		}

		public override void Start(BlazingFactorySlotMachine machine)
		{
			if (featureState != 1 || machine.spinType != SpinType.RESPIN)
			{
				return;
			}

			featureState = 2;
			machine.control |= SpinControl.DESIRE_HIT;
			machine.rngRetriesLeft = 10;
		}

		public override void Actuate(BlazingFactorySlotMachine machine)
		{
			if (featureState == 2)
			{
				featureState = 0;
			}
			else if (featureState == 0 && machine.EarnsChanceFeature())
			{
				featureState = 1;
				machine.InsertToken(SpinType.RESPIN, machine.spinBetLevel);
			}
		}
	}

	public SlotMode mode { get; private set; }
	public List<BlazingFeature> blazingFeatures { get; private set; } = new List<BlazingFeature>();

	protected override void InitMachineData()
	{
		InitStandard(MachineType.BlazingFactory, 3, SYMBOL_SPECIAL);
	}

	public void SetFactoryMode(FactoryMode factoryMode)
	{
		mode = factoryMode == FactoryMode.IceDiamonds ? SlotMode.IceMode : SlotMode.Classic;
		blazingFeatures.Clear();
		if (factoryMode == FactoryMode.LightningRewind)
		{
			blazingFeatures.Add(new RewindFeature());
			blazingFeatures.Add(new ChanceNudgeFeature());
		}
		else
		{
			blazingFeatures.Add(new Respin2x3x4xFeature());
		}
		blazingFeatures.Add(new LibertyFreespinsFeature());
	}

	private bool EarnsChanceFeature()
	{
		return spinType == SpinType.NORMAL && NextToken() != SpinType.RESPIN && !anyFeatureHit && CalcPayout() <= 0 && RandomSet.singleInRange(1, 5) == 1;
	}

	protected override void AnalyzeRNGControl()
	{
		base.AnalyzeRNGControl();
		foreach (BlazingFeature feature in blazingFeatures)
		{
			feature.Start(this);
		}
	}

	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		foreach (BlazingFeature feature in blazingFeatures)
		{
			feature.Results(this);
		}
	}

	protected override void SetMultiplier()
	{
		base.SetMultiplier();
		foreach (BlazingFeature feature in blazingFeatures)
		{
			creditWinningsMult *= feature.Multiplier();
		}
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		foreach (BlazingFeature feature in blazingFeatures)
		{
			feature.Actuate(this);
		}
	}
}
