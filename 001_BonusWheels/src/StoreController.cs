using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pririto.storage;

public class StoreController : MonoSingleton<StoreController>
{
	public const string FREE_PACKAGE_ID = "FREE_PACKAGE_1";

	public static bool LogDebug
	{
		get
		{
			return false;
		}
	}


	public static bool ShouldShowFreeItem
	{
		get
		{
			return false;
		}
	}

	[Tooltip("Turn on extended debug log information, and enable the many hotkeys (Q W E R T Y U I O P)")]
	[SerializeField] protected bool debug;
	PurchaseModel lastPurchase;

	static float minimumPreferredPurchase = 19.99f;

	public static StoreController GetInstance( )
	{
		if ( StoreRootOnDemand.Instance == null ) {
			Debug.LogError( "Failed to instantiate Store. :(" );
		}
		return StoreController.Instance;
	}

	/// <summary>
	/// When the store needs to refresh the content after 
	/// the configuration has been updated, or a purchase 
	/// has changed it. 
	/// </summary>
	public static void UpdateStore() 
	{
		if(StoreViewUI.GetInstance() == null)
		{
			return;
		}
		StoreViewUI.GetInstance().RefreshTabs();
		StoreViewUI.Instance.UpdateStoreFront();
	}

	public void ShowBuyWindow(Consumable tab = Consumable.credits, string specialMode = "none", bool forceUpdateStoreStat=true)
	{
		StoreViewUI.GetInstance().specialMode = specialMode;
		StoreViewUI.GetInstance().OpenStore(tab, forceUpdateStoreStat);
	}

	bool ShowCouponAfterOOC;
	bool ShowBuyWindowAfterOOC;

	public void ShowOutOfCreditsMessage(bool showCouponAfter = false, bool showBuyWindowAfter = false)
	{
		StoreViewUI.GetInstance().ShowOutOfCredits();

		ShowBuyWindowAfterOOC = showBuyWindowAfter;
	}

	public void ResumeAfterOutOfCredits()
	{
		if (ShowBuyWindowAfterOOC)
		{
			ShowBuyWindow();
		}

		ShowBuyWindowAfterOOC = false;
	}

	public void ShowNotification(string message, PromptType prompt = PromptType.OK, bool messageIsLocalizationKey = false)
	{
		StoreViewUI.GetInstance().ShowNotification(message, prompt, messageIsLocalizationKey );
	}

	public void ShowVipWindow()
	{
		StoreViewUI.GetInstance().ShowVipWindow();
	}

	public static void HandlePurchaseFailed(ref PurchaseModel p)
	{
		Instance.lastPurchase = p;
		StoreViewUI.GetInstance().ShowPurchaseFailed();
	}

	public static void HandlePurchased(PurchaseModel p) 
	{
		GetInstance().DoHandlePurchase( p );
	}

	/// <summary>
	/// Waits for a bit, then handles the purchase.
	/// </summary>
	/// <param name="p">The purchase.</param>
	IEnumerator WaitAndDoHandlePurchase( PurchaseModel p )
	{
		yield return new WaitForSeconds( 1.0f );

		DoHandlePurchase( p );
	}

	void DoHandlePurchase(PurchaseModel p)
	{
		lastPurchase = p;
		StoreViewUI.GetInstance().RefreshTabs();
		NotifyPurchaseCompleted(p);
		DisplayReceipts(p);

		if(!p.ContainsInstruction(PurchaseCommands.Do_Not_Add_To_Vault))
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "IncreaseVaultPrize", new Hashtable{
				{"amount", p.Credits+p.VipAddedCredits},
				{"isSpin", false}
			});
		}
	}

	/// <summary>
	/// Sends a notification through the common Notification system. 
	/// 
	/// Makes available data on currently completed purchase.
	/// </summary>
	/// <param name="currentPurchase">Current purchase.</param>
	void NotifyPurchaseCompleted( PurchaseModel currentPurchase )
	{
		NotificationCenter.DefaultCenter.PostNotification( GetInstance( ), "OnPurchaseCompleted", new Hashtable{ { "purchase", currentPurchase } } );
	}

	/// <summary>
	/// Gets the package the player currently owns, if such a package exists.
	/// </summary>
	/// <returns>The package of the last purchase.</returns>
	public static PurchaseModel GetPackage_FindLastPurchase()
	{
		string packageId = App.Player.LastItemPurchased;
		if ( packageId == " " ) {
			return null;
		}

		var packageJson = PackagesManager.GetPackageById( packageId );	
		if ( null != packageJson ) {
			var pm = new PurchaseModel( packageJson );
			return pm;
		}

		return null;
	}

	public PurchaseModel GetFreeNewUserPackage()
	{
		List<PurchaseModel> packagesModels = TranslatePackages(Consumable.credits);
		PurchaseModel pm = packagesModels [0]; // cheapest pack
		pm.SalePrice = 0.0f;
		pm.Id = FREE_PACKAGE_ID;
		return pm;
	}

	/// <summary>
	/// Redeems the free package. At this point the free package gets added to the player's account.
	/// </summary>
	/// <param name="freebie">Freebie.</param>
	public void RedeemFreePackage( PurchaseModel freebie )
	{
		App.Player.AddCredits( freebie.Credits );

		PlayerPrefs.SetInt( "player_got_free_item", 1 );
		PlayerPrefs.Save( );

		ScratchCardHandler.Instance.ProcessPurchase( ref freebie );

		DisplayReceipts( freebie );
		DefaultHandler<ServerHandler>.Instance.RequestDataFlush( false );

		UpdateStore(  );
	}


	/// <summary>
	/// Gets the display packages for a given consumable set.
	/// </summary>
	/// <returns>The display purchases.</returns>
	/// <param name="con">Con.</param>
	/// <param name="numPackagesToGet">Number Packages To Get.</param>
	public static List<PurchaseModel> GetDisplayPurchases( Consumable con, int numPackagesToGet )
	{
		List<PurchaseModel> c = TranslatePackages( con );

		List<PurchaseModel> packages = PullNearestPackagesFromList( c, Mathf.Max( App.Player.LastPurchasePrice, minimumPreferredPurchase ), numPackagesToGet );

		if ( LogDebug ) {
			string packs = string.Format( "GetDisplayPackages({0}, {1}, {2}) returning [", con, numPackagesToGet );
			foreach( PurchaseModel pm in packages ) {
				packs += pm.ToString( );
			}
			packs += "]";
		}
		return packages;
	}

	/// <summary>
	/// Gets the package nearest to the current amount presented.
	/// </summary>
	/// <returns>The package nearest to the amount.</returns>
	/// <param name="credits">Credits.</param>
	public static PurchaseModel GetPackage_Credits_NearestToAmount( int credits )
	{
		List<PurchaseModel> packages = TranslatePackages( Consumable.credits );

		PurchaseModel recommendedPackage = packages.FirstOrDefault( p => p.Credits >= credits );

		if ( recommendedPackage == null ) {
			recommendedPackage = packages.Aggregate( ( x, y ) => Math.Abs( x.Credits - credits ) < Math.Abs( y.Credits - credits ) ? x : y );
		}

		return recommendedPackage;
	}

	/// <summary>
	/// Gets the package that includes VIP.
	/// </summary>
	/// <returns>The package nearest below the amount with VIP.</returns>
	/// <param name="credits">Credits.</param>
	public static PurchaseModel GetPackage_Credits_NearestBelowAmountWithVIP( decimal credits )
	{
		float VIPBonus = DefaultHandler<VipHandler>.Instance.GetPurchasePercentWithoutFirst( -1 );

		List<PurchaseModel> packages = TranslatePackages( Consumable.credits );
		PurchaseModel recommendedPackage = null;

		for ( int i = packages.Count -1; i >= 0 ; --i ) {
			recommendedPackage = packages[i];
			if ( credits > recommendedPackage.Credits * (decimal)(1.0f + VIPBonus) ) { 
				break;
			}
		}

		return recommendedPackage;
	}

	public static PurchaseModel GetPackage_TargetPrice(Consumable consumable, float priceTarget)
	{
		List<PurchaseModel> packages = TranslatePackages( consumable );
		foreach(PurchaseModel p in packages)
		{
			if(p.SalePrice != 0.0f && p.SalePrice >= priceTarget)
			{
				return p;
			}
		}
		return packages[ packages.Count -1];
	}

	public static float[] GetAvailablePricePoints(Consumable consumable)
	{
		List<PurchaseModel> packages = TranslatePackages( consumable );
		List<float> prices = new List<float>();
		foreach(PurchaseModel p in packages)
		{
			if(p.SalePrice > 0.0f)
			{
				prices.Add(p.SalePrice);
			}
		}
		return prices.ToArray();

	}


	/// <summary>
	/// Gets the package with the next higher (or lower) price.
	/// </summary>
	/// <returns>The neighbouring package, or null.</returns>
	/// <param name="type">Type.</param>
	/// <param name="current">Current.</param>
	/// <param name="cheaper">If set to <c>true</c> cheaper.</param>
	public static PurchaseModel GetPackage_NearestPackPrice( Consumable type, PurchaseModel current, bool cheaper = false )
	{
		List<PurchaseModel> packages = (from packagesIter in TranslatePackages( type ) orderby packagesIter.SalePrice select packagesIter).ToList();
		int index = packages.FindIndex( x => x.SalePrice == current.SalePrice );
		if ( index == -1 ) {
			return null;
		}

		index = index + (cheaper ? -1 : 1);

		if ( index < 0 || index >= packages.Count ) {
			return null;
		}

		return packages [index];
	}


	/// <summary>
	/// Gets the package list nearest to a given price.
	/// </summary>
	/// <returns>The package list nearest to price.</returns>
	/// <param name="consumable">Consumable.</param>
	/// <param name="priceTarget">Price target.</param>
	/// <param name="numToReturn">Number to return.</param>
	public static List<PurchaseModel> GetPackageList_NearestToPrice( Consumable consumable, float priceTarget, int numToReturn = 1 )
	{
		List<PurchaseModel> packages = TranslatePackages( consumable );
		return PullNearestPackagesFromList( packages, priceTarget, numToReturn );
	}

	//iterates through the package collection to find the record that matches the target price.  
	//then it finds the neighboring records around it
	private static List<PurchaseModel> PullNearestPackagesFromList( List<PurchaseModel> packageCollection, float priceTarget, int numToDisplay, bool preferredIsCheapestPackage = false )
	{
		List<PurchaseModel> targetCollection = new List<PurchaseModel>( packageCollection );

		PurchaseModel recommendedPackage;

		//find the closest price (to the app's suggested price target) - preferably greater than (a little more something)
		recommendedPackage = targetCollection.FirstOrDefault( p => p.SalePrice >= priceTarget );
		if ( recommendedPackage == null ) {
			recommendedPackage = targetCollection.Aggregate( ( x, y ) => Mathf.Abs( x.SalePrice - priceTarget ) < Mathf.Abs( y.SalePrice - priceTarget ) ? x : y );
		}

		//grab the index of the 'target' price/package
		int targetIndex = targetCollection.IndexOf( recommendedPackage );

		//find the index's of the new range
		int indexHigher = targetIndex + (numToDisplay / 2);
		int indexLower = targetIndex - (numToDisplay / 2);

		if ( preferredIsCheapestPackage ) {
			indexHigher = targetIndex + numToDisplay;
			indexLower = targetIndex;
		}

		//clamp the range based on the availability in the sets vs the range needed
		if ( numToDisplay < targetCollection.Count ) {
			while ( indexLower < 0 ) {
				indexLower++;
				indexHigher++;
			}

			while ( indexHigher > targetCollection.Count ) {
				indexLower--;
				indexHigher--;
			}

			indexLower = Mathf.Min( indexLower, targetCollection.Count - numToDisplay );

			//grab the new range
			List<PurchaseModel> newRange = targetCollection.GetRange( indexLower, numToDisplay );

			if ( newRange.Contains( recommendedPackage) ) {
				newRange.RemoveAt( newRange.IndexOf( recommendedPackage ) );
				newRange.Add( recommendedPackage );
			}

			return newRange;
		} else {
			//if the range is 'too great', just return the entire set...
			return targetCollection;
		}
	}

	protected void DisplayReceipts (PurchaseModel purchased)
	{
		if ( (!purchased.ClubsApplied && !purchased.VipApplied) || (purchased.EasyAmountsValidCount() > 1)) {
			StoreViewUI.GetInstance().ShowReceipts( purchased );
		} else {
			StoreViewUI.GetInstance().ShowConsolidatedReceipts( purchased );
		}

		if ( purchased.ContainsInstruction( PurchaseCommands.Show_Remove_Ads_Message ) ) {
			StoreViewUI.Instance.ShowNotification( "remove_ads_thank_you", PromptType.OK, true);
		}

		StoreViewUI.Instance.ShowPharaohsIdolBonusReceipt();

		//show scratch card
		if (App.Configuration.storeConfig.scratchCardEnabled && purchased.ScratchCardAmount > 0) {
			StoreViewUI.GetInstance().ShowScratchCard( purchased, purchased.TypeOfScratchcard );
		}
	}


	public static List<PurchaseModel> TranslatePackages( Consumable c )
	{
		var jsonPackage = PackagesManager.GetPackages ( c.ToString() );

		List<PurchaseModel> cachedModels = new List<PurchaseModel>(); // memory "cache" local scope generation

		foreach( JsonDictionary j in jsonPackage ) {
			var pm = new PurchaseModel(j);

			cachedModels.Add( pm );
		}

		return cachedModels;
	}

	/// <summary>
	/// Handles closing the store - any released or paid credits are 
	/// assured to be reflected at this point and the SaleWindowManager
	/// can take it from here. 
	/// </summary>
	public void HandleStoreClose()
	{
		if ( null == NotificationCenter.DefaultCenter ) {
			D.LogClientError( "CS", "default", null, "NotificationCenter.DefaultCenter is null on store close. This is not cool." );
			return;
		}
		NotificationCenter.DefaultCenter.PostNotification( this, "OnStoreClose" );

		if ( null == SaleWindowManager.Instance ) {
			return;
		}

		if ( null == lastPurchase ) {
			return;
		}

		if ( lastPurchase.ContainsInstruction( PurchaseCommands.Process_Sale ) ) {
			SaleWindowManager.Instance.OnStoreClose( lastPurchase );
		}
	}

	static List<PurchaseModel> cachedCreditsTranslatedPurchaseModels;
}
