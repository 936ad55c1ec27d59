using System;

// Marks a Player field that SoftSave writes to PlayerPrefs under serializedName.
[AttributeUsage(AttributeTargets.Field)]
public class SoftSaved : Attribute
{
	public readonly string serializedName;

	public SoftSaved(string serializedName)
	{
		this.serializedName = serializedName;
	}
}
