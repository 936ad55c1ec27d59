using System;

// Marks a feature manager's method that FD.Execute may run by name.
[AttributeUsage(AttributeTargets.Method)]
public class FeatureActionAttribute : Attribute
{
}
