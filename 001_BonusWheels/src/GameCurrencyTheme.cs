/*
 * Holds the visual and formatting settings for the main store currency as a ScriptableObject
 * asset: number format, currency type and display name, a coin-stack sprite prefab, particle
 * materials and mesh, a tint color, a sprite name format and textures ordered by scale. Most
 * getters return the serialized value directly. Where a required asset is missing they log an
 * error, naming the currency type read from App.Configuration.storeConfig.CurrencyTheme, and still
 * return the null. GetCurrencySpriteSuffix also reads that configured theme rather than this
 * instance's field.
 */
using System;
using UnityEngine;

[Serializable]
public class GameCurrencyTheme : ScriptableObject
{
  public string MainCurrencyPrettyName
  {
    get
    {
      // An empty name falls back to the enum member's name and is written back into the field, so
      // Coins yields "Coins" and later reads skip the conversion.
      if (string.IsNullOrEmpty(mainCurrencyPrettyName))
      {
        mainCurrencyPrettyName = mainCurrencyType.ToString();
      }
      return mainCurrencyPrettyName;
    }
  }

  [Header("Currency:")]
  [SerializeField]
  string NumberFormat = "#,##0.00";

  public StoreCurrencySprites mainCurrencyType = StoreCurrencySprites.Coins;

  [SerializeField]
  string mainCurrencyPrettyName = string.Empty;

  [SerializeField]
  [Tooltip("Plug the prefab you would like to see used by GeneralCoinStacks (coinFlat/creditFlat/etc)")]
  UISprite currencyFlatPrefab;

  [SerializeField]
  Material currencyParticleMaterial2D;

  [SerializeField]
  Material currencyParticleMaterial3D;

  [SerializeField]
  Material ticketParticleMaterial2D;

  [SerializeField]
  Mesh currencyParticleMesh;

  [SerializeField]
  Color currencyColor = Color.white;

  [SerializeField]
  string atlasSpriteNameFormat = "sprite_store_credits_{0}_something";

  [SerializeField]
  Texture2D[] currencyTextures;

  public UIAtlas atlas;

  public UISprite GetCurrencyStackPrefab()
  {
    // This only logs; the null is still returned, so callers must handle a missing prefab
    // themselves. The material and mesh getters below follow the same pattern.
    if (currencyFlatPrefab == null)
    {
      Debug.LogError("Did not find " + App.Configuration.storeConfig.CurrencyTheme.mainCurrencyType + " Prefab defined in GameCurrencyTheme", this);
    }

    return currencyFlatPrefab;
  }

  public Material GetParticleMaterial2D()
  {
    if (currencyParticleMaterial2D == null)
    {
      Debug.LogError("No currency 2D material found for " + App.Configuration.storeConfig.CurrencyTheme.mainCurrencyType + " - check the GameCurrencyTheme", this);
    }

    return currencyParticleMaterial2D;
  }

  public Material GetParticleMaterial3D()
  {
    if (currencyParticleMaterial3D == null)
    {

      Debug.LogError("No currency 3D material found for " + App.Configuration.storeConfig.CurrencyTheme.mainCurrencyType + " - check the GameCurrencyTheme", this);
    }

    return currencyParticleMaterial3D;
  }

  public Material GetTicketMaterial2D()
  {
    if (ticketParticleMaterial2D == null)
    {
      Debug.LogError("No currency 2D material found for ticketParticleMaterial2D");
    }

    return ticketParticleMaterial2D;
  }

  public Mesh GetParticleMesh()
  {
    if (currencyParticleMesh == null)
    {
      Debug.LogError("No currency mesh found for " + App.Configuration.storeConfig.CurrencyTheme.mainCurrencyType + " - check the GameCurrencyTheme", this);
    }

    return currencyParticleMesh;
  }

  public Color GetCurrencyColor()
  {
    return currencyColor;
  }

  public Texture2D GetCurrencyTexture(int scale)
  {
    // An empty array logs and returns null. The length check assumes the array itself exists.
    if (currencyTextures.Length < 1)
    {
      Debug.LogError("No Currency Textures defined in " + this.name + " - check GameCurrencyTheme", this);
      return null;
    }

    // Scale is 1-based and clamped to the array. With three textures, scale 1 gives index 0, scale
    // 5 gives the last texture, and scale 0 or below gives the first.
    int index = scale - 1;

    if (index >= currencyTextures.Length)
    {
      return currencyTextures[currencyTextures.Length - 1];
    }
    else if (index < 0)
    {
      return currencyTextures[0];
    }

    return currencyTextures[index];
  }

  public string GetCurrencySpriteName(int scale)
  {
    // The scale replaces {0} in the format. With the default format, scale 2 gives
    // "sprite_store_credits_2_something".
    return string.Format(atlasSpriteNameFormat, scale.ToString());
  }

  public string GetCurrencySpriteSuffix()
  {
    // Credits and any type without a case get no suffix; the other types get a fixed suffix.
    switch (App.Configuration.storeConfig.CurrencyTheme.mainCurrencyType)
    {
      case StoreCurrencySprites.Credits:
        return string.Empty;
      case StoreCurrencySprites.Coins:
        return "_gold";
      case StoreCurrencySprites.Chips:
        return "_chips";
      case StoreCurrencySprites.Cash:
        return "_cash";
      case StoreCurrencySprites.GoldChips:
        return "_goldChips";

      default:
        return string.Empty;

    }
  }

  public string GetNumberFormat()
  {
    // This is a .NET custom numeric format. The default "#,##0.00" renders 1234.5 as "1,234.50",
    // with separators depending on the current culture.
    return NumberFormat;
  }
}
