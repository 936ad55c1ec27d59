using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using pririto.storage;
using UnityEngine;

// The store's packages by kind ("credits", "recoup", "wheel"), cheapest first, from the text asset store/packages:
// each with its id, price and rewards. A package read here also carries its kind ("type") and its size in its kind
// ("scale", 1 for the cheapest).
public static class PackagesManager
{
	public const string PACKAGES_PATH = "store/packages";
	private const string CREDITS = "credits";
	private const string RECOUP = "recoup";

	private static JsonDictionary data;

	private static JsonDictionary Data
	{
		get
		{
			if (data == null)
			{
				data = new JsonDictionary(Json.Deserialize(Resources.Load<TextAsset>(PACKAGES_PATH).text) as IDictionary);
			}
			return data;
		}
	}

	public static List<JsonDictionary> GetPackages(string type)
	{
		List<object> list = Data.getList(type) ?? new List<object>();
		List<JsonDictionary> packages = new List<JsonDictionary>();
		for (int i = 0; i < list.Count; i++)
		{
			JsonDictionary package = new JsonDictionary(list[i] as IDictionary);
			package["type"] = type;
			package["scale"] = i + 1;
			packages.Add(package);
		}
		return packages;
	}

	public static JsonDictionary GetPackageByIndex(string type, int index)
	{
		List<JsonDictionary> packages = GetPackages(type);
		return packages.Count == 0 ? null : packages[Mathf.Clamp(index, 0, packages.Count - 1)];
	}

	public static JsonDictionary GetPackageById(string id)
	{
		return Data.Keys.SelectMany(GetPackages).FirstOrDefault(p => p.getString("id") == id);
	}

	public static decimal GetTotalAmountByPackage(JsonDictionary package, string reward)
	{
		return package == null ? 0m : package.getDecimal(reward);
	}

	public static decimal GetCreditsAmountByIndex(string type, int index)
	{
		return GetTotalAmountByPackage(GetPackageByIndex(type, index), CREDITS);
	}

	// Credits that a dollar buys in the cheapest credits package.
	public static float GetAmountPerUnitSpent()
	{
		JsonDictionary cheapest = GetPackageByIndex(CREDITS, 0);
		return cheapest == null ? 0f : cheapest.getFloat(CREDITS) / cheapest.getFloat("price");
	}

	// The recoup packages of a game's package prefix ("slots" for "slots_recoup1"); "quantity" is in $1.99 packs.
	public static List<Dictionary<string, object>> GetRecoupYourLossesPackages(string package)
	{
		List<Dictionary<string, object>> packages = new List<Dictionary<string, object>>();
		foreach (JsonDictionary recoup in GetPackages(RECOUP).Where(p => p.getString("id", string.Empty).StartsWith(package + "_")))
		{
			recoup["quantity"] = recoup.getFloat("quantity");
			packages.Add(recoup);
		}
		return packages;
	}
}
