/// <summary>
/// A standard slot machine set up with the SailingShip machine data.
/// </summary>
public class SailingShipSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.SailingShip);
	}
}
