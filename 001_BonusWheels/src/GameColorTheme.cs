/*
 * Holds one game's UI theme as a ScriptableObject asset: colors, text styles, sprite names, border
 * insets, atlases and scratch card textures. Callers share one static instance through
 * currentGameColorTheme. It is loaded on first read from the asset "ColorTheme_" plus the
 * configured game path name, and FlushStatics drops it so the next read loads it again. GetColor,
 * GetTextEffectColor and GetTextColorSetting turn a GameColorThemeSettings value into a field
 * through a switch. For a value a switch does not handle, they log and return white, or titleText
 * in the case of GetTextColorSetting.
 */
using System;
using UnityEngine;

[Serializable]
public class GameColorTheme : ScriptableObject
{
  /*	Usage:
   * UIElements should reference the colors via the GameColorTheme.currentGameColorTheme static variable. Do not store a copy!
   * If you would like to set a gameobject's color to one of the theme colors, please use the UIThemeElement component.
   * For components that have color options (Texturehelpers), a single UIThemeElement is allowed to manage multiple behaviours.
   * If you need to set the colors dynamically (More complex switching operations for example), it's best to save a copy of 
   * the themes in a 'colortheme switch' class, and have the switch class manage resolving the "current" game theme, and 
   * applying those colors when a switch is requested.
   */
  [NonSerialized]
  static GameColorTheme _currentGameColorTheme;

  public static GameColorTheme currentGameColorTheme
  {
    get
    {
      // The null check runs on every read. If LoadGameColorTheme found no asset, the field stays
      // null, so each later read tries the load again and logs its warning again.
      if (_currentGameColorTheme == null)
      {
        _currentGameColorTheme = LoadGameColorTheme(SlotsApp.getConfig().appConfig.gamePathName);
      }
      
      return _currentGameColorTheme;
    }
  }

  [Header("Buttons")]
  public Color buttonDefault = new Color(0.04f, 1.0f, 0.58f);
  public Color buttonSecondary = new Color(0.0f, 1.0f, 1.0f);
  public Color buttonImportant = new Color(0.0f, 1.0f, 1.0f);
  public TextColorSetting buttonDefaultText;
  public TextColorSetting buttonSecondaryText;
  public TextColorSetting buttonImportantText;
  public bool useButtonBevelOverlay = true;
  /// <summary>
  /// This field is private and has no SerializeField, so Unity neither shows nor saves it. Nothing
  /// shown here assigns it, so GetColor returns this opaque white for ButtonBevelOverlay.
  /// </summary>
  Color buttonBevelOverlay = new Color(1.0f, 1.0f, 1.0f, 1.0f);
  public string buttonSpriteName = "sliced_btn_fill_bg";
  public string buttonBevelOverlaySprite = "sliced_btn_overlay";
  public BorderSettings buttonFillAdjust;
  public BorderSettings buttonOverlayBorder;

  public Color trough = Color.white;
  public string troughSpriteName = "box_trough";

  public Color windowTop = new Color(0.05f, 0.23f, 0.29f);
  public Color windowBottom = new Color(0.2f, 0.43f, 0.49f);
  public string windowSpriteName = "sliced_window_fill_bg";
  /// <summary>
  /// A Header is drawn above the field that follows it, so the window gradient colors and sprite
  /// name above appear in the inspector under the Buttons group.
  /// </summary>
  [Header("Window")]
  public TextColorSetting titleText;
  public TextColorSetting descriptionText;
  public TextColorSetting subtext;
  public bool useBevelOverlayOnWindow = true;
  Color windowBevelOverlay = new Color(1.0f, 1.0f, 1.0f, 1.0f);
  public string windowBevelOverlaySprite = "button_white03_overlay";
  public BorderSettings windowOverlayBorder;

  /// <summary>
  /// HideInInspector only hides the field; the value is still serialized. GetColor returns
  /// windowSolid for the Window setting, while the gradient colors are reached only through
  /// WindowGradientTop and WindowGradientBottom.
  /// </summary>
  [HideInInspector]
  public Color windowSolid = new Color(0.0f, 0.13f, 0.16f);
  [HideInInspector]
  public Color windowBackground = new Color(0.0f, 0.0f, 0.0f, 0.5f);

  [Header("VIP")]
  public Color VIP = new Color(0.46f, 0.149f, 0.717f, 1.0f);
  public Color VIPBackground = new Color(0.46f, 0.149f, 0.717f, 1.0f);
  public Color VIPWindow = new Color(0.46f, 0.149f, 0.717f, 1.0f);
  public Color VIPLight = new Color(0.46f, 0.149f, 0.717f, 1.0f);


  [Header("Scratch card:")]
  public Texture ScratchCardTexture;
  public Texture ScratchLayerTexture;

  [Header("Misc")]
  public Color playerXPFill = new Color(0.0f, 1.0f, 0.56f);

  [Header("Atlases")]
  public UIAtlas gameLogos;
  public UIAtlas avatarsAtlas;

  /// <summary>
  /// The popup limits the inspector choice to "Default" or "_gold". GetSpriteSuffix turns "Default"
  /// into an empty string.
  /// </summary>
  [Popup("Default","_gold")]
  [SerializeField]
  string spriteSuffix = "Default";

  /// <summary>
  /// Members are numbered implicitly in declaration order, so inserting one before the end
  /// renumbers every member after it. None, SpecialOverlay and SpinButton have no case in any of
  /// the three lookup methods, so they always reach the default branch.
  /// </summary>
  public enum GameColorThemeSettings
  {
    None,
    ButtonDefault,
    ButtonImportant,
    Trough,
    Window,
    WindowBackground,
    VIP,
    VIPBackground,
    VIPWindow,
    VIPLight,
    ButtonBevelOverlay,
    WindowBevelOverlay,
    SpecialOverlay,
    PlayerExprienceBar,
    SpinButton,
    ButtonSecondary,
    TitleText,
    DescriptionText,
    Subtext,
    WindowGradientTop,
    WindowGradientBottom  
  }

  [Serializable]
  public class TextColorSetting
  {
    public Color color = Color.white;
    public UILabel.Effect effect;
    /// <summary>
    /// The default effect color is a dark grey at 25% alpha, and effects are offset by one unit on
    /// each axis.
    /// </summary>
    public Color effectColor = new Color(0.25f, 0.25f, 0.25f, 0.25f);
    public Vector2 effectDistance = new Vector2(1.0f, 1.0f);
    public int maxFontScale;
  }

  [Serializable]
  public class BorderSettings
  {
    /// <summary>
    /// Field initializers run before this body, so values passed here replace the default of 2 and
    /// the zero offset.
    /// </summary>
    public BorderSettings(int borderLeft, int borderRight, int borderTop, int borderBottom, Vector3 borderPositionOffset)
    {
      left = borderLeft;
      right = borderRight;
      top = borderTop;
      bottom = borderBottom;
      positionOffset = borderPositionOffset;
    }

    public Vector3 positionOffset = new Vector3(0.0f, 0.0f, 0.0f);
    [Tooltip("Number of pixels to offset from left")]
    public int left = 2;
    [Tooltip("Number of pixels to offset from right")]
    public int right = 2;
    [Tooltip("Number of pixels to offset from top")]
    public int top = 2;
    [Tooltip("Number of pixels to offset from bottom")]
    public int bottom = 2;
  }

  public string GetSpriteSuffix()
  {
    // Returning an empty string for "Default" lets callers append the result to a sprite name
    // unchanged: "btn" stays "btn", and with "_gold" it becomes "btn_gold".
    if (spriteSuffix == "Default")
      return string.Empty;

    return spriteSuffix;
  }

  public Color GetColor(GameColorThemeSettings colorSetting)
  {

    // Text settings such as TitleText, as well as SpecialOverlay, SpinButton and None, have no
    // case here. They log a warning and return opaque white.
    switch (colorSetting)
    {
      case GameColorThemeSettings.ButtonDefault:
        return buttonDefault;
      case GameColorThemeSettings.ButtonSecondary:
        return buttonSecondary;
      case GameColorThemeSettings.ButtonImportant:
        return buttonImportant;
      case GameColorThemeSettings.Trough:
        return trough;
      case GameColorThemeSettings.Window:
        return windowSolid;
      case GameColorThemeSettings.WindowGradientTop:
        return windowTop;
      case GameColorThemeSettings.WindowGradientBottom:
        return windowBottom;
      case GameColorThemeSettings.WindowBackground:
        return windowBackground;
      case GameColorThemeSettings.VIP:
        return VIP;
      case GameColorThemeSettings.VIPBackground:
        return VIPBackground;
      case GameColorThemeSettings.VIPWindow:
        return VIPWindow;
      case GameColorThemeSettings.VIPLight:
        return VIPLight;
      case GameColorThemeSettings.ButtonBevelOverlay:
        return buttonBevelOverlay;
      case GameColorThemeSettings.WindowBevelOverlay:
        return windowBevelOverlay;
      case GameColorThemeSettings.PlayerExprienceBar:
        return playerXPFill;
      default:
        Debug.LogWarning("Color not implemented? GameColorThemeSettings." + colorSetting.ToString());
        return Color.white;
    }
  }

  public Color GetTextEffectColor(GameColorThemeSettings colorSetting, bool getEffectColor = false)
  {

    // When getEffectColor is true, the style's effectColor is returned; otherwise its main color
    // is returned. Window, WindowBackground, VIP and VIPBackground all resolve to titleText here,
    // and Trough resolves to descriptionText.
    switch (colorSetting)
    {
      case GameColorThemeSettings.ButtonDefault:
        return getEffectColor ? buttonDefaultText.effectColor : buttonDefaultText.color;
      case GameColorThemeSettings.ButtonSecondary:
        return getEffectColor ? buttonSecondaryText.effectColor : buttonSecondaryText.color;
      case GameColorThemeSettings.ButtonImportant:
        return getEffectColor ? buttonImportantText.effectColor : buttonImportantText.color;
      case GameColorThemeSettings.Trough:
        return getEffectColor ? descriptionText.effectColor : descriptionText.color;
      case GameColorThemeSettings.Window:
        return getEffectColor ? titleText.effectColor : titleText.color;
      case GameColorThemeSettings.WindowBackground:
        return getEffectColor ? titleText.effectColor : titleText.color;
      case GameColorThemeSettings.VIP:
        return getEffectColor ? titleText.effectColor : titleText.color;
      case GameColorThemeSettings.VIPBackground:
        return getEffectColor ? titleText.effectColor : titleText.color;
      case GameColorThemeSettings.TitleText:
        return getEffectColor ? titleText.effectColor : titleText.color;
      case GameColorThemeSettings.DescriptionText:
        return getEffectColor ? descriptionText.effectColor : descriptionText.color;
      case GameColorThemeSettings.Subtext:
        return getEffectColor ? subtext.effectColor : subtext.color;
      default:
        Debug.LogWarning("Text Effect Color not implemented? GameColorThemeSettings." + colorSetting.ToString());
        return Color.white;
    }
  }

  public TextColorSetting GetTextColorSetting(GameColorThemeSettings colorSetting)
  {

    // Some mappings differ from GetTextEffectColor. WindowBackground gives subtext, and VIP and
    // VIPBackground give descriptionText, while GetTextEffectColor gives titleText colors for all
    // three.
    switch (colorSetting)
    {
      case GameColorThemeSettings.ButtonDefault:
        return buttonDefaultText;
      case GameColorThemeSettings.ButtonSecondary:
        return buttonSecondaryText;
      case GameColorThemeSettings.ButtonImportant:
        return buttonImportantText;
      case GameColorThemeSettings.Trough:
        return descriptionText;
      case GameColorThemeSettings.Window:
        return titleText;
      case GameColorThemeSettings.WindowBackground:
        return subtext;
      case GameColorThemeSettings.VIP:
        return descriptionText;
      case GameColorThemeSettings.VIPBackground:
        return descriptionText;
      case GameColorThemeSettings.TitleText:
        return titleText;
      case GameColorThemeSettings.DescriptionText:
        return descriptionText;
      case GameColorThemeSettings.Subtext:
        return subtext;
      default:
        // This uses Debug.Log rather than LogWarning, and it returns titleText so the caller
        // always gets a usable style object.
        Debug.Log("Warning: Text setting not implemented for GameColorThemeSettings." + colorSetting.ToString());
        return titleText;
    }

  }

  //Load the color theme asset for the given game. 
  public static GameColorTheme LoadGameColorTheme(string gameName)
  {
		// when dealing with the umbrella app we want to load the original appconfig ui instead
		if(gameName == "Umbrella"){
			gameName = App.Configuration.appConfig.gamePathName;
		}
    // The result goes straight into the shared cache. A direct call therefore replaces the theme
    // every caller sees, and a failed load clears it.
    _currentGameColorTheme = SlotsResources.Load<GameColorTheme>("ColorTheme_" + gameName, ".asset", true);

    if (_currentGameColorTheme == null)
    {
      //If we missed a color theme for a production game, something may have gone wrong in the asset checks.
      Debug.LogWarning("Color theme not found: game/" + gameName + "/ColorTheme_" + gameName);
    }

    return _currentGameColorTheme;
  }

  /// <summary>
  /// Clearing the cache makes the next currentGameColorTheme read reload the asset using whatever
  /// game path the configuration reports at that time.
  /// </summary>
  public static void FlushStatics()
  {
    _currentGameColorTheme = null;
  }
}
