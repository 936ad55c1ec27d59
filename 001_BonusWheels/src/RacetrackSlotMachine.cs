/// <summary>
/// Racetrack machine using the standard setup with nothing else overridden.
/// </summary>
public class RacetrackSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Racetrack);
	}
}
