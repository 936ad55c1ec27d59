/*
 * Colours the grid squares that make up one payline. For each column it looks for a child named
 * "square" plus the column index and row, e.g. column 2 row 1 gives "square21"; TheFruit machines
 * use only the row, giving "square1". Children that are missing or lack a sprite are skipped.
 */
using UnityEngine;

public class LineHelpBlock : MonoBehaviour
{
	public void Init(int[] line, Color color)
	{
		for (int i = 0; i < line.Length; i++)
		{
			string child = "square";
			child += MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type != SlotMachine.MachineType.TheFruit ? i + "" + line[i] : line[i] + "";
			Transform squarePos = transform.FindChild(child);
			if(squarePos != null)
			{
				UISprite square = squarePos.GetComponent<UISprite>();
				if(square != null)
				{
					NGUITools.SetActive(squarePos.gameObject, true);
					square.color = color;
				}
			}
		}
	}
}
