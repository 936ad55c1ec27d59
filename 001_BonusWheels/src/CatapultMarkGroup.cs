/*
 * Shows the first numChecks check marks. Color tweens play forward for indices below numChecks*3
 * and backward for the rest. A hidden check's scale tween is reset and enabled before its
 * visibility is set, so it replays when shown again.
 */
using UnityEngine;

public class CatapultMarkGroup : MonoBehaviour
{
	[SerializeField] private TweenColor[] tweenColors = new TweenColor[0];
	[SerializeField] private TweenScale[] checkMarks = new TweenScale[0];

	public void SetState(int numChecks)
	{
		SetChecks(numChecks);
		SetColors(numChecks);
	}

	private void SetChecks(int state)
	{
		for (int i = 0; i < checkMarks.Length; i++)
		{
			if (!checkMarks[i].gameObject.activeSelf)
			{
				checkMarks[i].Reset();
				checkMarks[i].enabled = true;
			}
			NGUITools.SetActive(checkMarks[i].gameObject, i < state);
		}
	}

	private void SetColors(int state)
	{
		for (int i = 0; i < tweenColors.Length; i++)
		{
			// With state 1, tweens 0 to 2 play forward and the rest play backward; with state 0,
			// all play backward.
			tweenColors[i].Play(i < state * 3);
		}
	}
}
