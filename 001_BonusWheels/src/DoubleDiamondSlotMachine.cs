public class DoubleDiamondSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.DoubleDiamond);
	}
}
