// Which of the current machine's theme colours a widget takes.
public enum ColorTheme
{
	MachineButtonColor,
	ReelColor,
	BackgroundColor,
	MachineLevelColor,
	SpinButtonColor
}
