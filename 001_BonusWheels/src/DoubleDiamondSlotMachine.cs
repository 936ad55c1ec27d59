// A 3 reel factory machine with only the chance nudge.
public class DoubleDiamondSlotMachine : BlazingFactorySlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.DoubleDiamond, 3);
		blazingFeatures.Add(new ChanceNudgeFeature());
	}
}
