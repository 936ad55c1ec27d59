public class MeltyReelsSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.MeltyReels, 3);
	}
}
