/*
 * Drives an automated test player. Each call to performAction picks one registered action by
 * weight and returns the screen point it chose, usually a random spot inside a fixed band of the
 * screen. InitAutoPilot must run first, because it creates the action and weight lists and hands
 * the profile loader and performAction to AutoPilot; a Load method then fills the lists. All state
 * is static and shared, including the single AutoPilotPosition that every action overwrites and
 * returns. Separate coroutines step through the machines list to launch each one, and can capture
 * the game screen and every paytable page to persistentDataPath.
 */
using pririto.plugins;

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Random = UnityEngine.Random;

public class AutoPilotBot : MonoSingletonSelfGenerating<AutoPilotBot>
{
    private enum Profile { DUMB_USER, MACHINE_DRIVEN, SCREENSHOOTER };

    /// <summary>
    /// This is in minutes, not seconds: SwitchToMachine passes it to AddMinutes, so switches are at
    /// least three minutes apart.
    /// </summary>
    private const double timePerMachine = 3;
    public static int ScreenWidth;
    public static int ScreenHeight;
    /// <summary>
    /// Index of the next entry in machines to launch. Only ClickAMachine advances it, and once it
    /// reaches machines.Count both SwitchToMachine and ClickAMachine stop acting.
    /// </summary>
    private static int machineIndex = 0;
    /// <summary>
    /// Every action returns this one shared instance, so a caller keeping an earlier result sees it
    /// change on the next action.
    /// </summary>
    private static AutoPilotPosition position;
    private static RandomSet random;
    private static List<Func<AutoPilotPosition>> actions;
    private static List<int> weights;
    private static List<LevelDefinition> machines;
    private static DateTime timeToSwitchMachine;
    private static MachineStateManager_03 machineManager;
    private static string machineName;

    public static bool enableScreenshooter = false;

    /// <summary>
    /// Looks the manager up once and caches it; Unity's null check on a destroyed object makes the
    /// next access search the scene again.
    /// </summary>
    private static MachineStateManager_03 MachineManager
    {
        get
        {
            if (machineManager == null)
            {
                machineManager = FindObjectOfType(typeof(MachineStateManager_03)) as MachineStateManager_03;
            }
            return machineManager;
        }
    }

    /// <summary>
    /// Must run before any Add call, because Add appends to the lists created here; calling it
    /// again discards every registered action.
    /// </summary>
    static void InitVariables()
    {
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;

        actions = new List<Func<AutoPilotPosition>>();
        weights = new List<int>();
        position = new AutoPilotPosition();
        timeToSwitchMachine = DateTime.Now;
        Instance.name = "AutoPilotBot_gameobject";
    }

    public static void LoadBootsOfEscaping()
    {
        // Weights are relative: here they total 100, so ClickBack holds 90 of every 100 weight
        // units.
        Add(ClickBack, 90);
        Add(ClickCollect, 5);
        Add(CloseWindow, 5);
    }

    /// <summary>
    /// Registers only Nothing, so every action returns the point (0, 0).
    /// </summary>
    public static void LoadScheenshooter()
    {
        Add(Nothing, 100);
    }

    public static void LoadMachineDrivenUser()
    {
        Add(ClickSpin, 100);
        Add(ClickMachine, 20);
        Add(ClickCollect, 10);
        Add(CloseWindow, 50);
        Add(ClosePopups, 50);
        Add(ClickBottomMenu, 10);
        Add(SwitchToMachine, 20);
    }

    public static void LoadDumbUser()
    {
        Add(ClickSpin, 20);
        Add(ClickMachine, 20);
        Add(ClickCollect, 10);
        Add(CloseWindow, 20);
        Add(ClickBottomMenu, 10);
        Add(ClickHome, 10);
    }

    /// <summary>
    /// LoadAutoPilotProfile only returns the LoadDumbUser delegate without calling it; AutoPilot
    /// decides when to run it, and that must happen after InitVariables has made the lists.
    /// </summary>
    public static void InitAutoPilot()
    {
        InitVariables();
        AutoPilot.LoadAutoPilotBot = LoadAutoPilotProfile();
        AutoPilot.PerformAutoPilotBotAction = performAction;
    }

    /// <summary>
    /// Matching is a case-insensitive substring test and the two checks are independent, so a scene
    /// name containing both fragments starts both routines.
    /// </summary>
    public static void HandleSceneChange(string newScene)
    {
        if (newScene.ToLower().Contains("generic_mainmenu"))
        {
            Instance.LobbyScreenRoutine();
        }

        if (newScene.ToLower().Contains("generic_game"))
        {
            Instance.LoadingScreenRoutine();
        }
    }

    public static void CheckOverlay(string overlay, bool added)
    {
    }

    public static Action LoadAutoPilotProfile()
    {
        return LoadDumbUser;
    }

    /// <summary>
    /// Keeps actions and weights in step at the same index; the Load methods append without
    /// clearing, so running two of them merges their sets.
    /// </summary>
    static void Add(Func<AutoPilotPosition> func, int weight = 1)
    {
        actions.Add(func);
        weights.Add(weight);
    }

    /// <summary>
    /// Builds a fresh RandomSet on every call from each action's index and weight, then runs the
    /// action at the index that roll returns. With LoadDumbUser the weights total 90, with
    /// ClickSpin and ClickMachine each holding 20.
    /// </summary>
    public static AutoPilotPosition performAction()
    {
        random = new RandomSet();
        for (int i = 0; i < actions.Count; i++)
        {
            random.add(i, weights[i]);
        }
        return actions[random.roll()]();
    }

    /// <summary>
    /// Throttled by timeToSwitchMachine. It first closes the store and any bet prompt, then reloads
    /// the current level or, from the lobby, the game scene named from SlotsApp.GamePathName. It
    /// never advances machineIndex itself.
    /// </summary>
    static AutoPilotPosition SwitchToMachine()
    {
        if (DateTime.Now < timeToSwitchMachine)
        {
            return position;
        }

        if (machineIndex >= machines.Count)
        {
            return position;
        }
        // The deadline is set before the load starts, so even a failed load waits the full
        // interval before the next try.
        timeToSwitchMachine = DateTime.Now.AddMinutes(timePerMachine);

        if (StoreViewUI.Instance != null)
        {
            StoreViewUI.Instance.CloseStore();
        }

        var betPromptUI = FindObjectOfType(typeof(BetPromptUIHandler)) as BetPromptUIHandler;
        if (betPromptUI != null)
            betPromptUI.ClosePrompt();

        LevelAtlasLoader.loadedFromMenu = true;
        string levelToLoad = Application.loadedLevelName;
        if (Game.currentScene == Game.SceneType.LOBBY)
        {
            levelToLoad = SlotsApp.GamePathName + "_Game";
        }
        SLCWrapper.LoadLevel(levelToLoad);

        return position;
    }

    /// <summary>
    /// Clears blocking UI without tapping: it closes the store and bet prompt and deactivates the
    /// vault button's object, returning the position unchanged.
    /// </summary>
    static AutoPilotPosition ClosePopups()
    {
        if (StoreViewUI.Instance != null)
        {
            StoreViewUI.Instance.CloseStore();
        }

        var betPromptUI = FindObjectOfType(typeof(BetPromptUIHandler)) as BetPromptUIHandler;
        if (betPromptUI != null)
            betPromptUI.ClosePrompt();

        TheVaultButton vaultButton = FindObjectOfType(typeof(TheVaultButton)) as TheVaultButton;
        if (vaultButton != null)
        {
            NGUITools.SetActive(vaultButton.gameObject, false);
        }
        return position;
    }

    /// <summary>
    /// X comes from the integer Range overload, so it falls in [0, ScreenWidth). Half the height
    /// uses integer division: at 1080 rows it is 540, which gives Y from 405 to 675.
    /// </summary>
    static AutoPilotPosition ClickMachine()
    {
        position.X = Random.Range(0, ScreenWidth);
        float bottom = (ScreenHeight / 2) * 0.75f;
        float top = (ScreenHeight / 2) * 1.25f;
        position.Y = Random.Range(bottom, top);
        return position;
    }

    static AutoPilotPosition ClickBottomMenu()
    {
        position.X = Random.Range(0, ScreenWidth);
        float bottom = (ScreenHeight / 2) * 0.25f;
        float top = (ScreenHeight / 2) * 1;
        position.Y = Random.Range(bottom, top);
        return position;
    }

    /// <summary>
    /// X comes from the first eighth of the width and Y from the highest 15% of Y values; the
    /// bounds are passed high to low, for example 1080 then 918 at 1080 rows.
    /// </summary>
    static AutoPilotPosition ClickBack()
    {
        float left = (ScreenWidth / 2) * 0f;
        float right = (ScreenWidth / 2) * 0.25f;
        position.X = Random.Range(left, right);
        float bottom = ScreenHeight * 1;
        float top = ScreenHeight * 0.85f;
        position.Y = Random.Range(bottom, top);
        return position;
    }

    /// <summary>
    /// X comes from the first quarter of the width and Y from the lowest eighth of the height, 0 to
    /// 135 at 1080 rows.
    /// </summary>
    static AutoPilotPosition ClickHome()
    {
        float left = ScreenWidth * 0f;
        float right = ScreenWidth * 0.25f;
        position.X = Random.Range(left, right);
        float bottom = (ScreenHeight / 2) * 0;
        float top = (ScreenHeight / 2) * 0.25f;
        position.Y = Random.Range(bottom, top);
        return position;
    }

    /// <summary>
    /// X comes from the last 15% of the width and Y from the lowest quarter of the height; at 1920
    /// by 1080 that is X 1632 to 1920 and Y 0 to 270.
    /// </summary>
    static AutoPilotPosition ClickSpin()
    {
        float left = ScreenWidth * 0.85f;
        float right = ScreenWidth * 1;
        position.X = Random.Range(left, right);
        float bottom = ScreenHeight * 0;
        float top = ScreenHeight * 0.25f;
        position.Y = Random.Range(bottom, top);
        return position;
    }

    static AutoPilotPosition ClickCollect()
    {
        float left = ScreenWidth * 0.5f;
        float right = ScreenWidth * 0.75f;
        position.X = Random.Range(left, right);
        float bottom = ScreenHeight * 0;
        float top = ScreenHeight * 0.25f;
        position.Y = Random.Range(bottom, top);
        return position;
    }

    static AutoPilotPosition CloseWindow()
    {
        float left = ScreenWidth * 0.5f;
        float right = ScreenWidth * 1;
        position.X = Random.Range(left, right);
        float bottom = (ScreenHeight * 0.75f);
        float top = (ScreenHeight * 0.9f);
        position.Y = Random.Range(bottom, top);
        return position;
    }

    static AutoPilotPosition Nothing()
    {
        position.X = 0;
        position.Y = 0;
        return position;
    }

    public static void OnMachinesRepositioned()
    {
    }

    private void EnterMachine()
    {
        StartCoroutine(ClickAMachine());
    }

    /// <summary>
    /// Waits three frames, then launches the machine at machineIndex. An entry with no level
    /// definition is skipped by advancing the index and starting a fresh coroutine, so a run of
    /// such entries is walked one coroutine each until a valid entry or the end of the list.
    /// </summary>
    IEnumerator ClickAMachine()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (machineIndex >= machines.Count)
        {
            yield break;
        }

        if (LevelManager.Instance.GetLevelDefinition(machines[machineIndex].levelName) == null)
        {
            machineIndex++;
            EnterMachine();
            yield break;
        }

        // The display name becomes part of screenshot file names: "Big Win " is trimmed to "Big
        // Win" and becomes "Big_Win".
        machineName = machines[machineIndex].displayName.Trim().Replace(" ", "_");

        MachineManager.RunLaunchLevelCoroutine(machines[machineIndex].levelName);

        // Incremented after the launch request, so the next call moves to the following entry
        // whether or not the launch succeeds.
        machineIndex++;
    }

    private void Awake()
    {
    }

    private void LobbyScreenRoutine()
    {
    }

    private void LoadingScreenRoutine()
    {
        // whenever you hit "enter machine"
    }

    /// <summary>
    /// Captures the game screen, switches to full screen, then captures each page of the
    /// HelpDisplayBook in turn before pressing the back-to-menu button. The book is looked up once
    /// after the three-second wait, and its page count fixes the number of captures.
    /// </summary>
    private IEnumerator TakeMachineScreenshots(string type)
    {
        // wait after scene is loaded
        yield return new WaitForSeconds(2.0f);

        // take first one normally
        TakeScreenshot(type);

        // Open up full screen mode
        FullScreenManager.Instance.ToggleFullScreen(true);

        // wait for a bit
        yield return new WaitForSeconds(3.0f);

        // get the book to get total page count
        var bookDisplay = (FindObjectOfType(typeof(HelpDisplayBook)) as HelpDisplayBook);

        for
            (int i = 0; i < bookDisplay.BookPagesCount; i++)
        {
            // wait for 3 frames so that the screenshots aren't black (too fast to be rendered)
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // Page files are numbered from zero: type "game" gives "game_paytable_0",
            // "game_paytable_1" and so on.
            TakeScreenshot(type + "_paytable_" + i);

            // Because the page turns after the capture, the first capture shows whichever page was
            // open when full screen began.
            bookDisplay.PageRight(gameObject);

            // wait 4 seconds for the page to be rendered and displayed well.
            yield return new WaitForSeconds(4.0f);
        }

        // go back to lobby
        (FindObjectOfType(typeof(ButtonBackToMenu)) as ButtonBackToMenu).ButtonClick(gameObject);
    }

    /// <summary>
    /// CaptureScreenshot receives the bare file name, while the media scan receives that name
    /// combined with persistentDataPath, so both must refer to the same location.
    /// </summary>
    private void TakeScreenshot(string type)
    {
        //send intent to scan image and place in Android library

        string filename = getFileName(type);
        Application.CaptureScreenshot(filename);
        string path = System.IO.Path.Combine(Application.persistentDataPath, filename);
        savePicture(path);
    }
    
    private static string getFileName(string type)
    {
        // Names follow gameCode-machineName-type-date, with a two-digit year, month and day, so
        // captures of the same page on one day share a name.
        string date = System.DateTime.Now.ToString("yy-MM-dd");
        string filename = App.Configuration.appConfig.Key("gameCode") + "-" + machineName + "-" + type + "-" + date + ".png";
        return filename;
    }

    public void GameSceneRoutine()
    {
    }

    public static void FinishedLoadingScene()
    {
    }

    /// <summary>
    /// Path.Combine returns its second argument unchanged when that argument is already rooted, so
    /// the absolute path from TakeScreenshot reaches the scan as it is.
    /// </summary>
    private void savePicture(string path)
    {
        
        IntentPlugin.mediaScanIntent(Path.Combine(Application.persistentDataPath, path));
    }
}
