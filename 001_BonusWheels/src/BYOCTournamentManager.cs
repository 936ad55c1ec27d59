/*
 * Runs the tournament loop for slot machines: it restores saved tournaments, builds definitions
 * from a cached server list or built-in per-game entries, and then asks the API for fresh
 * definitions. After init, Update ticks about once a second. Each tick refreshes the shared bet
 * statics, advances every active tournament and its bots, and closes at most one expired
 * tournament, which updates the jackpot, boost and difficulty. It then spawns at most one missing
 * tournament and pays out any finished ones. playRound adds the player's spins to the tournament
 * mapped to the current level, and storeData saves both lists to PlayerPrefs no more than once
 * every five seconds unless lastSaved is reset.
 */
using UnityEngine;
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pririto.plugins;

/// <summary>
/// Holds the tournament state in instance fields, plus static fields that other code reads without
/// a reference to this object (difficulty, boost, baseline bet, player bet).
/// </summary>
public class BYOCTournamentManager : MonoSingleton<BYOCTournamentManager>
{
    public const string TournamentExpired = "TournamentExpired";
    bool initialized = false;

    /// <summary>
    /// PlayerPrefs key for a JSON array of two lists: active tournaments at index 0 and finished,
    /// unpaid ones at index 1. init reads it in that layout and storeData writes it the same way.
    /// </summary>
    private string prefkey = "BYOCTournamentData";
    /// <summary>
    /// Stores tourneyBoost as an int. It is written only by storeData and read back only when the
    /// prefkey data also exists.
    /// </summary>
    private string tourneyboostkey = "BYOCTournamentBoost";
    /// <summary>
    /// Holds the raw tournaments list from the last successful server response, so loadTourneyDefs
    /// can rebuild definitions before the server answers.
    /// </summary>
    private string cachekey = "BYOCCachedDefs";
    private string jackpotkey = "BYOCTourneyJackpots";
    /// <summary>
    /// Stores currentTourneyDifficulty after each adjustment, already clamped to 1..10.
    /// </summary>
    private string difficultykey = "BYOCTourneyDifficulty";

    /// <summary>
    /// Definitions are replaced wholesale by loadTourneyDefs or requestResponse. Their order
    /// decides which missing tournament the spawn step in Update creates first.
    /// </summary>
    List<BYOCTournamentDef> tourneyDefs = new List<BYOCTournamentDef>();
    /// <summary>
    /// Countdown of spawn attempts. Each tick where it is above zero creates at most one missing
    /// tournament and then decreases it by one. It is reset to the definition count by init, by the
    /// server response and after a time-cheat wipe, and it gains one each time a tournament
    /// finishes.
    /// </summary>
    int defsToCheck = 0;
    /// <summary>
    /// Seconds until the next tick. Update lowers it even before init, so the first tick after init
    /// can run at once.
    /// </summary>
    float timeToUpdate = 1.0f;

    /// <summary>
    /// Maps a machine name to its running tournament. When two tournaments list the same machine,
    /// the one added first keeps the mapping, because both insert paths skip names already present.
    /// </summary>
    Dictionary<string, BYOCTournament> activeTourneys = new Dictionary<string, BYOCTournament>();
    /// <summary>
    /// Ordered list of running tournaments. Unlike the map, it holds each tournament once, so
    /// iteration here visits every tournament exactly once.
    /// </summary>
    List<BYOCTournament> activeTourneysList = new List<BYOCTournament>();
    /// <summary>
    /// Finished tournaments still awaiting payout. Update adds only ones with a positive payout,
    /// and init adds whatever was saved in the inactive list.
    /// </summary>
    List<BYOCTournament> finishedTourneys = new List<BYOCTournament>();
    /// <summary>
    /// Starting value 4 is used until a saved difficulty exists. Update moves it by one step after
    /// qualifying finishes and keeps it within 1..10.
    /// </summary>
    public static int currentTourneyDifficulty = 4;
    /// <summary>
    /// Counts losses since the last winning finish. Each losing finish adds 1 and a winning one
    /// sets it back to 0. For example, three losses in a row give 3.
    /// </summary>
    public static int tourneyBoost = 0;
    /// <summary>
    /// Recomputed on every tick by CalculateBaselineBet. The initial value only holds until the
    /// first tick.
    /// </summary>
    public static decimal currentTourneyBaselineBet = 25000000;
    /// <summary>
    /// Copied from the engine's selected bet level at the start of every tick.
    /// </summary>
    public static decimal playerBet = 0;


    [HideInInspector]
    public bool UpdateTournamentsRapidly = false;
    /// <summary>
    /// Tick counter, raised once per completed Update pass. PerformTournamentCalculations uses it
    /// to rotate through tournaments.
    /// </summary>
    private int TimesUpdated = 0;
    

    /// <summary>
    /// Throttle stamp for storeData. Setting it to DateTime.MinValue makes the next storeData call
    /// skip the five-second wait.
    /// </summary>
    public DateTime lastSaved = DateTime.Now;

    /// <summary>
    /// Runs init if it has not run yet and reports whether the manager is now initialized. Callers
    /// can use this instead of waiting for the machines notification.
    /// </summary>
    public bool TryForceIntialization()
    {
        init();
        return initialized;
    }

    void Awake()
    {
        // Subscribes to the "OnMachinesCreated" notification. Its handler below starts init, so
        // the tournaments are not built before the machines exist.
        NotificationCenter.DefaultCenter.AddObserver(this, "OnMachinesCreated");
    }

    void OnMachinesCreated()
    {
        // init returns at once when already initialized, so repeated notifications do not reload
        // state or send more requests.
        init();
    }

    void Update()
    {
        // The countdown runs before the init check, so time spent uninitialized still counts
        // toward the first tick.
        timeToUpdate -= Time.deltaTime;
        if (!initialized)
        {
            return;
        }

        if (timeToUpdate > 0)
        {
            return;
        }

        // The player bet and baseline bet are refreshed before any tournament logic, so the
        // difficulty and payout code later in this tick sees current values.
        playerBet = SlotsEngine.betLevelSelection;
        CalculateBaselineBet();
        
        // Only the first active tournament is asked about a time cheat. A positive answer drops
        // every running tournament and both lookups. Setting defsToCheck to the definition count
        // lets the spawn step recreate one tournament per tick. Finished tournaments awaiting
        // payout are kept.
        if (activeTourneysList.Count > 0 && activeTourneysList [0].detectTimeCheat())
        {
            activeTourneys.Clear();
            activeTourneysList.Clear();
            defsToCheck = tourneyDefs.Count;
        }

        // Every active tournament is advanced and its bots run on each tick. The round-robin
        // variant below, which advances one tournament per call, is not the one called here.
        PerformTournamentCalculationsRapid();

        BYOCTournament finishingTourney = null;
        foreach (BYOCTournament t in activeTourneysList)
        {
            // Only tournaments whose end time has passed are candidates for closing.
            if (t.timeEnd.CompareTo(DateTime.Now) < 0)
            {
                // An expired tournament closes when the player has no payout, or when its end time
                // is at most one second after its lastTimestamp. A paying tournament that fails
                // the second test stays open and is checked again on the next tick.
                if (t.getPlayerPayout() <= 0 || t.timeEnd.Subtract(t.lastTimestamp).TotalSeconds <= 1)
                {
                    finishingTourney = t;
                    
                    //We want to be able to have the 10.2 perk apply if it was added during the tournament
                    //so let's check the time when the user becomes the winner, not the time they applied the purchase
                    finishingTourney.prizeDoubledFromPerk = finishingTourney.prizeDoubledFromPerk
                                                            || DefaultHandler<TimedSalesHandler>.Instance
                                                                .IsTimedSaleActive(SaleType.TimedSale10_2xTournamentWinning);
                    // The break limits closing to one tournament per tick. Others that expired at
                    // the same time close on later ticks, about one per second.
                    break;
                }
            }
        }

        if (finishingTourney != null)
        {
            // Each of the finished tournament's machine names is removed from the lookup, so
            // playRound on those machines no longer scores until a replacement is mapped.
            foreach (string n in finishingTourney.machineList)
            {
                activeTourneys.Remove(n);
            }
            activeTourneysList.Remove(finishingTourney);
            // The finished tournament's name is now missing from the active list. Raising the
            // counter gives the spawn step one more attempt, and that attempt recreates it from
            // its definition.
            defsToCheck++;
            if (finishingTourney.getPlayerPayout() > 0)
            {
                // Winning tournaments are queued here and paid later in this same tick by the loop
                // over getFinishedTourneys.
                finishedTourneys.Add(finishingTourney);
                ChallengeTracker.Instance.PlacedInTournament(finishingTourney.getPlayerPlace());
                tourneyBoost = 0;

                //Edge case : If the tournament is currently a "complete" tournament that ended too long ago, and the player finished low/not at all, we still want to process the new jackpot
                if ((DateTime.Now.Subtract(finishingTourney.timeEnd).TotalSeconds > 10))
                {
                    BYOCTourneyJackpot.addLost(finishingTourney.name, finishingTourney.getPlayerPlace());
                }
                else
                {
                    // Within the ten-second window, a win that cannot continue the jackpot streak
                    // for this tournament's name and duration first resets that jackpot, then
                    // records this win as a new start.
                    if (!BYOCTourneyJackpot.canStreak(finishingTourney.name, finishingTourney.timeEnd, GetDurationByName(finishingTourney.name)))
                    {
                        BYOCTourneyJackpot.reset(finishingTourney.name);
                    }
                    BYOCTourneyJackpot.addWin(finishingTourney.name, finishingTourney.getPlayerPayout(), finishingTourney.timeEnd, finishingTourney.getPlayerPlace());
                }
            }
            else
            {
                // A finish with no payout records a loss for the jackpot, is never queued for
                // payment, and raises the boost by one.
                BYOCTourneyJackpot.addLost(finishingTourney.name, finishingTourney.getPlayerPlace());
                tourneyBoost += 1;
            }
            
            // Analytics are sent for wins and losses alike. TrackTournamentEnded filters out
            // tournaments the player never scored in.
            TrackTournamentEnded(finishingTourney);
            
            // Difficulty changes only when the player's score beat the play price of the lowest
            // bet level, and only when the finish is handled within ten seconds of the end time.
            if (finishingTourney.playerScore > MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.PlayPriceForBetLevel(Economy.getBet(0)))
            {
                if (System.DateTime.Now.Subtract(finishingTourney.timeEnd).TotalSeconds < 10)
                {
                    // Places 1 to 25 raise difficulty, places above 50 lower it, and places 26 to
                    // 50 leave it unchanged. Example: difficulty 10 and place 3 gives 11, which
                    // the clamp brings back to 10.
                    if (finishingTourney.getPlayerPlace() <= 25)
                        currentTourneyDifficulty += 1;
                    
                    if (finishingTourney.getPlayerPlace() > 50)
                        currentTourneyDifficulty -= 1;
                    
                    currentTourneyDifficulty = Math.Min(Math.Max(currentTourneyDifficulty, 1), 10);
                    PlayerPrefs.SetInt(difficultykey, currentTourneyDifficulty);
                }
            }

            // The tournament UI re-checks its status only when it is currently showing the
            // tournament that just closed.
            if (UIBYOCTournamentHandler.Exists && MonoSingleton<UIBYOCTournamentHandler>.Instance.currentTornament == finishingTourney)
            {
                MonoSingleton<UIBYOCTournamentHandler>.Instance.checkTournamentStatus();
            }
        }

        if (defsToCheck > 0)
        {
            // Definitions are scanned in order. The first one with no running tournament of the
            // same name is the one created, and the break below stops after it.
            foreach (BYOCTournamentDef def in tourneyDefs)
            {
                bool contained = false;
                foreach (BYOCTournament t in activeTourneysList)
                {
                    // The OR keeps the flag true once any match is found, so later tournaments
                    // cannot clear it.
                    contained = contained || def.name == t.name;
                }

                if (!contained)
                {
                    BYOCTournament newTourney = def.createTourney();
                    activeTourneysList.Add(newTourney);
                    foreach (string n in newTourney.machineList)
                    {
                        // Machines already claimed by another running tournament stay with that
                        // tournament, so the new tournament gets only the free machine names.
                        if (activeTourneys.ContainsKey(n) == false)
                        {
                            activeTourneys.Add(n, newTourney);
                            // When the new tournament carries the current level's name, the UI is
                            // told to start showing it immediately.
                            if (UIBYOCTournamentHandler.Exists && newTourney.name == Game.levelName)
                            {
                                MonoSingleton<UIBYOCTournamentHandler>.Instance.StartNewTournament(newTourney);
                            }
                        }
                    }
                    break;
                }
            }
            // The counter drops by one whether or not a tournament was created, so a tick with
            // nothing missing still uses up an attempt.
            defsToCheck--;
        }

        // The loop runs over an array copy because paying a tournament removes it from
        // finishedTourneys through clearFinishedTourney, and changing a List while enumerating it
        // throws.
        foreach (BYOCTournament t in getFinishedTourneys().ToArray())
        {
            if (UIBYOCTournamentHandler.Exists)
            {
                // When the tournament UI exists, the result text goes there. The continue skips
                // the toast, so each tournament is paid exactly once per loop.
                MonoSingleton<UIBYOCTournamentHandler>.Instance.showResult(payFinishedTourney(t));
                continue;
            }
            // Without the tournament UI, the same result text is queued as an ordered toast.
            // payFinishedTourney has already credited the prize by the time the text exists.
            Hashtable toast = new Hashtable { { ToastNotificationManager.SIMPLE_MESSAGE, payFinishedTourney(t) } };
            MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(new Notification(null, ToastNotificationManager.SIMPLE_MESSAGE, toast), QueueOrdering.Ordered);
        }
        
        // The tick interval is reset only after a full pass. The early returns above leave it at
        // or below zero, so those checks repeat on every frame.
        timeToUpdate = 1.0f;
        TimesUpdated ++;
    }

    /// <summary>
    /// Sends one analytics event for the jackpot of a finished tournament, with one "progress N"
    /// entry per previous position. For example, three recorded positions give keys "progress 0" to
    /// "progress 2".
    /// </summary>
    private void TrackTournamentJackpotEnded(BYOCTourneyJackpot finishingTourneyJackpot)
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        props.Add("tournament name", finishingTourneyJackpot.tourneyName);
        for (int i = 0; i < finishingTourneyJackpot.prevPositions.Count; i++)
        {
            props.Add("progress "+i, finishingTourneyJackpot.prevPositions [i]);
        }
        props.Add("multiplier", finishingTourneyJackpot.prizeMult);
        props.Add("2nd chance tournament LTO", finishingTourneyJackpot.purchasedExtention);
        props.Add("tournament jackpoit credits", finishingTourneyJackpot.prizePool);
        App.Tracker.track("Tournament Jackpot", props);
    }
    private void TrackTournamentEnded(BYOCTournament finishingTourney)
    {
        // Skips tournaments where the player never scored or never started playing, since the
        // fields below would have no meaning.
        if (finishingTourney == null || finishingTourney.playerScore <= 0 || finishingTourney.firstPlayed == DateTime.MinValue)
        {
            return;
        }
        
        //abandoned this tourney earlier, and now it's over
        double remTime = (finishingTourney.timeEnd - finishingTourney.firstPlayed).TotalMinutes;
        // remTime is the number of minutes from first play to the end. Times 60 it is in seconds,
        // comparable to the definition's duration. Example: duration 1200 s and first play 25
        // minutes before the end gives 1500 > 1200, so the event is skipped. With no matching
        // definition the duration is 0, and any positive remTime is skipped.
        if (remTime < 0 || (remTime*60) > GetDurationByName(finishingTourney.name))
        {
            return;
        }
        
        Dictionary<string, object> attrs = new Dictionary<string, object>();

        if (!string.IsNullOrEmpty(finishingTourney.lastMachinePlayed))
        {
            attrs.Add("Machine", finishingTourney.lastMachinePlayed);
        }
        attrs.Add("Tournament Name", finishingTourney.name);
        // The duration is divided as an int before the cast. Example: a durationSeconds of 1200
        // reports 20.
        attrs.Add("Tournament Total Duration", (float) (GetDurationByName(finishingTourney.name)/60));//duration doesn't exist in BYOCTournament
        attrs.Add("Place", finishingTourney.getPlayerPlace());
        // Average bet is total spent over paid spins, truncated to a whole number, and 0 when
        // there were no paid spins so there is no division by zero. Example: 2,500,000 over 3
        // spins gives 833,333.
        attrs.Add("Average Bet", finishingTourney.totalPlayerPaidSpins <= 0 ? 0 : decimal.Truncate(finishingTourney.totalPlayerSpent/finishingTourney.totalPlayerPaidSpins));
        attrs.Add("Remaining Time Before Play", (finishingTourney.timeEnd - finishingTourney.firstPlayed).TotalMinutes);
        attrs.Add("Win", finishingTourney.getPlayerPayout() > 0);
        attrs.Add("Paused", finishingTourney.resumed);
        attrs.Add("Difficulty", currentTourneyDifficulty);
        App.Tracker.track("Tournament Ended", attrs);


        // The jackpot event for this tournament's name is sent after the tournament event, and
        // only when the tournament event was sent.
        TrackTournamentJackpotEnded(BYOCTourneyJackpot.get(finishingTourney.name));
    }

    /// <summary>
    /// Linear search by name over the current definitions. Returns 0 when no definition has that
    /// name, for example after a server response replaced the list with different names.
    /// </summary>
    private int GetDurationByName(string name)
    {
        foreach (BYOCTournamentDef def in tourneyDefs)
        {
            if (def.name == name)
            {
                return def.durationSeconds;
            }
        }
        
        return 0;
    }

    void PerformTournamentCalculationsRapid()
    {
        for (int i=0; i<activeTourneysList.Count; i++)
        {
            // The same 60000 argument is passed on every tick, regardless of the actual time
            // elapsed since the last tick.
            activeTourneysList[i].performTime(60000);
            activeTourneysList[i].runBots();
        }
    }
    void PerformTournamentCalculations()
    {
        if (activeTourneysList.Count < 1)
        {
            return;
        }
        
        // Round-robin pick. Example: 3 tournaments and TimesUpdated 7 gives index 1. The guard
        // above prevents a modulo by zero.
        int whichTourney = TimesUpdated % activeTourneysList.Count;
        activeTourneysList[whichTourney].performTime(60);
        activeTourneysList[whichTourney].runBots();
    }

    void CalculateBaselineBet()
    {
        // Bet level 0 is always the fallback, even when its own play price is already over the
        // threshold.
        currentTourneyBaselineBet = Economy.getBet(0);
        for (int b = 1; b < Economy.getBetCount(); b++) 
        {
            // Walks up the bet levels and stops at the first one whose play price reaches the
            // smaller of a tenth of the player's credits and the largest credit pack. Example:
            // 1,000,000 credits gives a 100,000 threshold (when the pack cap is larger). With
            // prices 10,000, 50,000 and 200,000, the baseline becomes level 1.
            if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.PlayPriceForBetLevel(Economy.getBet(b)) >= Math.Min(App.Player.credits/10, SlotsGameplayGoalSet.maxCreditPackSize))
                break;

            currentTourneyBaselineBet = Economy.getBet(b);
        }
    }

    void init()
    {
        if (initialized)
        {
            return;
        }
        // Saved tournaments are restored only if the main key exists. The boost is restored only
        // inside this branch, so a missing tournament key also leaves tourneyBoost unchanged.
        if (PlayerPrefs.HasKey(prefkey))
        {
            //split active and inactive lists
            string storage = PlayerPrefs.GetString(prefkey, "[]");
            var objects = MiniJSON.Json.Deserialize(storage) as List<object>;
            // Index 0 holds the active list and index 1 the finished list, the same order
            // storeData writes.
            var activetournies = objects[0] as List<object>;
            var inactivetournies = objects[1] as List<object>;

            //process active tournaments
            foreach (Dictionary<string, object> data in activetournies)
            {
                BYOCTournament load = new BYOCTournament(data);
                // Marks the tournament as restored from storage. TrackTournamentEnded later
                // reports this flag as "Paused".
                load.resumed = true;
                activeTourneysList.Add(load);
                foreach (string c in load.machineList)
                {
                    // As with new tournaments, the first restored tournament to list a machine
                    // keeps it.
                    if (activeTourneys.ContainsKey(c) == false)
                    {
                        activeTourneys.Add(c, load);
                    }
                }
            }

            foreach (Dictionary<string, object> data in inactivetournies)
            {
                // Restored finished tournaments go straight to the payout queue, and the first
                // tick pays them.
                BYOCTournament inact = new BYOCTournament(data);
                finishedTourneys.Add(inact);
            }

            if (PlayerPrefs.HasKey(tourneyboostkey))
            {
                tourneyBoost = PlayerPrefs.GetInt(tourneyboostkey);
            }
        }
        
        // The difficulty is read even when no tournaments were saved, defaulting to 4.
        currentTourneyDifficulty = PlayerPrefs.GetInt(difficultykey, 4);
        
        // Cached map definitions from the server
        loadTourneyDefs();
        // Gives the spawn step one attempt per definition, enough to create every definition that
        // has no running tournament.
        defsToCheck = tourneyDefs.Count;
        
        // Tourneys from API server
        App.ApiRequester.DoGet("/api/byoc_tournaments", requestResponse);

        // The flag is set last. An exception while parsing saved data leaves it false, and the
        // next call to init tries again.
        initialized = true;
    }

    public void requestResponse(string method, Dictionary<string, object> data)
    {
        // A missing, failed or incomplete response leaves the current definitions and cache
        // untouched.
        if (data == null || !data.ContainsKey("success") || ! (bool)data["success"] || !data.ContainsKey("tournaments"))
        {
            return;
        }
        
        // Wipe always
        tourneyDefs.Clear();
        
        var tourneys = (IList) data["tournaments"];
        
        // Cache locally
        PlayerPrefs.SetString(cachekey, Json.Serialize(tourneys));

        foreach (IList defiList in tourneys)
        {
            BYOCTournamentDef newDef = new BYOCTournamentDef ();
            // Server entries arrive as lists already parsed from JSON, so loadDefObject is used
            // here rather than loadJSON.
            newDef.loadDefObject(defiList);
            tourneyDefs.Add(newDef);
            foreach (BYOCTournament t in activeTourneysList)
            {
                // Each new definition is given every running tournament in turn through
                // updateTourney, including tournaments with other names.
                newDef.updateTourney(t);
            }
        }
        
        // Re-arms the spawn step, so definitions that have no running tournament are created over
        // the following ticks.
        defsToCheck = tourneyDefs.Count();
    }

    /// <summary>
    /// Clears only the saved tournaments and the in-memory lists. Boost, difficulty, the definition
    /// cache and the static fields are kept. init then rebuilds the definitions and sends a new
    /// server request.
    /// </summary>
    public void resetData()
    {
        PlayerPrefs.DeleteKey(prefkey);
        activeTourneys.Clear();
        activeTourneysList.Clear();
        finishedTourneys.Clear();
        initialized = false;
        init();
    }

    public void storeData()
    {
        if (!initialized)
        {
            return;
        }

        // With no active tournaments nothing is written, including the finished list.
        if (activeTourneysList.Count < 1)
        {
            return;
        }

        // Throttle: a call within five seconds of the last save is dropped. Example: saves at 0 s
        // and 3 s write once, and a call at 6 s writes again.
        if (DateTime.Now.Subtract(lastSaved).TotalSeconds < 5)
        {
            return;
        }

        var tourneyhost = new List<object>();
        var activetournies = new List<object>();
        var inactivetournies = new List<object>();
        tourneyhost.Add(activetournies);
        tourneyhost.Add(inactivetournies);

        // localTime is now plus the time left on the 2x tournament sale. Example: 30 minutes left
        // on the sale and a tournament ending in 10 minutes gives a localTime after timeEnd, so
        // that tournament is flagged.
        DateTime localTime = DateTime.Now.Add(DefaultHandler<TimedSalesHandler>.Instance.GetRemainingTimeForLTO(SaleType.TimedSale10_2xTournamentWinning));

        foreach (BYOCTournament b in activeTourneysList)
        {
            //Because this is how the time is checked for award
            if (localTime > b.timeEnd)
            {
                // The flag is only ever set here, never cleared, so once a tournament is flagged
                // it stays doubled.
                b.prizeDoubledFromPerk = true;
            }

            activetournies.Add(b.serialize());
        }

        foreach (BYOCTournament b in finishedTourneys)
        {
            inactivetournies.Add(b.serialize());
        }

        var outStrings = Json.Serialize(tourneyhost);
        PlayerPrefs.SetString(prefkey, outStrings);
        PlayerPrefs.SetInt(tourneyboostkey, tourneyBoost);

        // The stamp is updated only after a full write, so an early return never delays the next
        // save.
        lastSaved = DateTime.Now;
    }

    public void loadTourneyDefs()
    {
        // Definitions are always rebuilt from scratch, so calling this twice does not duplicate
        // entries.
        if (tourneyDefs.Count > 0)
        {
            tourneyDefs.Clear();
        }
        // The cached server list takes priority over every built-in set below.
        if (PlayerPrefs.HasKey(cachekey))
        {
            string storage = PlayerPrefs.GetString(cachekey);
            var outdata = Json.Deserialize(storage) as IList;
            foreach (IList defiList in outdata)
            {
                BYOCTournamentDef newDef = new BYOCTournamentDef ();
                newDef.loadDefObject(defiList);
                tourneyDefs.Add(newDef);
            }
        }
        else if (SlotsApp.game == GlobalGameNames.GameNames.ByocNoahs)
        {
            BYOCTournamentDef newDef = new BYOCTournamentDef ();
            newDef.loadJSON("[\"Babylon Scroll Tournament\",1200,0,[\"NoahsArk\",\"TrialsOfJob\",\"BookOfEzikiel\",\"MarriageOfRuth\",\"JacobsLadder\",\"AbrahamAndIsaac\",\"LastSupper\"],500,15,30,5,1,25,1,2,3]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef ();
            newDef.loadJSON("[\"Holy Sacrament Tournament\",2100,1,[\"AdamEve\",\"ChristmasStory\",\"MiracleOfJesus\",\"JohanAndTheWhale\",\"SongOfSongs\",\"Creation\",\"Daniel\",\"TenCommandments\"],1500,25,45,5,1,25,1,4,4]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef ();
            newDef.loadJSON("[\"Blessed Prophecy Tournament\",3600,2,[\"BookOfExodus\",\"SamsonDelilah\",\"DavidGoliath\",\"JosephTheDreamer\",\"Resurrection\",\"EndOfDays\",\"TowerOfBabel\",\"CainAndAbel\"],3500,30,55,5,1,30,1,5,6]");
            tourneyDefs.Add(newDef);
        }
        else if (SlotsApp.game == GlobalGameNames.GameNames.ByocGrimms)
        {
            BYOCTournamentDef newDef = new BYOCTournamentDef ();
            newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"AliceInWonderland\",\"JungleBook\",\"LittleRedRidingHood\",\"LittleMermaid\",\"Pinocchio\"],500,15,30,5,1,25,1,2,3]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef ();
            newDef.loadJSON("[\"Three Wishes Tournament\",2100,1,[\"Cinderella\",\"PeterPan\",\"Nutcracker\",\"RobinHood\",\"Rapunzel\",\"ArabianNights\"],1500,25,45,5,1,25,1,4,4]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef ();
            newDef.loadJSON("[\"Golden Goose Tournament\",3600,2,[\"JackAndTheBeanstalk\",\"HanselAndGretel\",\"WizardOfOz\",\"SnowWhite\",\"Hunchback\",\"KingKong\",],3500,30,55,5,1,30,1,5,6]");
            tourneyDefs.Add(newDef);
        }
        else if (SlotsApp.game == GlobalGameNames.GameNames.BoycCarter)
        {
            BYOCTournamentDef newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Guerrilla Warfare Tournament\",1200,0,[\"CarterV\",\"Atlanta\",\"Miami\",\"Tampa\"],500,15,30,5,1,25,1,2,3]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"500 Degreez Tournament\",2100,1,[\"NOLA\",\"Houston\",\"Dallas\"],1500,25,45,5,1,25,1,4,4]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Tha Carter Tournament\",3600,2,[\"LA\",\"Chicago\",\"Vegas\"],3500,30,55,5,1,30,1,5,6]");
            tourneyDefs.Add(newDef);
        }
        else if (SlotsApp.game == GlobalGameNames.GameNames.BoycTut)
        {
            BYOCTournamentDef newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Sacred Tombs Tournament\",600,0,[\"EyeOfRa\",\"SecretsOfTheCanopic\",\"WatersOfLife\",\"MummysCurse\"],500,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],4000000]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Throne of Kings Tournament\",900,1,[\"GiftsOfTheGods\",\"PharaohsRevenge\",\"OpenerOfTheWays\",\"RiddleOfTheSphinx\",\"EgyptianMajesty\"],1500,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],4000000]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Gods Contest Tournament\",1200,2,[\"LadiesOfHeaven\",\"MysteriesOfDuat\",\"WingsOfIsis\",\"BastetsGames\"],3500,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],4000000]");
            tourneyDefs.Add(newDef);
        }
        else if (SlotsApp.game == GlobalGameNames.GameNames.ByocGods)
        {
            BYOCTournamentDef newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"Pirate\",\"RoaringTwenties\",\"Vampire\",\"CasanovasConquest\",\"RajasHarem\",\"ThreeKingdoms\",\"Elves\",\"Beethoven\"],100,15,30,5,1,25,1,2,3,[10,25,30,15,10,10],7500]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"BeautyAndTheBeast\",\"GrecianGoddesses\",\"PhantomOfTheOpera\",\"Valentine\",\"Tarzan\",\"RomeoAndJuliet\",\"OfficeAffairs\",\"SirenSong\"],150,25,45,5,1,25,1,4,4,[10,25,30,15,10,10],7500]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"Cleopatra\",\"Renaissance\",\"Geisha\",\"LadyGodiva\",\"ArthurAndGuinevere\",\"PrairiePassion\",\"LordsLadies\",\"DiaMuertos\"],200,30,55,5,1,30,1,5,6,[10,25,30,15,10,10],7500]");
            tourneyDefs.Add(newDef);
        }
        else if (SlotsApp.game == GlobalGameNames.GameNames.ByocWill)
        {
            BYOCTournamentDef newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"The Queen's Grand Tournament\",1200,0,[\"Macbeth\",\"RomeoAndJuliet\",\"Caesar\",\"HenryV\"],3500,50,80,5,1,25,1,4,5,[25,25,25,10,5,10],2500000]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"The Three Witches' Tournament\",900,2,[\"Maan\",\"Othello\",\"TwelfthNight\",\"RichardIII\"],1500,40,60,5,1,20,1,4,4,[25,25,25,10,5,10],2500000]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"The Fairies' Jubilee Tournament\",300,1,[\"Hamlet\",\"Midsummer\",\"TamingOfTheShrew\",\"Tempest\"],500,25,35,5,1,10,1,3,3,[25,25,25,10,5,10],2500000]");
            tourneyDefs.Add(newDef);
        }
        else if (SlotsApp.game == GlobalGameNames.GameNames.ByocLynn)
        {
            BYOCTournamentDef newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Nashville Grand Tournament\",2100,2,[\"AmarilloSky\",\"CrazyTown\",\"NightTrain\",\"TakeALittleRide\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Big Georgia Tournament\",1500,1,[\"DirtRoadAnthem\",\"TattoosOnThisTown\",\"MyKindaParty\",\"ShesCountry\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Great Macon Tournament\",1200,0,[\"BurninItDown\",\"BigGreenTractor\",\"FlyOverStates\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
            tourneyDefs.Add(newDef);
        }
        else if (SlotsApp.game == GlobalGameNames.GameNames.Spica)
        {
            BYOCTournamentDef newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Fire Queen Tournament\",420,0,[\"ClassicDeluxe\",\"GoldGrabber\",\"Lucky777s\",\"RolltheDice\",\"Sushi7\",\"TreasureSpins\",\"LuckyLincolns\"],70,25,60,5,1,10,1,3,2,[10,40,25,10,5,10],25000]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Jupiter Five Tournament\",600,1,[\"SuperHotFire\",\"DiamondDeluxe\",\"HotCash\",\"FruitSlots\",\"NileWilds\",\"PandaPlay\"],100,30,55,5,1,25,2,4,4,[10,40,25,10,5,10],25000]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Red Admiral Tournament\",720,2,[\"5xMultiStrip\",\"WhiskeyWilds\",\"SlotsofSports\",\"FeelingLucky\",\"ReelRubies\",\"FoolsGold\",\"BarMillions\",\"ClassicSlots\"],120,15,30,5,1,15,1,3,4,[10,40,25,10,5,10],25000]");
            tourneyDefs.Add(newDef);
            newDef = new BYOCTournamentDef();
            newDef.loadJSON("[\"Andromeda Tournament\",900,3,[\"FreedomWilds\",\"DejaVu\",\"RoseRiches\",\"RespinQueen\",\"ExtremeEmeralds\",\"FireworkFortunes\",\"CasinoReels\"],150,15,30,5,1,15,1,3,4,[10,40,25,10,5,10],25000]");
            tourneyDefs.Add(newDef);
        }
        else if (SlotsApp.game == GlobalGameNames.GameNames.ByocIrelandUltimate)
        {
            BYOCTournamentDef newDef = new BYOCTournamentDef();
            switch (SlotsApp.umbrellaGame)
            {
                case UmbrellaGames.GameNames.UMBRELLA1:
                    newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"ZooTrip\",\"ArabianNights\",\"TwelfthNight\",\"RajasHarem\",\"OfficeAffairs\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"HotCash\",\"RevolutionaryWar\",\"RobinHood\",\"IndependenceDay\",\"DucksFortune\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"SirenSong\",\"WizardOfOz\",\"Monumental\",\"LadyOfRio\",\"WhiteWhalesWinnings\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    break;
                case UmbrellaGames.GameNames.UMBRELLA2:
                    newDef.loadJSON("[\"Nebula Tournament\",600,0,[\"LuckyCats\",\"HollywoodGlamour\",\"LadyGodiva\",\"SirenSong\",\"RajasHarem\",\"ZooTrip\",\"LadyOfRio\",\"Midsummer\"],5000,15,30,5,1,15,1,3,4,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Virgo Stellar Tournament\",900,1,[\"Elves\",\"CleopatrasFortune\",\"LittleRedRidingHood\",\"DiaMuertos\",\"ArabianNights\",\"WizardOfOz\",\"TwelfthNight\",\"SultansStory\"],15000,25,45,5,1,20,1,4,3,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Andromeda Tournament\",1200,2,[\"RockCity\",\"RomeoAndJuliet\",\"UnicornLegends\",\"HotCash\",\"RevolutionaryWar\",\"RobinHood\",\"Monuments\",\"HenryV\"],35000,30,55,5,1,25,2,4,4,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    break;
                case UmbrellaGames.GameNames.UMBRELLA3:
                    newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"LordOfMagic\",\"MonteCarlo\",\"LordsLadies\",\"ThreeKingdoms\",\"LittleRedRidingHood\",\"LadyGodiva\",\"Midsummer\",\"HollywoodGlamour\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"KittyGlitz\",\"Pinocchio\",\"PrairiePassion\",\"DiaMuertos\",\"UnicornLegends\",\"RomeoAndJuliet\",\"Elves\",\"LuckyCats\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"Cyrano\",\"Caesar\",\"HotCash\",\"CleopatrasFortune\",\"RockCity\",\"SultansStory\",\"HenryV\",\"FatherOfTheGods\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    break;
                case UmbrellaGames.GameNames.UMBRELLA4:
                    newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"PrizedPups\",\"Pinocchio\",\"KittyGlitz\",\"LordOfMagic\",\"FruitSlots\",\"OneHotPenny\",\"Rapunzel\",\"SwanLake\"],50000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"HeavensCeiling\",\"AmericaTheBeautiful\",\"Cyrano\",\"LordsLadies\",\"DiamondsAreForever\",\"SultansStory\",\"TwelfthNight\",\"RichardIII\"],150000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"ReelInked\",\"CleopatrasFortune\",\"FatherOfTheGods\",\"DiaMuertos\",\"GemFortune\",\"HenryV\",\"HotCash\",\"HollywoodGlamour\"],350000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    break;
                case UmbrellaGames.GameNames.UMBRELLA5:
                    newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"BlazingWest\",\"Caesar\",\"Elves\",\"BenjaminFranklin\",\"HeavensCeiling\",\"OfficeAffairs\",\"OneHotPenny\",\"RomeoAndJuliet\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"Sushi7\",\"LadyOfRio\",\"LittleRedRidingHood\",\"UnicornLegends\",\"ZooTrip\",\"DiaMuertos\",\"LadyGodiva\",\"LordsLadies\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"AncientWonders\",\"Hamlet\",\"RockCity\",\"WhiteWhalesWinnings\",\"LuckyCats\",\"FruitSlots\",\"HotCash\",\"Rapunzel\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    break;
                case UmbrellaGames.GameNames.UMBRELLA6:
                    newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"BellesAndSpells\",\"RajasHarem\",\"PrairiePassion\",\"Beethoven\",\"Hunchback\",\"KissOfARose\",\"LoveSick\",\"OfficeAffairs\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"TheKingpin\",\"RobinHood\",\"BlazingWest\",\"RevolutionaryWar\",\"HenryV\",\"HeavensCeiling\",\"AncientWonders\",\"IndependenceDay\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"OdinsEpic\",\"ArabianNights\",\"Pinocchio\",\"DucksFortune\",\"LuckyWheel\",\"GemFortune\",\"SwanLake\",\"Midsummer\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    break;
                case UmbrellaGames.GameNames.UMBRELLA8:
                    newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"SherlocksQuest\",\"OwlsNest\",\"SwanLake\",\"DiamondsAreForever\",\"Elves\",\"PrairiePassion\",\"RobinHood\",\"PrizedPups\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"RomaniRoads\",\"BellesAndSpells\",\"SultansStory\",\"BenjaminFranklin\",\"Hunchback\",\"TheKingpin\",\"BlazingWest\",\"AncientWonders\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"ReelInked\",\"Caesar\",\"OdinsEpic\",\"HotCash\",\"Hamlet\",\"Cyrano\",\"Tempest\",\"CleopatrasFortune\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    break;
                case UmbrellaGames.GameNames.UMBRELLA7:
                    newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"PandaPlay\",\"FastAndWild\",\"OwlsNest\",\"PrizedPups\",\"RomeoAndJuliet\",\"PrairiePassion\",\"Maan\",\"HollywoodGlamour\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"BlueBadges\",\"TheKingpin\",\"RomaniRoads\",\"RockCity\",\"BellesAndSpells\",\"MonteCarlo\",\"MayanRevenge\",\"OfficeAffairs\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"RichardIII\",\"SherlocksQuest\",\"BlazingWest\",\"ReelInked\",\"IndependenceDay\",\"OdinsEpic\",\"TwelfthNight\",\"Sushi7\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    break;
                case UmbrellaGames.GameNames.UMBRELLA9:
                    newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"PlunderDownUnder\",\"MagicShow\",\"BlueBadges\",\"FastAndWild\",\"PrizedPups\",\"ReelInked\",\"OwlsNest\",\"SeasonsRiches\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"TheKrakenUnleashed\",\"SuperForce\",\"SlotsOfFish\",\"SherlocksQuest\",\"HeavensCeiling\",\"Sushi7\",\"CityOfGold\",\"BlazingWest\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"TheKingpin\",\"OdinsEpic\",\"ValkyriesFlight\",\"RomaniRoads\",\"WingsOfThePhoenix\",\"ClassicClassroom\",\"AtlantisLegends\",\"BellesAndSpells\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    break;
                case UmbrellaGames.GameNames.UMBRELLA10:
                    newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"GoldGrabber\",\"WhiteWhalesWinnings\",\"MayanRevenge\",\"Othello\",\"KittyGlitz\",\"LadyOfRio\",\"Pinocchio\",\"LoveSick\"],50000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"SlotCars\",\"MonteCarlo\",\"SlotsOfFish\",\"ClassicClassroom\",\"LuckyWheel\",\"SultansStory\",\"DucksFortune\",\"FruitSlots\"],150000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"RoundTable\",\"MonetsGarden\",\"TheKingpin\",\"TheKrakenUnleashed\",\"Monumental\",\"MoneyExpress\",\"MaraudersLoot\",\"WizardOfOz\"],350000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    break;
                case UmbrellaGames.GameNames.UMBRELLA11:
                    newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"Lucky777\",\"GiftsOfTheGods\",\"Sushi7\",\"Beethoven\",\"KittyGlitz\",\"GemFortune\",\"WatersOfLife\",\"SlotsOfFish\"],50000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"DemolitionSpins\",\"AtlantisLegends\",\"MedusasTreasure\",\"TwelfthNight\",\"SherlocksQuest\",\"MarcoPolo\",\"OneHotPenny\",\"BoyWizardsWinnings\"],150000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"SuperForce\",\"HerosJourney\",\"KingKong\",\"Cyrano\",\"RichardIII\",\"DoubleDiamonds\",\"Midsummer\",\"Elves\"],350000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    break;
                // This umbrella case adds seven definitions, while the other cases add three.
                case UmbrellaGames.GameNames.UMBRELLA12:
                    newDef.loadJSON("[\"Nebula Tournament\",1200,0,[\"MaraudersLoot\",\"MummysCurse\",\"RomaniRoads\",\"SlotsNoir\",\"ValkyriesFlight\",\"FightingFires\",\"WildCats\",\"BoyWizard\"],200000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Stellar Tournament\",1500,1,[\"AliceInWonderland\",\"ShadesOfSeduction\",\"JungleBook\",\"JeffersonsHistory\",\"Othello\",\"LittleMermaid\",\"MonstersFury\",\"HeavensCeiling\"],250000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Andromeda Tournament\",2100,2,[\"IndependenceDay\",\"KingKong\",\"SherlocksQuest\",\"BelleBeast\",\"TheSonnets\",\"FeelingLucky\",\"HotCash\",\"TheKrakenUnleashed\"],350000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Constellation Tournament\",420,3,[\"AntiguaAdventures\",\"LoveOnTheLam\",\"CentaursRealm\",\"ClassicClassroom\",\"RobinHood\",\"WhiteWhalesWinnings\",\"MedusasTreasure\"],70000,25,60,5,1,10,1,3,2,[10,40,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Aurora Tournament\",600,4,[\"WizardOfOz\",\"BellesAndSpells\",\"SuperForce\",\"SwanLake\",\"MayanRevenge\",\"DiamondsAreForever\",\"AtlantisLegends\"],100000,30,55,5,1,25,2,4,4,[10,40,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Epoch Tournament\",720,5,[\"CityOfGold\",\"LoveSick\",\"PetPrize\",\"BlueBadges\",\"SlotsOfFish\",\"TheKingpin\"],120000,15,30,5,1,15,1,3,4,[10,40,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Solara Tournament\",900,6,[\"KingLear\",\"MysticalHieroglyphs\",\"MachuPicchu\",\"RichardIII\",\"Maan\",\"EyeOfRa\"],120000,15,30,5,1,15,1,3,4,[10,40,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    break;
                case UmbrellaGames.GameNames.UMBRELLA13:
                    newDef.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"KittyGlitz\",\"CleopatrasFortune\",\"UnicornLegends\",\"LadyOfRio\",\"MayanRevenge\",\"SultansStory\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"WolfWild\",\"GemFortune\",\"HerosJourney\",\"FatherOfTheGods\",\"RockCity\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"FruitSlots\",\"MoneyExpress\",\"FreakinRich\",\"LuckyWheel\",\"DucksFortune\",\"WhiteWhalesWinnings\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
                    tourneyDefs.Add(newDef);
                    break;
                // An umbrella value with no case here adds nothing, and the definition created
                // before the switch is dropped.
                case UmbrellaGames.GameNames.UMBRELLA14:
                    newDef.loadJSON("[\"United Tournament\",420,0,[\"HillaryClinton\",\"BillClinton\",\"TheObamas\",\"StarSpangledBanner\",\"VeteransDay\",\"FDR\",\"MemorialDay\"],70000,25,60,5,1,10,1,3,2,[10,40,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Pollsters Tournament\",600,3,[\"Trump\",\"FreedomWilds\",\"AmericaTheBeautiful\",\"GeorgeBush\",\"Monumental\",\"Nixon\",\"RonaldReagan\"],100000,30,55,5,1,25,2,4,4,[10,40,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    newDef = new BYOCTournamentDef();
                    newDef.loadJSON("[\"Inaugural Tournament\",720,4,[\"JohnKennedy\",\"AbrahamLincoln\",\"IndependenceDay\",\"RevolutionaryWar\",\"ThomasJefferson\",\"BenjaminFranklin\",\"CivilWar\",\"GeorgeWashington\"],120000,15,30,5,1,15,1,3,4,[10,40,25,10,5,10],250000000]");
                    tourneyDefs.Add(newDef);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the tournament mapped to a machine, or null when the name is null or unmapped. The
    /// null check is needed because Dictionary lookups throw on a null key.
    /// </summary>
    public BYOCTournament getTournamentForMachine (string machineName)
    {
        if (machineName == null)
        {
            return null;
        }
        if (activeTourneys.ContainsKey (machineName)) {
            return activeTourneys[machineName];
        }
        return null;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so any change a caller makes alters the manager's
    /// active tournaments.
    /// </summary>
    public List<BYOCTournament> getTournamentList()
    {
        return activeTourneysList;
    }

    /// <summary>
    /// Credits one spin to the tournament mapped to the current level. Levels with no mapped
    /// tournament are ignored.
    /// </summary>
    public void playRound (decimal spent, decimal won)
    {
        if (activeTourneys.ContainsKey (LevelManager.currentLevelName) == false)
        {
            return;
        }

        BYOCTournament playedTournament = activeTourneys[LevelManager.currentLevelName];
        // The winnings are added to the player's score. The amount spent goes only to the prize
        // pool and the paid-spin totals below.
        playedTournament.playerScore += won;
        // firstPlayed is set only on the first scored spin. TrackTournamentEnded relies on this to
        // measure how long before the end the player joined.
        if (playedTournament.firstPlayed == DateTime.MinValue)
        {
            playedTournament.firstPlayed = DateTime.Now;
        }

        playedTournament.lastMachinePlayed = LevelManager.currentLevelName;
        playedTournament.incPrize (spent);
        // Only spins that cost something count as paid spins. A free spin with spent 0 changes the
        // average bet in analytics.
        if (spent > 0)
        {
            playedTournament.playerPaidSpin(spent);
        }
        // Saves through the five-second throttle, so most spins in a quick run are not written at
        // once.
        storeData();
    }

    public List<BYOCTournament> getFinishedTourneys()
    {
        return finishedTourneys;
    }

    // Pays a finished tournament's prize once, and answers the result shown to the player.
    public string payFinishedTourney(BYOCTournament t)
    {
        // Example: a payout of 5,000 with the sale flag set gives a prize of 10,000.
        decimal prize = t.getPlayerPayout() * (t.prizeDoubledFromPerk ? 2 : 1);
        // Credits are added only while the tournament is still queued. A second call for the same
        // tournament only returns the text.
        if (finishedTourneys.Contains(t))
        {
            App.Player.AddCredits(prize, Events.TOURNAMENT_REWARD);
            App.Tracker.track(Events.TOURNAMENT_WIN, "Amount", prize);
            NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
            clearFinishedTourney(t);
            // Resets the throttle so the removal is saved at once instead of waiting out the five
            // seconds.
            lastSaved = DateTime.MinValue;
            storeData();
        }
        // The result text uses the doubled prize. A prize of zero gives the plain "tournament
        // over" message.
        return prize > 0
            ? string.Format(Localization.Localize("tournament_won", "You finished {0} and won {1}!"), Ordinal.GetOrdinalFormat(t.getPlayerPlace()), prize.ToString(Game.numberFormatInt))
            : Localization.Localize("tournament_over", "The tournament is over.");
    }

    /// <summary>
    /// Removes a tournament from the payout queue and counts it as a win when its payout is
    /// positive. Calling it directly drops the tournament without paying any credits.
    /// </summary>
    public void clearFinishedTourney(BYOCTournament t)
    {
        if (t.getPlayerPayout() > 0)
        {
            App.Player.Properties.TournamentWins += 1;
        }
        finishedTourneys.Remove(t);
    }

    public void debugSpeedUpTourneys()
    {
        int offsetter = 30;
        // Moves the end times to 30, 45, 60 and so on seconds from now, in list order, so
        // tournaments close one after another on separate ticks.
        foreach (BYOCTournament t in activeTourneysList)
        {
            t.timeEnd = System.DateTime.Now.AddSeconds(offsetter);
            offsetter += 15;
        }
    }
    
    public void debugSpeedUpTourneysMore()
    {
        // Moves every end time 15 seconds earlier. Repeated calls push tournaments past their end,
        // and Update then closes them one per tick.
        foreach (BYOCTournament t in activeTourneysList)
        {
            t.timeEnd = t.timeEnd.AddSeconds(-15);
        }
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        // Pausing only schedules the reminder and does not save, so the throttled saves made
        // during play are what persist.
        if (pauseStatus)
        {
            ScheduleReminderNotification();
        }
    }

    public void OnApplicationQuit()
    {
        // On quit the reminder is scheduled and the throttle is cleared, so the final save is not
        // skipped.
        ScheduleReminderNotification();
        lastSaved = DateTime.MinValue;
        storeData();
    }

    private void ScheduleReminderNotification()
    {
        // No reminder is posted while a purchase is in progress.
        if (InAppPurchasesManager.inPurchaseIntent)
        {
            return;
        }

        // Collect valid tourneys
        BYOCTournament nextTourney = null;
        foreach (BYOCTournament t in activeTourneysList)
        {
            // Candidates are tournaments still running, with a positive payout, a recorded
            // machine, and not abandoned. Of these, the one that ends soonest is picked.
            if (t.timeEnd.CompareTo(DateTime.Now) > 0 && t.getPlayerPayout() > 0 && t.lastMachinePlayed != null &&
                !t.abandoned)
            {
                // PLAYED SLOT
                if (nextTourney == null || t.timeEnd < nextTourney.timeEnd)
                {
                    nextTourney = t;
                }
            }
        }

        if (nextTourney != null)
        {
            // Minutes left are measured from five seconds ahead, when the notification fires, and
            // shown as at least 1. Example: 12.6 minutes prints "13", and 0.4 prints "1".
            TimeSpan diff = nextTourney.timeEnd - DateTime.Now.AddSeconds(5);
            var totalMinutes = Math.Max(diff.TotalMinutes, 1).ToString("##,##0");

            string notifMsg = string.Format(Localization.Localize("LN_TOURNAMENT_REMINDER",
                                                                   "WAIT! You are {0} with {1} min left in the Tournament!", false),
                Ordinal.GetOrdinalFormat(nextTourney.getPlayerPlace()),
                totalMinutes);

            // The last machine played goes into the notification data as "scene".
            var module = nextTourney.lastMachinePlayed;
            // The notification is set to fire five seconds from now, using UTC time.
            var fireNow = DateTime.UtcNow.AddSeconds(5);

            var customData = new Dictionary<string, object>();
            customData.Add("scene", module);
            customData.Add("notification_type", "20");

            LocalNotificationsPlugin.PostNotification(NotificationType.GENERAL, fireNow, notifMsg, customData);
        }
    }
}
