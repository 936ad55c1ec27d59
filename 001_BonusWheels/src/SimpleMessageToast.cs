using UnityEngine;

// A toast with a line of text (the notification's "simple_message").
public class SimpleMessageToast : MonoBehaviour
{
	public UILabel messageLabel;

	public void Setup(Notification notification)
	{
		messageLabel.text = notification.data[ToastNotificationManager.SIMPLE_MESSAGE].ToString();
		Destroy(gameObject, 6f);
	}
}
