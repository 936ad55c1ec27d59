/*
 * Fills a UIGrid with store buttons from a prefab when no buttons are assigned.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class StoreItemGrid : MonoBehaviour
{
    public StoreItemButton buttonPrefab;
    public StoreItemButton[] buttons;
    private UIGrid grid;

    void Awake()
    {
        grid = GetComponent<UIGrid>();
    }

    void Start()
    {
        // Only an empty buttons array triggers the default five credit packages.
        if (buttons.Length == 0) {
            PopulateGrid(new string[] { "slots_credits1", "slots_credits2", "slots_credits3", "slots_credits4", "slots_credits5" }, "credits");
        }
    }

    /// <summary>
    /// Adds one prefab instance for each entry in data, up to five.
    /// </summary>
    private void PopulateGrid(string[] data, string itemType)
    {
        Debug.LogError("Every day I'm populatin'");
        int amount = 5; // showing 5 here because 6th position will be vertical
        for (int i = 0; i < data.Length; i++) {
            if (i >= amount) {
                break;
            }

            GameObject go = NGUITools.AddChild(grid.gameObject, buttonPrefab.gameObject);
            StoreItemButton button = go.GetComponent<StoreItemButton>();
        }

        // Asks the grid to lay itself out on its next update, not right away.
        grid.repositionNow = true;
    }
}
