using UnityEngine;

/// <summary>
/// A random message display.  Put on an UILabel.  Just drop on and it will automatically set the text field.
/// Have a secondsToCycle if you want to cycle through messages.  Otherwise it will only set the value once.
/// </summary>
public class RandomMessage : MonoBehaviour
{
	public UILabel label;
	[SerializeField] private float secondsToCycle = 0;


	void Awake()
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}
		if (label == null)
		{
			Debug.LogError("RandomMesage requires UILabel");
		}
	}

	void OnEnable()
	{
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		CancelInvoke();
		if (label == null)
		{
			return;
		}
		label.text = RandomMessageSetting.GetRandomLocalizedMessage();
		if (secondsToCycle > 0)
		{
			Invoke("UpdateLabel", secondsToCycle);
		}
	}

	void OnDisable()
	{
		CancelInvoke();
	}

}
