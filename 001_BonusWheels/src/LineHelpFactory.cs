/*
 * Builds one help block for each payline of the current slot machine under a UIGrid, starting at
 * startLine and showing at most maxLines lines so several factories can split the lines into
 * pages. RefreshView can be called again to rebuild the blocks, and each block gets the line's
 * reel pattern and its color.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class LineHelpFactory : MonoBehaviour
{
    public LineHelpBlock lineBlockPrefab;
    public LineHelpBlock lineFruitBlock;
    [SerializeField]
    private UIGrid grid;

    [Tooltip("Start at this line")]
    public int startLine = 0;

    /// <summary>
    /// Children are cleared only after a first build, so any children placed in the scene survive
    /// the first RefreshView.
    /// </summary>
    private bool hasInitalized = false;

    [SerializeField]
    private bool runOnStart = true;

    [Tooltip("Maximum number of lines to show on this factory (use this to split into pages)")]
    public int maxLines = 120;

    void Start()
    {
        if (!runOnStart) {
            return;
        }

        RefreshView();
    }

    public void RefreshView()
    {
        if (grid == null) {
            grid = gameObject.GetComponent<UIGrid>();
        }

        // Walks backward because detaching a child changes the indices of the ones after it.
        if (hasInitalized && grid.transform.childCount > 0) {
            for (int i = grid.transform.childCount - 1; i >= 0; i--) {
                Transform child = grid.transform.GetChild(i);
                // Destroy takes effect at the end of the frame, so the child is detached first to
                // keep it out of the Reposition call below.
                child.parent = null;
                Destroy(child.gameObject);
            }

        }

        int totalLinesToDraw = SlotsEngine.Instance.machine.numberOfLines;

        // Catapult machines list their maximum number of lines instead of the current
        // numberOfLines.
        if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Catapult) {
            CatapultSlotMachine catMachine = SlotsEngine.Instance.machine as CatapultSlotMachine;
            totalLinesToDraw = catMachine.maxNumberOfLines;
        }

        if (startLine >= totalLinesToDraw) {
            return;
        }

        for (int i = startLine; i < totalLinesToDraw; i++) {
            if (i >= startLine + maxLines) {
                break;
            }

            int[] line = SlotsEngine.Instance.machine.lineStrings[i];

            GameObject goLine = NGUITools.AddChild(gameObject, SlotsEngine.Instance.machine.type != SlotMachine.MachineType.TheFruit ?  lineBlockPrefab.gameObject : lineFruitBlock.gameObject);
            LineHelpBlock block = goLine.GetComponent<LineHelpBlock>();

            // Lines are indexed from zero here but passed to GetLineColor as one-based numbers.
            block.Init(line, LinesManager.Instance.GetLineColor(i + 1));
        }

        grid.Reposition();

        hasInitalized = true;
    }


}
