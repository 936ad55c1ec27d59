/*
 * Shows the golden dragon free-game multipliers. A row of dragon orbs gets labels from
 * freegameLineMultList, and there is a pool of centre orbs, one per reel cell. At spin start the
 * labels are refreshed and the orb whose multiplier equals freegameLineMult is focused. When that
 * orb's forward animation ends, "OnGoldenDragonOrbCenter" tints the centre orbs, shows the first
 * one and starts the flame blast. Each "ShowGoldenDragonMultiplier" sends the next centre orb to a
 * wild. At spin end the orbs go to the coin stack if something was won, or back to the origin. A
 * returning orb's notification ends the focus.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldenDragonUI : MonoBehaviour
{
    [SerializeField] private UIRadialGrid radialGrid = null;
    [SerializeField] private GameObject centerOrbsGroup = null;
    [SerializeField] GoldenDragonOrb centerOrbPrefab;
    /// <summary>
    /// If the multiplier list is shorter than this array, the extra orbs are hidden; entries past
    /// the array's length are never shown.
    /// </summary>
    [SerializeField] private GoldenDragonOrb[] dragonOrbs = new GoldenDragonOrb[6];
    [SerializeField] private ParticleSystem flameBlast = null;
    [SerializeField] private GameObject fireLight = null;
    [SerializeField] private ParticleSystem flameArea = null;

    private GoldenDragonOrb focusedOrb;
    private GoldenDragonSlotMachine goldenDragonMachine;
    private List<GoldenDragonOrb> centerOrbsList = new List<GoldenDragonOrb>();
    /// <summary>
    /// Number of wilds reached this spin, which is also the index of the next centre orb to send.
    /// </summary>
    private int numOfWilds = 0;

    private void Awake()
    {
        Initialize();
    }

    private void OnEnable()
    {
        OnSpinStarted();
    }

    private void OnDisable()
    {
        UnFocusOrb();
    }

    private void Initialize()
    {
        goldenDragonMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as GoldenDragonSlotMachine;

        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnGoldenDragonOrbCenter");
        NotificationCenter.DefaultCenter.AddObserver(this, "ShowGoldenDragonMultiplier");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnGoldenDragonOrbReturn");

        // Instantiate the objects that will move to the display
        for (int i = 0; i < goldenDragonMachine.numberOfReels; i++)
        {
            for (int j = 0; j < goldenDragonMachine.numberOfRows; j++)
            {
                GameObject newObject = NGUITools.AddChild(centerOrbsGroup, centerOrbPrefab.gameObject);
                GoldenDragonOrb orb = newObject.GetComponent<GoldenDragonOrb>();
                centerOrbsList.Add(orb);
            }
        }

        // Hides every centre orb until a focus completes.
        CenterOrbsActive(false, centerOrbsList.Count);
    }

    private void FocusOrb(GoldenDragonOrb orb)
    {
        // Plays every dragon orb back before focusing one, so at most one orb stays focused.
        UnFocusAll();

        // FindOrbFromMultiplier returns null when no orb carries the current multiplier; then
        // nothing is focused and the centre orbs stay hidden.
        if (orb == null)
        {
            return;
        }

        focusedOrb = orb;
        focusedOrb.Animate(true);
        CenterOrbsSetLabel(goldenDragonMachine.freegameLineMult);
    }

    private void UnFocusOrb()
    {
        if (focusedOrb == null)
        {
            return;
        }

        // Shows again the dragon orb that OnFocusComplete hid.
        focusedOrb.SetActive(true);
        CenterOrbsActive(false, centerOrbsList.Count);

        UnFocusAll();
        BlastEffect(false);

        focusedOrb = null;

        RepositionGrid();
    }

    /// <summary>
    /// Runs when the focused orb's forward scale tween ends: the first centre orb takes the focused
    /// orb's place and the blast effect starts.
    /// </summary>
    private void OnFocusComplete()
    {
        CenterOrbsActive(true, 1);
        focusedOrb.SetActive(false);
        BlastEffect(true);
        RepositionGrid();
    }

    private void UnFocusAll()
    {
        for (int i = 0; i < dragonOrbs.Length; i++)
        {
            dragonOrbs[i].Animate(false);
        }
    }

    /// <summary>
    /// Example: a list of three values labels and shows orbs 0 to 2 and hides orbs 3 to 5.
    /// </summary>
    private void UpdateOrbs()
    {
        for (int i = 0; i < dragonOrbs.Length; i++)
        {
            if (i < goldenDragonMachine.freegameLineMultList.Count)
            {
                dragonOrbs[i].SetUpLabel(goldenDragonMachine.freegameLineMultList[i]);
                dragonOrbs[i].SetActive(true);
            }
            else
            {
                dragonOrbs[i].SetActive(false);
            }
        }

        CenterOrbsSetLabel(goldenDragonMachine.freegameLineMult);
        RepositionGrid();
    }

    private void ResetOrbs()
    {
        CenterOrbsActive(false, centerOrbsList.Count);

        for (int i = 0; i < dragonOrbs.Length; i++)
        {
            dragonOrbs[i].SetActive(false);
        }

        RepositionGrid();
    }

    private void SetEffectColors()
    {
        flameBlast.startColor = focusedOrb.effectColor;
        flameArea.startColor = focusedOrb.effectColor;
    }

    private void OnSpinStarted()
    {
        //	Reset center orbs
        numOfWilds = 0;
        // Puts every centre orb back at local zero with its tween stopped, so the orbs from the
        // last spin do not keep moving.
        for (int i = 0; i < centerOrbsList.Count; i++)
        {
            centerOrbsList[i].ResetOrb();
        }

        UpdateOrbs();
        FocusOrb(FindOrbFromMultiplier(goldenDragonMachine.freegameLineMult));
    }

    private void OnGoldenDragonOrbCenter(Notification notif)
    {
        // Only `notif` is null-checked here; notif.data is used directly.
        if (notif != null && notif.data.Contains("color"))
        {
            Color orbColor = (Color)notif.data["color"];

            for (int i = 0; i < centerOrbsList.Count; i++)
            {
                centerOrbsList[i].sprite.color = orbColor;
            }
        }

        OnFocusComplete();
    }

    private void ShowGoldenDragonMultiplier(Notification notif)
    {
        // A notification without both "reel" and "row" is ignored.
        if (notif == null || !notif.data.Contains("reel") || !notif.data.Contains("row"))
        {
            return;
        }

        MoveCenterOrbToWild((int)notif.data["reel"], (int)notif.data["row"]);
    }

    private void OnSpinEnded()
    {
        if (numOfWilds > 0)
        {
            // All centre orbs, shown or not, fly to the coin stack. Each will come back after its
            // delay, and the return notification then ends the focus.
            if (goldenDragonMachine.finalCreditPayout > 0)
            {
                for (int i = 0; i < centerOrbsList.Count; i++)
                {
                    centerOrbsList[i].MoveToPosition(MonoSingleton<TransformPositionManager>.Instance.GetPosition("BASE_COIN_STACK_CENTER").position, true, true);
                }
            }
            else
            {
                for (int i = 0; i < centerOrbsList.Count; i++)
                {
                    centerOrbsList[i].MoveBackToOrigin();
                }
            }
        }
        else
        {
            // With no wilds the focus ends at once, because no orb will send a return
            // notification.
            UnFocusOrb();
        }
    }

    /// <summary>
    /// Every centre orb posts this on its return; after the first one focusedOrb is null and
    /// UnFocusOrb returns early.
    /// </summary>
    private void OnGoldenDragonOrbReturn()
    {
        UnFocusOrb();
    }

    private void RepositionGrid()
    {
        radialGrid.Reposition();
    }

    private void BlastEffect(bool isActive)
    {
        if (isActive)
        {
            SetEffectColors();
            flameBlast.Play();
            flameArea.Play();

            MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.rewards.multiplierChange, "UI");
        }
        else
        {
            flameArea.Stop();
        }

        NGUITools.SetActive(fireLight, isActive);
    }

    private void MoveCenterOrbToWild(int col, int row)
    {
        // The row is passed to SymbolPositionManager as row + 1.
        Vector3 newPosition = MonoSingleton<SymbolPositionManager>.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.GAME, col, row + 1);
        NGUITools.SetActive(centerOrbsList[numOfWilds].gameObject, true);
        centerOrbsList[numOfWilds].MoveToPosition(newPosition, true, false);
        numOfWilds++;

        // The orbs not yet used are moved to this wild at once, so the next wild's orb flies from
        // here and not from the centre.
        for (int i = numOfWilds; i < centerOrbsList.Count; i++)
        {
            centerOrbsList[i].SetPosition(newPosition);
        }
    }

    private void CenterOrbsSetLabel(int multiplier)
    {
        for (int i = 0; i < centerOrbsList.Count; i++)
        {
            centerOrbsList[i].SetUpLabel(multiplier);
        }
    }

    /// <summary>
    /// Orbs below affectedOrb get isActive and the rest get the opposite: (true, 1) shows only orb
    /// 0, and (false, Count) hides all of them.
    /// </summary>
    private void CenterOrbsActive(bool isActive, int affectedOrb)
    {
        for (int i = 0; i < centerOrbsList.Count; i++)
        {
            if (i < affectedOrb)
            {
                NGUITools.SetActive(centerOrbsList[i].gameObject, isActive);
            }
            else
            {
                NGUITools.SetActive(centerOrbsList[i].gameObject, !isActive);
            }
        }
    }

    /// <summary>
    /// Returns the first orb with an equal multiplier, or null if none has it.
    /// </summary>
    private GoldenDragonOrb FindOrbFromMultiplier(int multi)
    {
        for (int i = 0; i < dragonOrbs.Length; i++)
        {
            if (dragonOrbs[i].multiplier == multi)
            {
                return dragonOrbs[i];
            }
        }

        return null;
    }
}
