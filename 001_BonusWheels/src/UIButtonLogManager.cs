using System.Collections.Generic;

// Keeps the log buttons that have woken and are still alive.
public static class UIButtonLogManager
{
	public static readonly List<UIButtonLog> buttons = new List<UIButtonLog>();

	public static void Register(UIButtonLog button)
	{
		buttons.RemoveAll(b => b == null);
		buttons.Add(button);
	}
}
