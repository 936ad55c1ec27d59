/*
 * Drives the text and glow overlay drawn on a reel symbol when it turns into a special symbol. On
 * the reel symbol's "OnSymbolChanged" event it picks sprites named after the symbol with "-text",
 * "-text-glow" and "-symbol-glow" suffixes. It swaps to a size-matched jackpot atlas for "jp",
 * tints the glows by symbol type and replays the text animation. Awake captures the original
 * atlas, text depth and tweeners that the handler and SetColors rely on. The component switches
 * itself off when the level disables special-symbol effects.
 */
using UnityEngine;

public class SpecialSymbolAnimation : MonoBehaviour
{
	/// <summary>
	/// Glow tints for each symbol kind. SetupCustomMachineColors can replace them per machine.
	/// </summary>
	[System.Serializable]
	public class SpecialSymbolColors
	{
		public Color jpGlowColor = new Color(0.8f, 0.8f, 0.5f);

		public Color boGlowColor = new Color(1f, 0.1f, 0.1f);

		public Color scGlowColor = new Color(1f, 0.8f, 0.5f);

		public Color wiGlowColor = new Color(1f, 0.7f, 0.5f);
	}

	public ReelSymbol reelSymbol;

	public UISprite symbolSprite;

	public UISprite symbolSpriteGlow;

	public Transform textRoot;

	public UISprite textSprite;

	public UISprite textGlowSprite;

	public UISprite textShadowSprite;

	private TweenColor textGlowSpriteTweener;

	private TweenColor symbolGlowTweener;

	public Animation textAnimation;

	public SpecialSymbolColors defaultColors;

	public UIAtlas jackpotSpecialSymbolAtlas200x200;

	public UIAtlas jackpotSpecialSymbolAtlas250x200;

	public UIAtlas jackpotSpecialSymbolAtlas200x150;

	private UIAtlas jackpotFXAtlas;

	private UIAtlas originalAtlas;

	private float textRootOriginalZ;

	/// <summary>
	/// Starts as "bo" so that SetColors in Start has a name before any symbol change arrives.
	/// </summary>
	private string symbolName = "bo";

	private void Awake()
	{
		if (!LevelManager.CurrentLevel.useSpecialSymbolFX)
		{
			base.enabled = false;
			NGUITools.SetActive(base.gameObject, false);
			return;
		}
		if (reelSymbol)
		{
			this.AddEventListener("OnSymbolChanged", reelSymbol, OnSymbolChanged);
		}
		// The tweeners are added here if they are missing, so SetColors always has one to reset
		// and play.
		textGlowSpriteTweener = textGlowSprite.transform.GetOrAddComponent<TweenColor>();
		symbolGlowTweener = symbolSpriteGlow.transform.GetOrAddComponent<TweenColor>();
		// Captured before any symbol change so ToggleJackpotAtlas can restore the atlas and text
		// depth after a jackpot symbol.
		originalAtlas = symbolSprite.atlas;
		textRootOriginalZ = textRoot.localPosition.z;
		DetectSymbolResolution();
	}

	private void Start()
	{
		// With no ReelsManager, scale and colors are left as they are.
		if (!MonoSingleton<ReelsManager>.Instance)
		{
			return;
		}
		LevelDefinition currentLevel = LevelManager.CurrentLevel;
		base.transform.localScale = new Vector3(currentLevel.symbolScale, currentLevel.symbolScale, currentLevel.symbolScale);
		SetupCustomMachineColors(false);
		SetColors();
	}

	public void SetupCustomMachineColors(bool applyNow)
	{
		// Each call takes the level's color for the symbol and falls back to the current value.
		defaultColors.boGlowColor = LevelManager.CurrentLevel.GetSpecialSymbolColor("bo", defaultColors.boGlowColor);
		defaultColors.wiGlowColor = LevelManager.CurrentLevel.GetSpecialSymbolColor("wi", defaultColors.wiGlowColor);
		defaultColors.scGlowColor = LevelManager.CurrentLevel.GetSpecialSymbolColor("sc", defaultColors.scGlowColor);
		defaultColors.jpGlowColor = LevelManager.CurrentLevel.GetSpecialSymbolColor("jp", defaultColors.jpGlowColor);
		if (applyNow)
		{
			SetColors();
		}
	}

	private void OnDisable()
	{
		textAnimation.Stop();
		ResetRewindAnimation();
	}

	private void OnDestroy()
	{
		if (reelSymbol && reelSymbol.gameObject)
		{
			this.RemoveEventListener("OnSymbolChanged", reelSymbol, OnSymbolChanged);
		}
	}

	private void OnSymbolChanged(IEventObject aEvent)
	{
		symbolName = reelSymbol.sprite.spriteName;
		// Runs before the sprite lookups below, so "jp" is looked up in the jackpot atlas and
		// every other name in the original one.
		ToggleJackpotAtlas(symbolName == "jp");
		// Line symbols hide the whole overlay.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.IsLineSymbol(symbolName))
		{
			SetEffectActive(false);
			return;
		}
		bool flag = true;
		// On ThunderBuffalo, wild symbols show their text and animation only during free spins.
		// Their symbol and glow sprites are still shown.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.ThunderBuffalo && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.IsWild(symbolName))
		{
			flag = (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == SlotMachine.SpinType.FREESPIN);
		}
		SetEffectActive(flag, true);
		// Each part is shown only if the atlas has a sprite with that suffix. The shadow reuses
		// the text-glow check, and the plain symbol sprite follows the symbol-glow check.
		bool flag2 = textSprite.atlas.GetSprite(symbolName + "-text") != null;
		bool flag3 = textSprite.atlas.GetSprite(symbolName + "-text-glow") != null;
		bool flag4 = textSprite.atlas.GetSprite(symbolName + "-symbol-glow") != null;
		NGUITools.SetActive(textSprite.gameObject, flag2);
		NGUITools.SetActive(textGlowSprite.gameObject, flag3);
		NGUITools.SetActive(textShadowSprite.gameObject, flag3);
		NGUITools.SetActive(symbolSpriteGlow.gameObject, flag4);
		NGUITools.SetActive(symbolSprite.gameObject, flag4);
		// When none of the three sprites exist, sprite names and colors are left unchanged.
		if (!flag2 && !flag3 && !flag4)
		{
			return;
		}
		// Text sprite names are updated only when the text is meant to show.
		if (flag)
		{
			textSprite.spriteName = symbolName + "-text";
			textSprite.MakePixelPerfect();
			textGlowSprite.spriteName = symbolName + "-text-glow";
			textGlowSprite.MakePixelPerfect();
			textShadowSprite.spriteName = symbolName + "-text-glow";
			textShadowSprite.MakePixelPerfect();
		}
		symbolSprite.spriteName = symbolName;
		symbolSprite.MakePixelPerfect();
		symbolSpriteGlow.spriteName = symbolName + "-symbol-glow";
		symbolSpriteGlow.MakePixelPerfect();
		SetColors();
		bool isPreHighlighting = MonoSingleton<ReelsManager>.Instance.isPreHighlighting;
		// The text animation restarts from its first frame unless the reels are pre-highlighting.
		if (flag && !isPreHighlighting)
		{
			ResetRewindAnimation();
			textAnimation.Play();
		}
	}

	private void ResetRewindAnimation()
	{
		// Sampling at time 0 puts the text back in the clip's starting pose.
		textAnimation.clip.SampleAnimation(textRoot.gameObject, 0f);
	}

	private void ToggleJackpotAtlas(bool state)
	{
		textSprite.atlas = (state ? jackpotFXAtlas : originalAtlas);
		textGlowSprite.atlas = (state ? jackpotFXAtlas : originalAtlas);
		symbolSpriteGlow.atlas = (state ? jackpotFXAtlas : originalAtlas);
		// Jackpot text moves 200 units toward negative z from its saved depth, so an original z of
		// 0 becomes -200. Other symbols get the saved depth back.
		textRoot.localPosition = new Vector3(textRoot.localPosition.x, textRoot.localPosition.y, (!state) ? textRootOriginalZ : (textRootOriginalZ + -200f));
	}

	private void SetColors()
	{
		Color symbolColor = GetSymbolColor(symbolName);
		// Only the text glow takes the symbol color as its start value. The symbol glow tween
		// replays from whatever start value it already has.
		textGlowSpriteTweener.Reset();
		textGlowSpriteTweener.from = symbolColor;
		textGlowSpriteTweener.Play(true);
		symbolGlowTweener.Reset();
		symbolGlowTweener.Play(true);
	}

	private void DetectSymbolResolution()
	{
		LevelDefinition currentLevel = LevelManager.CurrentLevel;
		// Width is checked first, so a 250-wide level gets the 250x200 atlas whatever its height.
		// Any other level that is 150 high gets 200x150, and the rest get 200x200.
		if (currentLevel.symbolWidth == 250)
		{
			jackpotFXAtlas = jackpotSpecialSymbolAtlas250x200;
		}
		else if (currentLevel.symbolHeight == 150)
		{
			jackpotFXAtlas = jackpotSpecialSymbolAtlas200x150;
		}
		else
		{
			jackpotFXAtlas = jackpotSpecialSymbolAtlas200x200;
		}
	}

	private void SetEffectActive(bool state)
	{
		NGUITools.SetActive(textRoot.gameObject, state);
		NGUITools.SetActive(symbolSprite.gameObject, state);
		NGUITools.SetActive(symbolSpriteGlow.gameObject, state);
	}

	/// <summary>
	/// Lets the text show or hide apart from the symbol and its glow.
	/// </summary>
	private void SetEffectActive(bool textState, bool spriteGlowState)
	{
		NGUITools.SetActive(textRoot.gameObject, textState);
		NGUITools.SetActive(symbolSprite.gameObject, spriteGlowState);
		NGUITools.SetActive(symbolSpriteGlow.gameObject, spriteGlowState);
	}

	public Color GetSymbolColor(string symbolName)
	{
		if (symbolName == SlotMachine.SYMBOL_JACKPOT)
		{
			return defaultColors.jpGlowColor;
		}
		// Special and free-spin symbols share the "bo" tint. Unknown names get white.
		if (symbolName == SlotMachine.SYMBOL_SPECIAL || symbolName == SlotMachine.SYMBOL_FREESPIN)
		{
			return defaultColors.boGlowColor;
		}
		if (symbolName == SlotMachine.SYMBOL_WILD)
		{
			return defaultColors.wiGlowColor;
		}
		if (symbolName == SlotMachine.SYMBOL_SCATTER)
		{
			return defaultColors.scGlowColor;
		}
		return Color.white;
	}
}
