/*
 * Each time the object is enabled, sets a UILabel to localized text with the machine's selected
 * line count filled in.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class SetLabelToPlayingXLines : MonoBehaviour
{
	private UILabel label;

	private void Awake ()
	{
		label = gameObject.GetComponent<UILabel>();
	}
	
	private void OnEnable ()
	{
		Refresh();
	}

	public void Refresh()
	{
		if (label == null) 
		{
			return;
		}
		else {
		label.text = string.Format (Localization.Localize ("playing_lines_upper", string.Empty, false), SlotsEngine.Instance.machine.lineLevelSelection);

		}
		
	}
}
