/*
 * Sorting waits until HandleMachinesPopulated, and later RefreshSlider calls re-sort on demand.
 * Sliding just moves the grid's local x.
 */
using System.Collections.Generic;
using UnityEngine;

// The lobby's row of machine buttons: a grid kept in the machine sorting order, slid so that a chosen machine is in view.
public class MachineButtonSliderController : MonoSingleton<MachineButtonSliderController>
{
	public UIGrid gridObject;
	public CustomUIGridSortingFunction MachineSortingDelegate;

	/// <summary>
	/// Until this is set, RefreshSlider does nothing.
	/// </summary>
	private bool populated;

	void Awake()
	{
		CacheInstance();
	}

	void Start()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnMachineButtonSliderControllerReady");
	}

	public void HandleMachinesPopulated()
	{
		populated = true;
		FD.Execute<ReviewPromptManager>(ReviewPromptFDConst.tryAddingSliderButton, gridObject.gameObject);
		RefreshSlider();
	}

	public void RefreshSlider()
	{
		if (!populated)
		{
			return;
		}
		List<Transform> machines = new List<Transform>();
		foreach (Transform machine in gridObject.transform)
		{
			machines.Add(machine);
		}
		if (MachineSortingDelegate != null)
		{
			// With no sorting delegate, the current child order is kept.
			machines.Sort((a, b) => MachineSortingDelegate(a, b));
		}
		foreach (Transform machine in machines)
		{
			// Moving each child to the end in sorted order leaves the transform order equal to the
			// sorted list before the grid lays it out.
			machine.SetAsLastSibling();
		}
		gridObject.Reposition();
	}

	public void centerOnMachine(GameObject machine)
	{
		// Negating the machine's local x brings it to the grid parent's origin; for example, a
		// machine at x = 600 moves the grid to -600.
		SlideTo(-machine.transform.localPosition.x);
	}

	public void setToLeftmostMachine()
	{
		SlideTo(0f);
	}

	private void SlideTo(float x)
	{
		Vector3 position = gridObject.transform.localPosition;
		gridObject.transform.localPosition = new Vector3(x, position.y, position.z);
	}
}
