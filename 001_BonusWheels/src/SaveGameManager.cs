using System.Collections;
using UnityEngine;

// Advises a player who is not signed in to Facebook, every adviceEveryLevels levels, to sign in to keep the progress.
public class SaveGameManager : MonoBehaviour
{
	public int adviceEveryLevels = 5;

	public void showSaveProgressAdvice()
	{
		ToastNotificationManager toasts = MonoSingleton<ToastNotificationManager>.Instance;
		if (Facebook.Unity.FB.IsLoggedIn || App.Player.level % adviceEveryLevels != 0 || toasts == null)
		{
			return;
		}
		Hashtable data = new Hashtable();
		data[ToastNotificationManager.SIMPLE_MESSAGE] = Localization.Localize("save_progress_advice", "Connect to Facebook to save your progress!");
		toasts.AddNotificationToQueue(new Notification(null, ToastNotificationManager.SIMPLE_MESSAGE, data), QueueOrdering.Ordered);
	}
}
