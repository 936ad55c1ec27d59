public class WomanDeluxeSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.WomanDeluxe);
	}
}
