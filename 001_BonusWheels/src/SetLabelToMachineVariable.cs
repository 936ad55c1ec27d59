/*
 * Keeps an NGUI label on the same object showing one value read from the current slot machine. The
 * value is chosen by the machineVariable setting, and some values depend on the machine type.
 * Awake caches the label and subscribes to spin start and end notifications according to the
 * refresh flags at that moment. Start fills the label first, and later refreshes come from those
 * notifications and, if enabled, from re-enabling the object. UpdateLabel does the formatting,
 * with helpers that pick the multiplier or line count for each machine type.
 */
using UnityEngine;

public class SetLabelToMachineVariable : MonoBehaviour {

    public enum MachineVariables { LastWin, FreeSpinsRemaining, FreeSpinsTotalCredits, CreditWinningsMult, AtlantisTotalFreespinBonusSymbols, AtlantisTotalFreespinPayout, FreeSpinsGained, CreditWinningMultNoX, LinesPlayed, RespinsRemaining };
    public MachineVariables machineVariable;
    
    private UILabel label;

    private AtlantisSlotMachine _atlantisMachine;
    /// <summary>
    /// Lazily casts the engine's machine; when the machine is not an AtlantisSlotMachine the cast
    /// gives null, so the lookup is retried on every access.
    /// </summary>
    private AtlantisSlotMachine atlantisMachine {
        get {
            if (_atlantisMachine == null) {
                _atlantisMachine = SlotsEngine.Instance.machine as AtlantisSlotMachine;
            }
            return _atlantisMachine;
        }
    }
    
    public AudioClip updateCountSound;

    [Header("When to refresh:")]
    public bool refreshOnSpinStarted = true;
    public bool refreshOnSpinEnded = true;
    public bool refreshOnEnable = true;
    /// <summary>
    /// Unity calls OnEnable before Start on first activation; this flag lets Start do the initial
    /// fill alone, without a duplicate refresh.
    /// </summary>
    private bool firstEnable = true;

    void Awake() {
        label = GetComponent<UILabel>();

        if (refreshOnSpinStarted)
            NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");

        if (refreshOnSpinEnded)
            NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
    }

	void Start ()
    {
        UpdateLabel();
    }

    void OnEnable() {
        // Only later re-enables refresh here, when refreshOnEnable is set.
        if (!firstEnable && refreshOnEnable)
            UpdateLabel();

        firstEnable = false;
    }
	
    private void UpdateLabel() {
        switch (machineVariable) {
            case MachineVariables.LastWin: label.text = SlotsEngine.Instance.machine.lastWin.ToString(Game.numberFormatInt); break;
            case MachineVariables.FreeSpinsRemaining: label.text = SlotsEngine.Instance.machine.GetTokenCount(SlotMachine.SpinType.FREESPIN).ToString(); break;
            case MachineVariables.FreeSpinsTotalCredits: label.text = SlotsEngine.Instance.machine.totalFreespinPayout.ToString(Game.numberFormatInt); break;
            // Prefixes the multiplier with "X", so a multiplier of 3 shows as "X3".
            case MachineVariables.CreditWinningsMult: label.text = "X" + GetMultiplier(SlotsEngine.Instance.machine.type); break;
            case MachineVariables.AtlantisTotalFreespinBonusSymbols:
                // Compares the shown text with the new count before assigning it, so the update
                // sound plays only when the count changed since the last refresh.
                if (label.text != atlantisMachine.totalFreespinBonusSymbols.ToString()) {
                    MonoSingleton<SlotsSounds>.Instance.PlaySound(updateCountSound, "UI");
                }
                label.text = atlantisMachine.totalFreespinBonusSymbols.ToString();
                break;
            case MachineVariables.AtlantisTotalFreespinPayout: label.text = atlantisMachine.totalFreespinPayout.ToString(); break;
            // Shows the gain with a plus sign, so 5 spins gained reads "+5".
            case MachineVariables.FreeSpinsGained: label.text = "+" + SlotsEngine.Instance.machine.freespinsGained.ToString(); break;
            case MachineVariables.CreditWinningMultNoX: label.text = GetMultiplier(SlotsEngine.Instance.machine.type).ToString(); break;
            case MachineVariables.LinesPlayed: label.text = GetLinesPlayed(SlotsEngine.Instance.machine.type).ToString(); break;
            case MachineVariables.RespinsRemaining: label.text = SlotsEngine.Instance.machine.GetTokenCount(SlotMachine.SpinType.RESPIN).ToString(); break;
        }
    }

    /// <summary>
    /// Knight machines report colosseumMult and Pyramid machines report freegameMult; every other
    /// type converts creditWinningsMult to int by parsing its string form.
    /// </summary>
    private int GetMultiplier(SlotMachine.MachineType machineType) {
        switch (machineType){
        case SlotMachine.MachineType.Knight:
            KnightSlotMachine machine = SlotsEngine.Instance.machine as KnightSlotMachine;
            return machine.colosseumMult;
        case SlotMachine.MachineType.Pyramid:
            PyramidSlotMachine pyrmid = SlotsEngine.Instance.machine as PyramidSlotMachine;
            return pyrmid.freegameMult;
        default:
            return int.Parse(SlotsEngine.Instance.machine.creditWinningsMult.ToString());
        }
    }

    /// <summary>
    /// Catapult machines use their own numberOfLines; all other types use the engine machine's
    /// lineLevelSelection.
    /// </summary>
    private int GetLinesPlayed(SlotMachine.MachineType machineType) {
        switch (machineType) {
            case SlotMachine.MachineType.Catapult:
                CatapultSlotMachine machine = SlotsEngine.Instance.machine as CatapultSlotMachine;
                return machine.numberOfLines;
            default:
                return SlotsEngine.Instance.machine.lineLevelSelection;
        }
    }

    /// <summary>
    /// Runs only if refreshOnSpinStarted was true in Awake, when the observer was registered.
    /// </summary>
    private void OnSpinStarted(Notification notification) {
        UpdateLabel();
    }

    /// <summary>
    /// Runs only if refreshOnSpinEnded was true in Awake.
    /// </summary>
    private void OnSpinEnded(Notification notification) {
        UpdateLabel();
    }

}
