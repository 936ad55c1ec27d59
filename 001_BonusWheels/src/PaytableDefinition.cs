using UnityEngine;

// A machine's paytable: the pages that the help book shows, loaded for the current level from paytables/<level>
// among the game's resources. A paytable that lists no pages has its children as pages.
public class PaytableDefinition : MonoBehaviour
{
	public GameObject[] pages = new GameObject[0];

	private static PaytableDefinition current;
	private static string currentLevel;

	public static PaytableDefinition Current
	{
		get
		{
			if (current == null || currentLevel != LevelManager.currentLevelName)
			{
				currentLevel = LevelManager.currentLevelName;
				GameObject prefab = SlotsResources.Load<GameObject>("paytables/" + currentLevel, ".prefab", false);
				current = prefab != null ? prefab.GetComponent<PaytableDefinition>() : null;
				if (current != null && current.pages.Length == 0)
				{
					current.pages = new GameObject[current.transform.childCount];
					for (int i = 0; i < current.pages.Length; i++)
					{
						current.pages[i] = current.transform.GetChild(i).gameObject;
					}
				}
			}
			return current;
		}
	}
}
