using System;
using UnityEngine;

// A toast for club points earned: the amount, what earned it ("type") and the club contribution it brings ("prev" plus
// the amount), tinted by the notification's "color".
public class ClubPointsToast : MonoBehaviour
{
	public UILabel amountLabel;
	public UILabel reasonLabel;
	public UILabel totalLabel;
	public Color[] colors = new Color[0];

	public void Setup(Notification notification)
	{
		decimal amount = Convert.ToDecimal(notification.data["amount"]);
		string type = notification.data["type"].ToString();
		amountLabel.text = string.Format(Localization.Localize("club_points_earned", "+{0} CLUB POINTS"), amount.ToString(Game.numberFormatInt));
		reasonLabel.text = Localization.Localize("club_points_" + type, type == "bigWin" ? "BIG WIN" : "LEVEL UP");
		totalLabel.text = notification.data.ContainsKey("prev") ? (Convert.ToDecimal(notification.data["prev"]) + amount).ToString(Game.numberFormatInt) : string.Empty;
		int color = notification.data.ContainsKey("color") ? Convert.ToInt32(notification.data["color"]) : 0;
		if (color < colors.Length)
		{
			amountLabel.color = colors[color];
		}
		Destroy(gameObject, 6f);
	}
}
