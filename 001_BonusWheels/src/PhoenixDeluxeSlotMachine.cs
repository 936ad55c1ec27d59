public class PhoenixDeluxeSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.PhoenixDeluxe);
	}
}
