/*
 * Raises the selected line count from the lines button. A quick tap adds one line when released;
 * holding past linesInitialHoldTime adds a line every linesHoldSpeed seconds while below the
 * machine's line count. Each change shows the lines preview and refreshes the label, which is also
 * filled once on the first LateUpdate.
 */
using System.Collections;

using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class LinesButton : MonoSingleton<LinesButton>
{
	private UIButton button;
	public UILabel linesLabel;

	bool holdingLines;
	bool heldLines;

	private float holdingLinesTimeStart;
	public float linesInitialHoldTime = 0.33f;
	public float linesHoldSpeed = 0.10f;

	bool initialized;

	public void Awake()
	{
		button = GetComponent<UIButton>();
	}


	void LateUpdate()
	{
		if (!initialized)
		{
			initialized = true;
			UpdateLinesLabel();
		}
	}


	public void OnPress(bool isMouseDown)
	{
		if (isMouseDown)
			OnLinesButtonPress();
		else
			OnLinesButtonReleased();
	}

	public void OnLinesButtonPress()
	{
		if (!holdingLines)
		{
			holdingLines = true;
			// The start is pushed into the future by the initial hold time, so with defaults the
			// first held increment comes 0.43 seconds after the press, then every 0.10.
			holdingLinesTimeStart = Time.time + linesInitialHoldTime;
			// Started by string name; renaming the coroutine breaks this call.
			StartCoroutine("OnLinesButtonHolding");
		}
	}

	public IEnumerator OnLinesButtonHolding()
	{
		while (holdingLines)
		{
			if (Time.time - holdingLinesTimeStart < linesHoldSpeed)
			{
				yield return null;
			}
			else
			{
				if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfLines)
				{
					heldLines = true;
					MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.IncrementLines();
					MonoSingleton<LinesManager>.Instance.ShowLinesPreview(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection);
					UpdateLinesLabel();
					holdingLinesTimeStart = Time.time;
				}
				yield return null;
			}
		}
	}

	public void OnLinesButtonReleased()
	{
		if (holdingLines)
		{
			holdingLines = false;
		}

		// If the hold already added lines, releasing adds none; otherwise the press counts as one
		// tap.
		if (!heldLines)
		{
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.IncrementLines();
			MonoSingleton<LinesManager>.Instance.ShowLinesPreview(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection);
			UpdateLinesLabel();
		}

		heldLines = false;

	}

	public void UpdateLinesLabel()
	{
		if (linesLabel == null)
			return;

		linesLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection.ToString();
	}
}
