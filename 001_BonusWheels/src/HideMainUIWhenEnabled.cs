/*
 * Hides parts of the main UI while this object is enabled, and can bring them back when it is
 * disabled. OnEnable picks a GameControlUI call from whatToHide and the current scene. It can also
 * fade a custom panel to transparent over one second and hide every UIJackpot, and it always hides
 * every HideWithMainMenu. OnDisable mirrors each step with the matching show call, but only when
 * showAgainWhenDisabled is set. Top and Bottom act only in the game scene, so the two handlers
 * must be changed together.
 */
using UnityEngine;

public class HideMainUIWhenEnabled : MonoBehaviour
{
	public enum HideUI
	{
		All,
		Top,
		Bottom
	};

	/// <summary>
	/// Read by both OnEnable and OnDisable, so changing it while enabled makes OnDisable restore a
	/// different part than was hidden.
	/// </summary>
	public HideUI whatToHide;

    [Tooltip("Custom Panel to fade in and out while this object is enabled")]
    public UIPanel hideCustomPanel;
    /// <summary>
    /// Applies in both directions: hides all UIJackpot instances on enable and shows them on
    /// disable.
    /// </summary>
    public bool tellJackpotsToHide;
	
    /// <summary>
    /// When false, OnDisable returns before any step, so the main UI, the custom panel, the
    /// jackpots and the HideWithMainMenu objects all stay hidden.
    /// </summary>
    public bool showAgainWhenDisabled;

    void OnEnable()
    {
		switch (whatToHide)
		{
		case HideUI.All:
			if (Game.currentScene == Game.GameScenes.mainmenu)
            {
				GameControlUI.Instance.HideMainMenuUI();
	        }
            else if (Game.currentScene == Game.GameScenes.game)
            {
				GameControlUI.Instance.HideAllControls();
            }
			break;

		// In the main menu scene Top and Bottom do nothing; only the game scene has status bars to
		// hide.
		case HideUI.Top:
			if (Game.currentScene == Game.GameScenes.mainmenu)
            {
	        }
            else if (Game.currentScene == Game.GameScenes.game)
            {
				GameControlUI.Instance.HideStatusBar(ToggleStatusBarBase.ControlsType.TopStatusBar);
            }
			break;

		case HideUI.Bottom:
			if (Game.currentScene == Game.GameScenes.mainmenu)
            {
	        }
            else if (Game.currentScene == Game.GameScenes.game)
            {
				GameControlUI.Instance.HideStatusBar(ToggleStatusBarBase.ControlsType.BottomStatusBar);
            }
			break;
		}

        if (hideCustomPanel)
        {
            // Tweens alpha to 0 over one second; OnDisable tweens the same panel back to 1 over
            // the same time.
            TweenAlpha.Begin(hideCustomPanel.gameObject, 1f, 0f);
        }

        if (tellJackpotsToHide)
        {
            // FindObjectsOfType returns only active loaded objects, so jackpots that are inactive
            // now are not touched.
            var uiJackpots = FindObjectsOfType<UIJackpot>();
            foreach (var jackpot in uiJackpots)
            {
                jackpot.Show(false);
            }
        }

        // Runs whatever the flags are, so every active HideWithMainMenu fades out whenever this
        // object is enabled.
        var hidewithMainmenus = FindObjectsOfType<HideWithMainMenu>();
        foreach (var hidewithMainmenu in hidewithMainmenus)
        {
            hidewithMainmenu.Show(false);
        }
    }

    
    void OnDisable()
    {
        if (!showAgainWhenDisabled)
        {
            return;
        }

		switch (whatToHide)
		{
		case HideUI.All:
			if (Game.currentScene == Game.GameScenes.mainmenu)
            {
				GameControlUI.Instance.ShowMainMenuUI();
			}
            else if (Game.currentScene == Game.GameScenes.game)
            {
				GameControlUI.Instance.ShowAllControls();
			}
			break;
		case HideUI.Top:
			if (Game.currentScene == Game.GameScenes.mainmenu)
            {
	        }
            else if (Game.currentScene == Game.GameScenes.game)
            {
				GameControlUI.Instance.ShowStatusBar(ToggleStatusBarBase.ControlsType.TopStatusBar);
			}
			break;
		case HideUI.Bottom:
			if (Game.currentScene == Game.GameScenes.mainmenu)
            {
	        }
            else if (Game.currentScene == Game.GameScenes.game)
            {
				GameControlUI.Instance.ShowStatusBar(ToggleStatusBarBase.ControlsType.BottomStatusBar);
			}
			break;
        }

        if (hideCustomPanel)
        {
            TweenAlpha.Begin(hideCustomPanel.gameObject, 1f, 1f);
        }

        if (tellJackpotsToHide)
        {
            var uiJackpots = FindObjectsOfType<UIJackpot>();
            foreach (var jackpot in uiJackpots)
            {
                jackpot.Show(true);
            }
        }

        var hidewithMainmenus = FindObjectsOfType<HideWithMainMenu>();
        foreach (var hidewithMainmenu in hidewithMainmenus)
        {
            hidewithMainmenu.Show(true);
        }
    }
}
