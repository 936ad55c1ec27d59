/*
 * A feature hands its callbacks to BindToFeature and then calls ShowMultiplierWheel, which sets
 * the multiplier to 1 and the reward to the bound amount, then opens MultiplierWheelWindow. The
 * window reads its labels through the internal properties and calls Spin. When the window is
 * switched off it calls Close, which passes the reward and multiplier to the closed callback and
 * clears the binding. All state is static, so one feature is bound at a time and a later bind
 * replaces the earlier one.
 */
using System;
using System.Collections;

// The multiplier wheel that a feature (a big win, the Queen's Favor) binds its prize to: spinning multiplies the
// prize, and closing the wheel hands the prize back to the feature.
public static class MultiplierWheelManager
{
	public const int minLevelValue = 10;

	// The wheel's multipliers and their weights.
	static readonly int[] MULTIPLIERS = { 2, 3, 5, 10 };
	/// <summary>
	/// Paired by index with MULTIPLIERS, so both arrays must keep the same length; these weights
	/// sum to 100.
	/// </summary>
	static readonly int[] WEIGHTS = { 50, 30, 15, 5 };

	public static decimal LastMultiplierValue { get; private set; }

	private static Func<string> featureName;
	private static Func<string> featureWinType;
	private static Func<decimal> initialAmount;
	private static Action<Hashtable> onClosed;
	private static Action<Hashtable> onSpun;
	private static Func<bool> showCollection;
	private static decimal reward;

	public static void BindToFeature(Func<string> name, Func<string> winType, Func<decimal> amount, Action<Hashtable> closed, Action<Hashtable> spun, Func<bool> collection = null)
	{
		featureName = name;
		featureWinType = winType;
		initialAmount = amount;
		onClosed = closed;
		onSpun = spun;
		showCollection = collection;
	}

	public static void UnbindToFeature(Func<string> name, Func<string> winType, Func<decimal> amount, Action<Hashtable> closed, Action<Hashtable> spun, Func<bool> collection = null)
	{
		// Only the closed callback is compared, so a feature unbinding after another feature has
		// bound leaves that newer binding in place.
		if (onClosed == closed)
		{
			BindToFeature(null, null, null, null, null, null);
		}
	}

	public static void ShowMultiplierWheel()
	{
		LastMultiplierValue = 1;
		// Until Spin runs, Close reports this unmultiplied amount with multiplier 1, which is what
		// collecting without a spin hands back.
		reward = InitialAmount;
		ConnectionlessPopupManager.EnableWindow<MultiplierWheelWindow>(2);
	}

	internal static string FeatureName
	{
		get { return featureName != null ? featureName() : string.Empty; }
	}

	internal static string FeatureWinType
	{
		get { return featureWinType != null ? featureWinType() : string.Empty; }
	}

	internal static decimal InitialAmount
	{
		get { return initialAmount != null ? initialAmount() : 0; }
	}

	internal static bool ShowsCollection
	{
		get { return showCollection != null && showCollection(); }
	}

	internal static decimal Spin()
	{
		RandomSet wheel = new RandomSet();
		for (int i = 0; i < MULTIPLIERS.Length; i++)
		{
			wheel.add(MULTIPLIERS[i], WEIGHTS[i]);
		}
		LastMultiplierValue = wheel.roll();
		// The amount callback is queried again here; for example, 5000 with a roll of 3 gives a
		// reward of 15000.
		reward = InitialAmount * LastMultiplierValue;
		if (onSpun != null)
		{
			onSpun(new Hashtable { { "newreward", reward }, { "multiplier", LastMultiplierValue } });
		}
		return reward;
	}

	// False when no feature was bound.
	internal static bool Close()
	{
		// The callback is taken before the binding is cleared, so a bind made inside the callback
		// is not wiped out afterwards.
		Action<Hashtable> closed = onClosed;
		BindToFeature(null, null, null, null, null, null);
		if (closed == null)
		{
			return false;
		}
		closed(new Hashtable { { "newreward", reward }, { "multiplier", LastMultiplierValue } });
		return true;
	}
}
