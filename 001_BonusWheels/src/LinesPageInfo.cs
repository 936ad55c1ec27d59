/*
 * Builds the paytable's line pages on Start: one grid item per line info entry, from the factory
 * for BlazingFactory machines and from the slot machine otherwise. Entries with more than 20 lines
 * use the large prefab, so 25 lines gets large and exactly 20 gets medium.
 */
using System.Collections.Generic;

using UnityEngine;

public class LinesPageInfo : MonoBehaviour
{
    private const int COUNT_MED = 20;
    private const int COUNT_LARGE = 60;

    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    private LinesFocusedItem prefabLarge;

    [SerializeField]
    private LinesFocusedItem prefabMedium;

    private List<LineInfo> lineInfo = new List<LineInfo>();

    void Start()
    {
        CreateSections();
    }

    public void CreateSections()
    {
        lineInfo = GetInfo(LevelManager.CurrentLevel.machineType);

        for (int i = 0; i < lineInfo.Count; i++)
        {
            var prefab = lineInfo[i].maxLineCount > COUNT_MED ? prefabLarge.gameObject : prefabMedium.gameObject;
            var item = NGUITools.AddChild(grid.gameObject, prefab).GetComponent<LinesFocusedItem>();
            item.SetInfo(
                lineInfo[i].startLine,
                lineInfo[i].maxLineCount,
                lineInfo[i].detail,
                lineInfo[i].header);
        }

        // Items are added before the grid lays them out, so this flag must be set after the loop.
        grid.repositionNow = true;
    }

    private List<LineInfo> GetInfo(SlotMachine.MachineType machine)
    {
        if (machine == SlotMachine.MachineType.BlazingFactory)
        {
            return MonoSingletonSelfGenerating<SlotsEngine>.Instance.factory.paytableLineInfo;
        }
        else
        {
            return MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.paytableLineInfo;
        }
    }
}
