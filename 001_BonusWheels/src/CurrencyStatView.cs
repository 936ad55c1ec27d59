/*
 * Shows one player currency (credits, eggs, keys or powerups) in a counting label with an icon, a
 * trough background and an optional more-button. Awake sizes the trough, hooks the label's tick
 * events to highlight and particle effects, and in play mode listens for player-stat and
 * server-data notifications. Each notification calls RefreshLabel, which ticks the label toward
 * the player's current amount unless the display is held. In edit mode, only a placeholder string
 * is written to the label.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Because of this attribute Awake also runs in the editor, so the play-mode-only steps below check
/// Application.isPlaying.
/// </summary>
[ExecuteInEditMode]
public class CurrencyStatView : MonoBehaviour
{
    [System.Serializable]
    public class UISetup
    {
        public ButtonOpenStore moreButton;
        public UISprite trough;
        public TickUpLabel tickLabel;
        public UILabel label;
        public VariableGameBasedSprite currencySprite;
        public ParticleSystem particleFlash;
        public TweenAlpha[] highlights;
    }

    /// <summary>
    /// While true, stat notifications and OnEnable leave the shown number as it is.
    /// </summary>
    public bool holdDisplayValue { get; private set; }

    public VariableGameBasedSprite.VariableSpriteType currency;
    private VariableGameBasedSprite.VariableSpriteType lastCurrency;

    [SerializeField]
    private int labelWidthOffset = 0;

    [SerializeField]
    private float width = 400f;
    [SerializeField]
    private float height = 69f;

    public Transform coinsFlyPos;

    [SerializeField]
    bool moreIsPlus;

    public bool showMoreButton = true;

    /// <summary>
    /// The more-button width taken off the label's line width in UpdateTrough.
    /// </summary>
    private float MORE_BUTTON_WIDTH {
        get {
            if (moreIsPlus) {
                return 45f;    // Width for "+"
            } else {
                return 108f;    // Width for "MORE"
            }
        }
    }

    [SerializeField]
    private UISetup UI;

    public float GetTickTimeLeft()
    {
        return UI.tickLabel.GetCountUpTimeLeft();
    }

    /// <summary>
    /// The label is refreshed instantly here so later ticks start from the real value instead of
    /// counting up from zero.
    /// </summary>
    void Awake()
    {
        if (UI.trough != null)
        {
            UI.trough.transform.localScale = new Vector3(width, height, 1);
        }

        if(UI.tickLabel != null)
        {
            UI.tickLabel.onTickUp += PlayAllLigts;
        }

        UpdateCurrency();

        // Notifications are observed only in play mode, since Awake also runs in the editor.
        if (Application.isPlaying)
        {
            NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnServerDataReceived");
        }

        // Initial value, start TickTo with right value so that it can jump up without problem.
        if (!holdDisplayValue) {
            RefreshLabel(TickUpLabel.TickOptions.Instant);
        }

		UpdateMoreButton ();
        UpdateTrough();
    }

    /// <summary>
    /// Unhooks the tick handler that Awake added, so the label does not call back into this view
    /// after it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (UI.tickLabel != null)
        {
            UI.tickLabel.onTickUp -= PlayAllLigts;
        }
    }

    /// <summary>
    /// Waits 0.2 seconds and then turns on every child of this object.
    /// </summary>
    IEnumerator DeferredShowStats()
    {
        yield return new WaitForSeconds(0.2f);
        NGUITools.SetActiveChildren(gameObject, true);
    }

    /// <summary>
    /// Set by OnDisable, so the next OnEnable skips the instant refresh once and the label's count
    /// can carry on.
    /// </summary>
    bool resume = false;
    /// <summary>
    /// On the first enable after Awake, resume is still false, so the label is refreshed instantly
    /// again.
    /// </summary>
    void OnEnable()
    {
        if (!holdDisplayValue && !resume) {
            RefreshLabel(TickUpLabel.TickOptions.Instant);
        }
        resume = false;
    }

    void Update()
    {

    }

    /// <summary>
    /// Also turns off metric abbreviation, so the full formatted number is always shown.
    /// </summary>
    void UpdateCurrency()
    {
        if (UI.currencySprite != null)
        {
            UI.currencySprite.ChangeSprite(currency, 1);
        }
        lastCurrency = currency;
        UI.tickLabel.useMetricDisplay = false;

        if (Application.isEditor && !Application.isPlaying)
        {
            UpdateLabelPreview();
        }
    }

    /// <summary>
    /// Unlike HoldDisplayValue, releasing the hold here does not refresh the label.
    /// </summary>
    public void SetHoldDisplayValue(bool held) {
        holdDisplayValue = held;
    }

    /// <summary>
    /// Releasing the hold refreshes at once with TickUpOnly, so any gain made during the hold
    /// counts up.
    /// </summary>
    public void HoldDisplayValue(bool held) {
        holdDisplayValue = held;
        if (!held) {
            UpdatePlayerStats(null);
        }
    }

    void OnServerDataReceived(Notification notification) {
        UpdatePlayerStats(notification);
    }

    /// <summary>
    /// With TickUpOnly, a value that went down is not animated: the label's count loop does not run
    /// and the value jumps straight to the target.
    /// </summary>
    void UpdatePlayerStats(Notification notification) {
        if (!holdDisplayValue) {
            RefreshLabel(TickUpLabel.TickOptions.TickUpOnly);
        }
    }

    void OnDisable()
    {
        resume = true;
    }

    public void ForceUpdate()
    {
        RefreshLabel(TickUpLabel.TickOptions.Instant);
    }

    /// <summary>
    /// Does nothing outside play mode. The view is shown only when its currency is one of the
    /// store's available purchases.
    /// </summary>
    public void RefreshLabel(TickUpLabel.TickOptions tickOptions)
    {
        if (!Application.isPlaying) {
            return;
        }

        // Each available purchase is checked in turn. With an empty list, contains stays false and
        // the view is hidden.
        bool contains = false;
        foreach (Consumable consumable in App.Configuration.storeConfig.availablePurchases) {
            if (currency == VariableGameBasedSprite.ConvertConsumableToSpriteType(consumable)) {
                contains = true;
            }
        }

        NGUITools.SetActive(gameObject, contains); 

        Player player = App.Player;
        // Credits use the game's integer number format, and the other currencies use "n0" with
        // group separators.
        switch (currency) {
            case VariableGameBasedSprite.VariableSpriteType.credits:
                UI.tickLabel.TickTo(player.credits, Game.numberFormatInt, tickOptions);
                break;
            case VariableGameBasedSprite.VariableSpriteType.eggs:
                UI.tickLabel.TickTo(player.Properties.Eggs.Count, "n0", tickOptions);
                break;
            case VariableGameBasedSprite.VariableSpriteType.keys:
                UI.tickLabel.TickTo(player.Properties.keys, "n0", tickOptions);
                break;
            case VariableGameBasedSprite.VariableSpriteType.powerups:
                UI.tickLabel.TickTo(player.Properties.GetPowerupTotalQuantity(), "n0", tickOptions);
                break;
            default:
                Debug.LogError("currency not implmented for display: " + currency);
                break;
        }
    }

    /// <summary>
    /// Rescales the trough to width by height, then fits the label's line width inside it.
    /// </summary>
    void UpdateTrough()
    {
        if (UI.trough == null)
        {
            return;
        }

        UI.trough.transform.localScale = new Vector3(width, height, 1);

        // For Center Anchor
        // Left side of MORE Button : UILabel
        // Left side of UILabel     : Trough
        // Left side of Trough      : Width - 10(Left Margin (+ on the left) )
        // Offset                   : MORE Width + Local Label Offset(+ on the right)
        if (UI.trough.transform.hasChanged) {
            // Example with width 400, this object's scale x at 1, the "MORE" button shown and no
            // offset: (400 - 40 - 108) * 1 = 252. With "+" instead of MORE: 400 - 40 - 45 = 315.
            UI.label.lineWidth = (int)((UI.trough.transform.localScale.x - (width / 10) * (1 / transform.localScale.x) - (showMoreButton ? MORE_BUTTON_WIDTH : 0)) * (1 / transform.localScale.x)) + labelWidthOffset;
        }
    }

    /// <summary>
    /// Returns early only when there is no button and none is wanted.
    /// </summary>
    void UpdateMoreButton()
    {
        if (UI.moreButton == null && !showMoreButton) {
            return;
        }

        float gap = 8;
        if (UI.moreButton == null) {
            Debug.LogError("UI.moreButton is null");
        }

        if (UI.moreButton.button == null) {
            Debug.LogError("UI.moreButton.button is null");
        }

        // Keeps the button's x scale and stretches its height to match the view's height.
        UI.moreButton.button.tweenTarget.transform.localScale = new Vector3(UI.moreButton.button.tweenTarget.transform.localScale.x, height, 1);

        // The active state is changed only when it differs from showMoreButton. Both branches move
        // the label to x = -8 and refresh its panel so it is redrawn.
        if (!showMoreButton && UI.moreButton.gameObject.activeSelf) {
            NGUITools.SetActive(UI.moreButton.gameObject, false);
            UI.label.transform.localPosition = new Vector3(-gap, UI.label.transform.localPosition.y, 1);
            UI.label.panel.Refresh();
        } else if (showMoreButton && !UI.moreButton.gameObject.activeSelf) {
            NGUITools.SetActive(UI.moreButton.gameObject, true);
            UI.label.transform.localPosition = new Vector3(-gap, UI.label.transform.localPosition.y, 1);
            UI.label.panel.Refresh();
        }
    }

    /// <summary>
    /// Editor placeholder text sized for the longest expected value. Currencies not listed here
    /// show "0".
    /// </summary>
    void UpdateLabelPreview()
    {
        string preview = "0";
        switch (currency) {
            case VariableGameBasedSprite.VariableSpriteType.credits:
                preview = "0,000,000.00";
                break;
            case VariableGameBasedSprite.VariableSpriteType.keys:
                preview = "00";
                break;
            case VariableGameBasedSprite.VariableSpriteType.eggs:
                preview = "00";
                break;
            case VariableGameBasedSprite.VariableSpriteType.powerups:
                preview = "00";
                break;
        }

        UI.label.text = preview;
    }

    /// <summary>
    /// Runs on every frame of a tick-up, through the label's onTickUp event.
    /// </summary>
    void PlayAllLigts()
    {
        PlayHighlights();
        PlayParticleFlash();
    }

    void PlayHighlights()
    {
        if (UI.highlights.Length > 0)
        {
            for (int i = 0; i < UI.highlights.Length; i++)
            {
                // A tween that has finished (factor 1) is reset first so Play replays it from the
                // start instead of doing nothing.
                if (UI.highlights[i].tweenFactor == 1)
                {
                    UI.highlights[i].Reset();
                }
                UI.highlights[i].Play(true);
            }
        }
    }

    /// <summary>
    /// Emits 2 particles per call, so a long count gives a steady stream of flashes.
    /// </summary>
    void PlayParticleFlash()
    {
        if (UI.particleFlash == null)
        {
            return;
        }

        UI.particleFlash.Emit(2);
    }
}
