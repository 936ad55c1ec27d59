/*
 * Turns an Escape key release into a click on the first back-type button found in the scene. The
 * press is ignored while a transition toggle is on, the button list is missing, windows, overlays
 * or a special spin are pending, or a transition screen is showing. An open store or tournament
 * screen is closed instead of clicking anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackButtonController : MonoSingletonSelfGenerating<BackButtonController>
{
    /// <summary>
    /// Priority order: the loop clicks the first type that exists in the scene.
    /// </summary>
    private List<Type> buttons; //Order of buttons is important
    /// <summary>
    /// Flipped by every OnTransitionToggle notification, so it stays correct only while start and
    /// end notifications arrive in pairs.
    /// </summary>
    private bool locked = false;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        NotificationCenter.DefaultCenter.AddObserver(this, "OnTransitionToggle");
    }

    private void Start()
    {
        // Set in Start, so a press before Start has run finds a null list and does nothing.
        buttons = new List<Type>(){
            typeof(MoreGamesReturnToLobbyButton),
            typeof(QuitConfirmButton),
            typeof(ButtonBackToMenu),
            typeof(LoadSceneButton)
        };
    }

    private void Update()
    {
        if (backButtonPressed())
        {
            triggerTask();
        }
    }

    private void OnTransitionToggle()
    {
        locked = !locked;
    }

    bool backButtonPressed()
    {
        return Input.GetKeyUp(KeyCode.Escape);
    }

    void triggerTask()
    {
        if (locked)
        {
            return;
        }

        //limit button to those included in buttons list
        if (buttons == null || buttons.Count <= 0)
        {
            return;
        }

        if (StoreViewUI.Instance != null && StoreViewUI.Instance.StoreCameraActive())
        {
            StoreViewUI.Instance.CloseStore();
            return;
        }

        //checks to see if other windows are open before clicking on a button
        if (OtherWindowsManager.Instance.DebugGetActiveWindowsCount() > 0 ||
            SlotsEngine.Instance.GetOverlayCount() > 0 ||
            (SlotsEngine.Instance.machine.NextToken() != SlotMachine.SpinType.NONE &&
            SlotsEngine.Instance.machine.NextToken() != SlotMachine.SpinType.NORMAL))
        {
            return;
        }

        // Game transition is active
        if ((TransitionUI.Instance != null) &&
            (TransitionUI.Instance.IsActivated == true) &&
            (TransitionUI.Instance.gameObject.activeSelf))
        {
            return;
        }

        if (CameraManager.Instance.CurrentlyActiveGameObject != null && CameraManager.Instance.CurrentlyActiveGameObject.name.Contains("Menu_UIRoot_2D_GlobalTournaments"))
        {
            CameraManager.Instance.CurrentlyActiveGameObject.GetComponent<CameraOperator>().TurnOff();
            return;
        }


        foreach (var item in buttons)
        {
            var button = FindObjectOfType(item) as Component;
            if (button != null)
            {
                GameObject buttonObject = button.gameObject;
                var uiButton = buttonObject.GetComponent<UIButton>();
                // A disabled button also ends the search, so a lower-priority button is never
                // clicked in its place.
                if (uiButton != null && !uiButton.isEnabled)
                {
                    break;
                }
                // SendMessage calls OnClick on every component of that object that defines one, as
                // an NGUI click would.
                buttonObject.SendMessage("OnClick");
                break;
            }
        }
    }

}
