/*
 * Puts another transform into one of two stored local poses: the "enabled" pose when this
 * component is enabled and the "disabled" pose when it is disabled, in edit mode as well as in
 * play.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class ToggleOtherTransformWhenActive : MonoBehaviour
{
	public enum SavedTransformMode
	{
		disabled,
		enabled
	}

	[Serializable]
	public class SavedTransformData
	{
		public bool saveNow;

		public Vector3 position;

		public Vector3 rotation;

		/// <summary>
		/// Unit scale is the default, so a pose that was never set does not shrink the target to
		/// zero size.
		/// </summary>
		public Vector3 scale = new Vector3(1f, 1f, 1f);
	}

	public Transform transformToEffect;

	public SavedTransformData disabled;

	public SavedTransformData enabled;

	private void Update()
	{
	}

	private void OnDisable()
	{
		if (transformToEffect)
		{
			transformToEffect.localPosition = disabled.position;
			// Rotations are stored as Euler angles in degrees and converted to quaternions here.
			transformToEffect.localRotation = Quaternion.Euler(disabled.rotation);
			transformToEffect.localScale = disabled.scale;
		}
	}

	private void OnEnable()
	{
		if (transformToEffect)
		{
			transformToEffect.localPosition = enabled.position;
			transformToEffect.localRotation = Quaternion.Euler(enabled.rotation);
			transformToEffect.localScale = enabled.scale;
		}
	}

	private void saveNow(SavedTransformData mode)
	{
		mode.saveNow = false;
		mode.position = transformToEffect.localPosition;
		mode.rotation = transformToEffect.localRotation.eulerAngles;
		mode.scale = transformToEffect.localScale;
	}
}
