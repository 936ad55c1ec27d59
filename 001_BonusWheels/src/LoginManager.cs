/*
 * Decides what to show as the game starts. Start shows the loading animation and either the bonus
 * wheel window, when it is not the first session and a free spin is available or a forced show was
 * requested, or the main scene loader if the main menu has never loaded. When the lobby finishes
 * loading, the loading view is removed, toasts are enabled and a taps reward popup appears if the
 * native side reports taps. SimulateStart reruns the login decision after 1.5 seconds.
 */
using System;

using UnityEngine;

public class LoginManager : MonoBehaviour
{
    public static LoginManager _instance = null;
    static bool simulateForceShow = false;

    void Awake()
    {
        // Keeps the first instance unless its game object has been destroyed.
        if (_instance == null || _instance.gameObject == null)
            _instance = this;
    }

    void Start()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnLobbyLoadingComplete");
        LoadingDialogPlugin.ShowOnlyLoadAnim();
        ShowLogin();
    }

    void DoAsync()
    {
      MonoSingletonSelfGenerating<AsyncExecution>.Instance.Async(() => ShowLogin(), 1.5f);
    }

    public static void SimulateStart(bool forceShow=false)
    {
        if(_instance == null)
        {
            Debug.LogWarning("CS:::null");
            return;
        }
        // The flag is static and never reset here, so it also forces the taps popup, which then
        // shows 65.
        simulateForceShow = forceShow;
        _instance.DoAsync();
    }

    public static void TryShowLogin()
    {
    if (_instance != null && _instance.gameObject != null)
      _instance.ShowLogin();
    }

    static System.DateTime benchmark = DateTime.UtcNow;

    public static bool firstSession = false;
    
    protected void ShowLogin()
    {
        if ((!firstSession && BonusWheelManager.Instance.FreeSpinAvailable) || simulateForceShow)
        {
            LoadingDialogPlugin.HideView();
            DoShowLogin();
        }
        else if (!MainSceneLoaderWindow.hasLoadedMainMenuOnce)
        {
            ConnectionlessPopupManager.EnableWindow<MainSceneLoaderWindow>(ConnectionlessPopupManager.Priority.CONNECTIONLESS_SUPPRESSABLE, true);
        }
    }
    protected void DoShowLogin()
    {
        BonusWheelManager.Instance.ShowWindow(100);
    }

    void OnLobbyLoadingComplete()
    {
        LoadingDialogPlugin.RemoveView();
        MonoSingleton<ToastNotificationManager>.Instance.CanShowToasts = true;
        TryShowTapsHud();
    }

    void TryShowTapsHud()
    {
      NativeCallbacks.RequestLoadingDialogTaps();
      int tapsToShow = NativeCallbacks.getTaps();

      if (tapsToShow > 0 || simulateForceShow)
      {
        ConnectionlessPopupSingleton<CreditsGainedFrictionless>.Instance.Show(
            Localization.Localize("tap_for_chips", "TAP FOR CHIPS"),
                    (decimal) (simulateForceShow ? 65 : tapsToShow),
                    117);
        //Makes sure that the taps window only displays once per server response.
        NativeCallbacks.tapsCollected = true;
      }
    }

    void ShowMoreGamesBonus()
    {
        MoreGamesBonusManager.Instance.ShowNetworkBonus();
    }
}
