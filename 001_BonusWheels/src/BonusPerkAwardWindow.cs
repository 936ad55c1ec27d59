/*
 * Offers two different timed-sale perks, picked at random each time the window is enabled, with
 * the first preselected. The choice is kept in current and granted for free on activation, which
 * then hides the window.
 */
using System.Linq;
using UnityEngine;

public class BonusPerkAwardWindow : MonoBehaviour
{
	private SaleType current;
	private SaleType perkASaleType;
	private SaleType perkBSaleType;

	public BonusPerkDisplay perkA;
	public BonusPerkDisplay perkB;

	public void OnEnable()
	{
		RandomizePerks();
	}

	private void RandomizePerks()
	{
		var possibleSales = SalesHandler.GameTimedSalesPerks.ToList();
        
		if(null == possibleSales || possibleSales.Count < 2)
			return;

		// Range(0, 10000) yields 0 to 9999, and the modulo maps it to a list index. Removing that
		// pick makes perk B come from a different position.
		var aIndex = Random.Range(0, 10000) % possibleSales.Count;
		perkASaleType = (SaleType)possibleSales[aIndex];
		perkA.Refresh(perkASaleType);
		possibleSales.RemoveAt(aIndex);

		var bIndex = Random.Range(0, 10000) % possibleSales.Count;
		perkBSaleType = (SaleType)possibleSales[bIndex];
		perkB.Refresh(perkBSaleType);

		SelectPerkA(true);
	}

	private void OnClickActivateFreePerk()
	{
		DefaultHandler<TimedSalesHandler>.Instance.GrantSale(current, 0, DefaultHandler<TimedSalesHandler>.Instance.GetPricePointForLTO(current));
		BonusPerk.ConfirmGranted();

		var indicator = FindObjectOfType<SecretGiftIndicator>();
		if (null != indicator)
		{
			indicator.UpdateLevelCounter();
		}

		gameObject.SetActive(false);
	}

	private void SelectPerkA(bool value)
	{
		current = value ? perkASaleType : perkBSaleType;
		perkB.SetCheckStatus(!value);
		perkA.SetCheckStatus(value);
	}

	private void OnSelectA(bool value)
	{
		 SelectPerkA(value);
	}

	private void OnSelectB(bool value)
	{
		// Selecting B is expressed as deselecting A.
		SelectPerkA(!value);
	}
}
