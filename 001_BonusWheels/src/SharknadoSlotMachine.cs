/// <summary>
/// A standard slot machine set up with the Sharknado machine data.
/// </summary>
public class SharknadoSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Sharknado);
	}
}
