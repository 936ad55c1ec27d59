/*
 * Once the reels are initialized, clones the assigned column sprite once per reel under this
 * object, sizes each clone and lays them out on the grid. Unlike the background columns it sets no
 * colour and no tween; clones are only scaled and activated.
 */
using UnityEngine;
using System.Collections;

public class ReelColumnsDarkener : MonoBehaviour
{
	[SerializeField]
	UIGrid grid;
	[SerializeField]
	UISprite columnSprite;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnReelsInitialized");
	}

	void OnReelsInitialized(Notification notification)
	{
		StartCoroutine(CreateColumnsBG());
	}

	IEnumerator CreateColumnsBG()
	{	
		// With no sprite assigned, the component disables itself and adds nothing.
		if(!columnSprite)
		{
			this.enabled = false;
			yield break;
		}

		int numberOfColumns = SlotsEngine.Instance.machine.numberOfRows;
		int numberOfReels = SlotsEngine.Instance.machine.numberOfReels;
		Vector2 padding = new Vector2(12f, 32f);

		for(int i = 0; i < numberOfReels; i++)
		{
			GameObject go = NGUITools.AddChild(gameObject, columnSprite.gameObject);
			go.name = go.name + i.ToString();
			if(!go.GetComponent<ReelColumCrispEdge>())
			{
				// These machine types, this game and classic-style levels use the level's column
				// background width; all others take the symbol width times symbol scale.
				if(LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.TheFruit ||
				   LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.BlazingFactory ||
					SlotsApp.game == GlobalGameNames.GameNames.MegaFortuneDragons ||
					LevelManager.CurrentLevel.IsClassicStyle)
				{
					go.transform.localScale = new Vector3(LevelManager.CurrentLevel.reelColumnBGWidth, LevelManager.CurrentLevel.reelColumnBGHeight, 1f);
				}
				else
				{
					go.transform.localScale = new Vector3(LevelManager.CurrentLevel.symbolWidth * LevelManager.CurrentLevel.symbolScale, LevelManager.CurrentLevel.reelColumnBGHeight, 1f);
				}
			}
			else
			{
				go.transform.localScale = new Vector3(1f, 1f, 1f);
			}

			// Activates each clone whatever the active state of the source sprite's object.
			NGUITools.SetActive(go, true);

		}

		ReelsManager.Instance.SetUpGridForReels(grid);
		grid.Reposition();
		yield return null;

	}


}
