// How a queued window darkens what lies behind it.
public enum WindowDarkenType
{
	None,
	Full,
	Banner,
	Game,
	Vignette
}
