using UnityEngine;

// A transform's local position, rotation (Euler angles) and scale, kept to apply later.
[System.Serializable]
public class TransformSetting
{
	public Vector3 position;
	public Vector3 rotation;
	public Vector3 scale = Vector3.one;
}
