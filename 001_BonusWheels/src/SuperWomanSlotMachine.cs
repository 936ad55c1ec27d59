public class SuperWomanSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.SuperWoman);
	}
}
