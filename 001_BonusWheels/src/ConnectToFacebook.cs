using UnityEngine;

/// <summary>
/// We have 2 tasks available from this button.
/// IF the FacebookPlugin.AvailableTask == "task_login"
/// IF the FacebookPlugin.AvailableTask == "task_invite"
/// otherwise, this button will be disabled.
/// </summary>

public class ConnectToFacebook : MonoBehaviour 
{
	[SerializeField]
	private bool checkFacebookPic;

	public static bool hasFBProfilePic
	{
		get
		{
			return (App.Player.Properties.profile_avatar_id == -2 && !string.IsNullOrEmpty(App.Player.Properties.offline_fb_id));
		}
	}

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFacebookPluginUpdate");
	}

	private void OnFacebookPluginUpdate(Notification notification)
	{
		DisableButton();
	}

	void OnEnable()
	{
		DisableButton();
	}

	void OnApplicationPause(bool pause)
	{
		DisableButton();
	}

	//When we click the button
	void OnClick()
	{
		if ( FacebookPlugin.AvailableTask == "task_login" )
		{
			TrackingComponent.CurrentIntent = TrackingComponent.AppPauseIntent.Facebook;
			FacebookPlugin.PerformTask();
		}
		else if( FacebookPlugin.AvailableTask == "task_invite" && checkFacebookPic && !hasFBProfilePic)
		{
			FacebookPlugin.GetBasicInfo(); // this is same as login basically
			FacebookPlugin.PerformTask();
		}
	}

	// Disable the button. Intended for after facebook has been logged into
	public void DisableButton()
	{
		if (checkFacebookPic && !hasFBProfilePic)
		{
			return;
		}

		if(FacebookPlugin.AvailableTask != "task_login")
		{
			NGUITools.SetActive(this.gameObject, false);
		}
	}
}
