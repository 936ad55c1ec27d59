/*
 * Init builds one hidden child object per pay line, with a point at each symbol position the line
 * crosses. Preview shows the first lines for previewTime seconds, and ShowLine reveals single
 * lines by zero-based index. Init must run before either.
 */
using UnityEngine;

// The machine's pay lines: each line a row of points through its symbols, shown for a preview or a win.
public class LinesManager : MonoSingleton<LinesManager>
{
	public Transform linesRoot;
	public Color[] lineColors = { Color.red, Color.yellow, Color.green, Color.cyan, Color.magenta, Color.blue };
	public float previewTime = 2f;

	GameObject[] lines = new GameObject[0];

	public void Init()
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		lines = new GameObject[machine.lineStrings.Length];
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i] = NGUITools.AddChild(linesRoot.gameObject);
			lines[i].name = "line" + (i + 1);
			int[] line = machine.lineStrings[i];
			// TheFruit places one point per line entry, by reel. Other machines run from column -1
			// to numberOfReels; the clamp repeats the edge rows, so with 5 reels the line gets 7
			// points and reaches past both edges.
			bool byReel = machine.type == SlotMachine.MachineType.TheFruit;
			for (int column = byReel ? 0 : -1; column <= (byReel ? line.Length - 1 : machine.numberOfReels); column++)
			{
				GameObject point = NGUITools.AddChild(lines[i]);
				point.name = "point";
				int step = line[Mathf.Clamp(column, 0, line.Length - 1)];
				point.transform.position = MonoSingleton<SymbolPositionManager>.Instance.GetLinePosition(byReel ? step : column, byReel ? 1 : step + 1);
			}
			lines[i].SetActive(false);
		}
	}

	public Color GetLineColor(int lineNumber)
	{
		if (lineColors.Length == 0)
		{
			return Color.white;
		}
		return lineColors[Mathf.Max(lineNumber - 1, 0) % lineColors.Length];
	}

	public void ShowLinesPreview(int lineCount)
	{
		HideLines();
		for (int i = 0; i < lineCount && i < lines.Length; i++)
		{
			ShowLine(i);
		}
		// Cancelling first restarts the timer, so a new preview always stays up for the full
		// previewTime.
		CancelInvoke("HideLines");
		Invoke("HideLines", previewTime);
	}

	public void ShowLine(int index)
	{
		// An index outside the built lines is ignored.
		if (index >= 0 && index < lines.Length)
		{
			lines[index].SetActive(true);
		}
	}

	public void HideLines()
	{
		foreach (GameObject line in lines)
		{
			line.SetActive(false);
		}
	}
}
