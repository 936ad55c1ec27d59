/*
 * Fills and opens a single prompt window, fetched lazily from ConnectionlessPopupManager and then
 * reused. Show sets the message and button text, stores the URL and can hide the close button. On
 * a click, the prompt closes if the URL is empty and otherwise opens the URL. It also closes
 * whenever the close button is active. A prompt opened with the close button hidden therefore
 * stays up after opening the link.
 */
using UnityEngine;

public class UpdateAppPrompt : MonoBehaviour
{
	[SerializeField] protected UILabel message;
	[SerializeField] protected UILabel clickButton;
	
	private static UpdateAppPrompt _Instance = null;
	public static UpdateAppPrompt Instance
	{
		get{
			if (null == _Instance)
			{
				_Instance = ConnectionlessPopupManager.GetWindow<UpdateAppPrompt>();
			}
			return _Instance;
		}
	}

	private string Url = string.Empty;

	private UIButtonActivate _closeButton;

	protected UIButtonActivate closeButton
	{
		get
		{
			// Takes the first UIButtonActivate found among the children. It logs an error when
			// none is found and a warning when the one found already has state set.
			if(null == _closeButton)
			{
				// This is an inconsistent hot fix.
				// the child order of the UpdateAppPrompt object seems not to be consistent
				// or h5 or mobile calls the find before initializing.
				_closeButton = GetComponentInChildren<UIButtonActivate>();
				if (null == _closeButton)
				{
					Debug.LogError("Hotfix way of finding close button has failed for some reason. Investigate UpdateAppPrompt window hierarchy.");
				}
				else if (_closeButton.state)
				{
					Debug.LogWarning("Hotfix way of finding close button has likely found the wrong UIButtonActivate. Investigate UpdateAppPrompt window hierarchy.");
				}
			}
			
			return _closeButton;
		}
	}

	public static void Show(string message,string button,string url,bool hideCloseButton=false)
	{
		if(null == Instance)
			return;
		
		Instance.Url = url;
		Instance.message.text = message;
		Instance.clickButton.text = button;

		NGUITools.SetActive (Instance.gameObject, true);
		// Requires the close button lookup to succeed; a null closeButton makes this line throw.
		NGUITools.SetActive (Instance.closeButton.gameObject, !hideCloseButton);
	}

	public void updateClicked()
	{
		if(string.IsNullOrEmpty(Url))
		{
			NGUITools.SetActive(Instance.gameObject, false);	
		}
		else
		{
			Application.OpenURL(Url);
		}
		
		if(closeButton.gameObject.activeInHierarchy)
		{
			NGUITools.SetActive(Instance.gameObject,false);
		}
	}
}
