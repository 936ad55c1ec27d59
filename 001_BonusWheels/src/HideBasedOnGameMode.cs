/*
 * Hides the object once at Start according to the current level's machine type, using independent
 * flags. Any single matching flag hides it, and nothing here ever shows it again.
 */
using UnityEngine;

public class HideBasedOnGameMode : MonoBehaviour
{
	[Space(10)]
	[Space(30)]
	[Header("Use of this script is NOT RECOMMENDED")]
	[Header("try HideBasedOnReelSets instead")]
	public bool hideIfReelsOne = false;
	/// <summary>
	/// Setting both Stacked and NotStacked hides the object on every machine type.
	/// </summary>
	public bool hideIfStacked = false;
	public bool hideIfNotStacked = false;
	public bool hideIfBlazingReels = false;
	public bool hideIfNotBlazingReels = false;
	public bool hideIfFiveStar = false;
	public bool hideIfNotFiveStar = false;
	public bool hideIfKnight = false;
	public bool hideIfNotKnight = false;
	public bool hideIfPyramid = false;
	public bool hideIfNotPyramid = false;
	public bool hideIfStarburst = false;
	public bool hideIfNotStarburst = false;

	// Use this for initialization
	void Start()
	{
		
		// Every check reads LevelManager.CurrentLevel, so a level must be current before this
		// Start runs.
		if (hideIfReelsOne && LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.ReelsOne)
		{
			// Later checks still run after a hide, and a second SetActive(false) changes nothing.
			NGUITools.SetActive(gameObject, false);
		}

		if (hideIfStacked && LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Stacked)
		{
			NGUITools.SetActive(gameObject, false);
		}

		// A Not flag hides on every machine but the named one: hideIfNotStacked hides on a
		// FiveStar level but not on a Stacked one.
		if (hideIfNotStacked && LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.Stacked)
		{
			NGUITools.SetActive(gameObject, false);
		}


		if (hideIfBlazingReels && LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.BlazingSevens)
		{
			NGUITools.SetActive(gameObject, false);
		}
		
		if (hideIfNotBlazingReels && LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.BlazingSevens)
		{
			NGUITools.SetActive(gameObject, false);
		}

		if (hideIfFiveStar && LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.FiveStar)
		{
			NGUITools.SetActive(gameObject, false);
		}


		if (hideIfNotFiveStar && LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.FiveStar)
		{
			NGUITools.SetActive(gameObject, false);
		}

		if (hideIfKnight && LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Knight)
		{
			NGUITools.SetActive(gameObject, false);
		}


		if (hideIfNotKnight && LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.Knight)
		{
			NGUITools.SetActive(gameObject, false);
		}


		if (hideIfPyramid && LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Pyramid)
		{
			NGUITools.SetActive(gameObject, false);
		}
		
		
		if (hideIfNotPyramid && LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.Pyramid)
		{
			NGUITools.SetActive(gameObject, false);
		}


		if (hideIfStarburst && LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Starburst)
		{
			NGUITools.SetActive(gameObject, false);
		}
		
		
		if (hideIfNotStarburst && LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.Starburst)
		{
			NGUITools.SetActive(gameObject, false);
		}

	}
}
