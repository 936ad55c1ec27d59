/*
 * Picks one of the current level's theme colours by the chosen ColorTheme, scales its RGB by
 * colorMultiply, and writes it to any UIWidget, renderer material and camera background on this
 * object. It can also set a nearby button's default, disabled, hover and pressed colours from the
 * unscaled theme colour. It runs in Awake when enabled, and again on every enable when onEnable is
 * set; SetColor can be called directly to apply the theme again after the level changes.
 */
using UnityEngine;


/// <summary>
/// Set a UIWidget or a Material Color from the themes provided in the LevelManager
/// </summary>
public class SetColorFromMachineTheme : MonoBehaviour
{

	/// <summary>
	/// Color theme setting, defined by the level (machine) in LevelManager
	/// </summary>
	[Tooltip("Color theme setting, defined by the level (machine) in LevelManager")]
	public ColorTheme colorTheme;

	/// <summary>
	/// Apply to any parent button color scripts, this will set up the hover and disabled states to be simular to the selected color
	/// </summary>
	[Tooltip("Apply to any parent button color scripts, this will set up the hover and disabled states to be simular to the selected color")]
	public bool applyToParentButton;

	/// <summary>
	/// Use the alpha that is already defined on the sprite or widget, ignore the alpha defined in the color theme
	/// </summary>
	[Tooltip("Use the alpha that is already defined on the sprite or widget, ignore the alpha defined in the color theme")]
	public bool preserveAlpha;


	///
	///PRIVATE VARS
	///
	UIWidget widget;

	/// <summary>
	/// Set to true if theme color changes on enable vs just awake
	/// </summary>
	public bool onEnable;

	/// <summary>
	/// Multiply the color by this value, use this to get a brighter or darker shader of the color
	/// </summary>
	[Tooltip("Multiply the color by this value, use this to get a brighter or darker shader of the color")]
	public float colorMultiply = 1f;

	///
	///STANDARD UNITY METHODS
	///

	public void Awake()
	{
		// Awake still runs on a disabled component, so this check skips colouring; the object is
		// then themed only through OnEnable or a direct SetColor call.
		if(enabled == false)
		{
			return;
		}

		SetColor();
	}


	/// <summary>
	/// Set the color directly from CurrentLevel
	/// </summary>
	public void SetColor() 
	{
		// Without a current level there is no theme, so nothing is changed.
		if(LevelManager.CurrentLevel == null)
		{
			return;
		}
		
		Color color;
		// Any theme not matched below gives magenta.
		if (colorTheme == ColorTheme.MachineButtonColor)
			color = LevelManager.CurrentLevel.buttons;
		else if (colorTheme == ColorTheme.ReelColor)
			color = LevelManager.CurrentLevel.reelsBG;
		else if (colorTheme == ColorTheme.MachineLevelColor)
			color = LevelManager.CurrentLevel.machineLevelColor;
		else if (colorTheme == ColorTheme.SpinButtonColor)
			color = LevelManager.CurrentLevel.spinButtonColor;
		else
			color = Color.magenta;

		UIWidget widget = this.GetComponent(typeof(UIWidget)) as UIWidget;

		if (widget) 
		{
			if(preserveAlpha)
			{
				// Keeps the widget's existing alpha instead of the theme's; since this changes
				// color itself, the renderer, camera and button below get that alpha too.
				color.a = widget.color.a;
			}

			// Only RGB is multiplied and alpha is left as is: theme (0.5, 0.4, 0.2) with
			// colorMultiply 1.5 gives (0.75, 0.6, 0.3).
			widget.color = new Color(color.r * colorMultiply, 
			                         color.g * colorMultiply, 
			                         color.b * colorMultiply, 
			                         color.a);
		}

		//New: can also set the color for a mesh
		if(GetComponent<Renderer>() != null)
		{
			// Reading Renderer.material gives this renderer its own material instance, so other
			// renderers sharing the material are not recoloured.
			if(GetComponent<Renderer>().material)
			{
				GetComponent<Renderer>().material.color = new Color(color.r * colorMultiply, 
				                               color.g * colorMultiply, 
				                               color.b * colorMultiply, 
				                               color.a);
			}
		}

		//New: mainly to control background color for bubbles
		if(GetComponent<Camera>() != null)
		{
			GetComponent<Camera>().backgroundColor = new Color(color.r * colorMultiply, 
			                                 color.g * colorMultiply, 
			                                 color.b * colorMultiply, 
			                                 color.a);
 		}

		//Set to hightlight color for button states
		if(applyToParentButton)
		{
			// Looks for a UIButton on the parent, then the grandparent; no higher ancestor is
			// searched.
			UIButton temp_btnColor = transform.parent.GetComponent(typeof(UIButton)) as UIButton;
			if(!temp_btnColor)
			{
				temp_btnColor = transform.parent.parent.GetComponent(typeof(UIButton)) as UIButton;
			}
	
			if(temp_btnColor)
			{
				// Button states use the theme colour without colorMultiply; the other three states
				// are shifted from it through HSBColor.ChangeHSB.
				temp_btnColor.defaultColor = color;
				temp_btnColor.disabledColor = HSBColor.ChangeHSB(color, 0f, 0.9f, 0.6f);
				temp_btnColor.hover = HSBColor.ChangeHSB(color, 0f, 1.5f, 1.5f);
				temp_btnColor.pressed = HSBColor.ChangeHSB(color, 0.05f, 1.5f, 1.5f);
			}
		}
	}

	
	void OnEnable()
	{
		// When onEnable is set, the theme is applied again on every enable, after the Awake pass.
		if(onEnable)
			SetColor();
	}
}
