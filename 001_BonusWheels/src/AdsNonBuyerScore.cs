/*
 * Keeps a saved score that player actions raise or lower, and uses it to decide when to offer the
 * no-ads popup once. The lazily created singleton starts at score 100, threshold 200 and popup
 * allowed. If a score was saved earlier, it replaces those values from PlayerPrefs. Call adds the
 * action's enum value and saves. DisplayPopup opens the popup only when the score is above the
 * threshold and the player is not a purchaser, and then turns the offer off for good.
 */
using UnityEngine;

public class AdsNonBuyerScore
{
    const bool logEnabled = true;
    const string TAG = "GB:[AdsNonBuyerScore] ";


    /// <summary>
    /// The enum values are the score changes. Starting from 100, one locked-credits tap gives 150,
    /// and three give 250, which is above 200. A store visit takes 30 away.
    /// </summary>
    public enum Actions
    {
        Visit_Store = -30,
        Tap_4_Credits_Locked = 50,
        Increasing_Bet = -5,
        Decreasing_Bet = 2,
        Close_Sale = 2
    }

    private int score;
    private int threshold;
    private Actions currentAction;
    private bool showPopup;
    private bool hackEnabled;

    private static AdsNonBuyerScore instance;

    private AdsNonBuyerScore()
    {
        Log("Creating new instance");

        threshold = 200;
        showPopup = true;
        score=100;
        //if there is saved state load it
        if (savedOnLocal())
        {
            LoadState();
        }
        LogScore();
    }

    public int Score
    {
        get { return score; }
        set
        {
            // Writes are ignored unless HackEnabled is true. That flag is never saved, so each new
            // instance starts with it false.
            if (hackEnabled)
            {
                score = value;
                SaveState();
            }
        }
    }

    public bool HackEnabled
    {
        get { return hackEnabled; }
        set { hackEnabled = value; }
    }

    public Actions CurrentAction
    {
        get { return currentAction; }
    }

    public static AdsNonBuyerScore Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdsNonBuyerScore();
            }

            return instance;
        }
    }

    public decimal CurrentBet { get; set; }

    public bool ShowAnAd()
    {
        // Strictly greater: a score of exactly 200 does not qualify.
        bool showAnAd = score > threshold;
        Log("showAnAd? " + showAnAd);
        return showAnAd;
    }

    public void Call(Actions action)
    {
        Log("Call > action:" + action.ToString());

        currentAction = action;

        // The score has no lower bound, so repeated negative actions can push it below zero, and
        // each call saves at once.
        score += (int)action;
        SaveState();
        LogScore();
    }

    public bool DisplayPopup()
    {
        if (showPopup && ShowAnAd() && !AdsWrapper.IsPurchaser())
        {
            // If the popup cannot be opened, showPopup stays true, so a later call tries again.
            NoAdsPopup popup = ConnectionlessPopupManager.EnableWindow<NoAdsPopup>(128);

            if (popup != null)
            {
                // Cleared and saved, so the offer is not repeated, even after a restart.
                showPopup = false;
                SaveState();
                return true;
            }
        }

        return false;
    }

    private void SaveState()
    {
        Log("SaveState");
        //save scoreBoard
        PlayerPrefs.SetInt("score", score);
        PlayerPrefs.SetInt("currentAction", (int)currentAction);
        // Stored as the text True or False, which LoadState reads back with bool.Parse.
        PlayerPrefs.SetString("showPopup", showPopup.ToString());


        PlayerPrefs.Save();
    }

    private void LoadState()
    {
        // The fallback of 100 matches the constructor default. A missing currentAction reads as 0,
        // which matches none of the named actions.
        score = PlayerPrefs.GetInt("score", 100);
        currentAction = (Actions)PlayerPrefs.GetInt("currentAction");
        showPopup = bool.Parse(PlayerPrefs.GetString("showPopup", "True"));


        Log("LoadState > currentAction: " + currentAction);
    }

    private bool savedOnLocal()
    {
        Log("savedOnLocal");

        // Only the score key decides whether all three values are loaded.
        return PlayerPrefs.HasKey("score");
    }

    public void LogScore()
    {
    }

    private void Log(string log)
    {
    }

}
