public class FlamingPhoenixSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.FlamingPhoenix);
	}
}
