using System;
using UnityEngine;

// A seasonal sale from the server's knobs: its kind, the name of its SeasonalSaleHandler class, when it runs, and
// how its window looks (icon, progress display, colour).
public class SeasonalSaleDefinition
{
	public SaleType type;
	public string controller;
	public DateTime startDate;
	public DateTime endDate;
	public string icon;
	public bool showProgress;
	public Color color;

	public SeasonalSaleDefinition(SaleType type, string controller, DateTime startDate, DateTime endDate, string icon, bool showProgress, Color color)
	{
		this.type = type;
		this.controller = controller;
		this.startDate = startDate;
		this.endDate = endDate;
		this.icon = icon;
		this.showProgress = showProgress;
		this.color = color;
	}
}
