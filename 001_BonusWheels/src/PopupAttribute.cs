using System;

// Lets the inspector pick a string field's value from a list of choices.
[AttributeUsage(AttributeTargets.Field)]
public class PopupAttribute : Attribute
{
	public readonly string[] choices;

	public PopupAttribute(params string[] choices)
	{
		this.choices = choices;
	}
}
