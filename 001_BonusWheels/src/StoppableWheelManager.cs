/*
 * Turns the wheel at spinSpeed from Update while spinning. Stop then eases it onto a chosen wedge
 * over stopDuration, enlarges it for punchDuration and calls onPunchComplete. Stop does nothing
 * unless Spin came first.
 */
using System;
using System.Collections;
using UnityEngine;

public class StoppableWheelManager : MonoBehaviour
{
	public Transform wheel;
	/// <summary>
	/// The label count sets the wedge angle: 20 labels give 18 degrees each.
	/// </summary>
	public UILabel[] wedgeLabels = new UILabel[20];
	public float spinSpeed = 540f;
	public float stopDuration = 2f;
	public float punchDuration = 0.5f;

	/// <summary>
	/// The empty delegate lets the callback run even with no subscriber.
	/// </summary>
	public Action onPunchComplete = delegate { };

	private float angle;
	private bool spinning;

	public void Initialize(decimal[] values, string prefix)
	{
		SetAngle(0f);
		UpdateData(values, prefix);
	}

	public void UpdateData(decimal[] values, string prefix)
	{
		for (int i = 0; i < wedgeLabels.Length; i++)
		{
			wedgeLabels[i].text = i < values.Length ? prefix + values[i].ToString(Game.numberFormatInt) : string.Empty;
		}
	}

	public void Spin(int wedge)
	{
		// Cancels a stop in progress, so its punch and callback never follow.
		StopAllCoroutines();
		wheel.localScale = Vector3.one;
		spinning = true;
	}

	public void Stop(int wedge)
	{
		if (!spinning)
		{
			return;
		}
		spinning = false;
		StartCoroutine(StopAt(wedge));
	}

	private void Update()
	{
		if (spinning)
		{
			SetAngle((angle + spinSpeed * Time.deltaTime) % 360f);
		}
	}

	// Slows down over at least one more turn to land on the wedge, then punches and reports.
	private IEnumerator StopAt(int wedge)
	{
		float wedgeAngle = 360f / wedgeLabels.Length;
		float from = angle;
		// Both % steps keep the offset in 0 to 360: from 300 to wedge 3 (54), (54 - 300) % 360 =
		// -246, which becomes 114, so to = 774 and the wheel lands on 54.
		float to = from + 360f + ((wedge * wedgeAngle - from) % 360f + 360f) % 360f;
		for (float t = 0f; t < stopDuration; t += Time.deltaTime)
		{
			float left = 1f - t / stopDuration;
			// 1 - left² eases out, slowing near the wedge.
			SetAngle(Mathf.Lerp(from, to, 1f - left * left));
			yield return null;
		}
		SetAngle(to % 360f);

		wheel.localScale = Vector3.one * 1.1f;
		yield return new WaitForSeconds(punchDuration);
		wheel.localScale = Vector3.one;
		onPunchComplete();
	}

	private void SetAngle(float value)
	{
		angle = value;
		wheel.localEulerAngles = new Vector3(0f, 0f, angle);
	}
}
