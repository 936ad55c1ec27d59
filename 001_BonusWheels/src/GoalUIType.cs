// The button a daily goal shows to help do it.
public enum GoalUIType
{
	DefaultButton,
	MachineButton,
	StoreButton,
	FacebookButton,
	TwitterButton,
	Text
}
