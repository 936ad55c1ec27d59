/*
 * SetUp must run before PlayMeteor. It makes one stopped meteor per reel and row of the engine's
 * machine, each indexed by column and row.
 */
using UnityEngine;

// The bees' black hole over the reels, and one meteor per symbol that flies from it onto the symbol it turns wild.
public class BlackholeEffect : MonoBehaviour
{
	public BlackholeMeteor meteorPrefab;
	public GameObject blackhole;

	BlackholeMeteor[,] meteors = new BlackholeMeteor[0, 0];

	public void SetUp()
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		meteors = new BlackholeMeteor[machine.numberOfReels, machine.numberOfRows];
		for (int column = 0; column < machine.numberOfReels; column++)
		{
			for (int row = 0; row < machine.numberOfRows; row++)
			{
				meteors[column, row] = NGUITools.AddChild(gameObject, meteorPrefab.gameObject).GetComponent<BlackholeMeteor>();
				meteors[column, row].Stop();
			}
		}
		PlayBlackhole(false);
	}

	public void PlayBlackhole(bool play)
	{
		NGUITools.SetActive(blackhole, play);
	}

	public void PlayMeteor(int column, int row)
	{
		BlackholeMeteor meteor = meteors[column, row];
		// The meteor flies from the black hole's position to that cell's symbol object.
		meteor.SetPosition(blackhole.transform.position, MonoSingleton<ReelsManager>.Instance.GetSymbolObject(column, row).transform.position, column, row);
		meteor.Play();
	}

	public void HideAllMeteors()
	{
		// Before SetUp the array is empty, so nothing is stopped.
		foreach (BlackholeMeteor meteor in meteors)
		{
			meteor.Stop();
		}
	}
}
