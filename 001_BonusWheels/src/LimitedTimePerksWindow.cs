/*
 * A closable window that rebuilds its list of active perks every frame from the timed sales
 * handler, one line per perk.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// The perks running now, each with the time it has left.
public class LimitedTimePerksWindow : MonoBehaviour
{
	public UILabel perksLabel;
	public GameObject closeButton;

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick += Close;
	}

	void Update()
	{
		List<TimedSale> perks = DefaultHandler<TimedSalesHandler>.Instance.GetAllActiveTimedSalesForCurrentMode();
		StringBuilder text = new StringBuilder();
		foreach (TimedSale perk in perks)
		{
			TimeSpan left = perk.GetRemainingActiveTime();
			// Hours are total hours, so 26h 5m 3s left shows as "26:05:03".
			text.AppendFormat("{0} {1}:{2:00}:{3:00}\n", LimitedTimePerksDisplay.Title(perk.saleType), (int)left.TotalHours, left.Minutes, left.Seconds);
		}
		// TrimEnd drops the final newline. With no perks, a localized notice replaces the list.
		perksLabel.text = perks.Count > 0 ? text.ToString().TrimEnd() : Localization.Localize("no_active_perks", "No Perks Active");
	}

	private void Close(GameObject sender)
	{
		NGUITools.SetActive(gameObject, false);
	}
}
