/*
 * One gift slot of the Christmas sale: its price point and package, the credits and bonus recorded
 * at purchase, and its bought and opened flags.
 */
using UnityEngine;
using System;


public class ChristmasGift
{
	public float pricePoint = 0;
	public int packageIndex = 0;
	public decimal totalCreditsAmount = 0;
	public decimal bonusCreditsAmount = 0;
	public bool isPurchased = false;
	public bool isOpened = false;
	
	public override string ToString()
	{
		return String.Format("[ChristmasSaleHandler: pricePoint={0}, bonusCreditsAmount={1}, totalCreditsAmount={2}]", pricePoint, bonusCreditsAmount, totalCreditsAmount);
	}
}
