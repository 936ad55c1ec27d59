/*
 * Shows the ice diamond respin count, read from the factory's RESPIN token count. The handlers act
 * only in Classic or LightningRewind factory mode, which Start checks once. A "ShowRespinCounter"
 * notification turns the counter object on. Spin start and spin end refresh the label, and spin
 * end hides the object again once the next token is REGULAR or lower.
 */
using UnityEngine;

public class IceDiamondRespinCounter : MonoBehaviour
{
	[SerializeField] private UILabel respinCountLabel;
	[SerializeField] private GameObject objectToggle;

	private bool isAccepted;

	private void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowRespinCounter");

		// The mode is read once; a later change to the level's factoryMode is not picked up.
		isAccepted = IsAcceptedMode();
	}

	private void OnEnable()
	{
		int respinCount = MonoSingletonSelfGenerating<SlotsEngine>.Instance.factory.GetTokenCount(SlotMachine.SpinType.RESPIN);
		// OnEnable does not check the mode, so it can show or hide the label in any mode; on the
		// first enable it runs before Start.
		NGUITools.SetActive(respinCountLabel.gameObject, respinCount > 0);
	}

	private void ShowRespinCounter(Notification n)
	{
		if (!isAccepted)
		{
			return;
		}

		NGUITools.SetActive(objectToggle, true);
	}

	private void OnSpinStarted(Notification n)
	{
		if (!isAccepted)
		{
			return;
		}

		int respinCount = MonoSingletonSelfGenerating<SlotsEngine>.Instance.factory.GetTokenCount(SlotMachine.SpinType.RESPIN);
		SetLabel(respinCount);
	}

	private void OnSpinEnded(Notification n)
	{
		if (!isAccepted)
		{
			return;
		}

		int respinCount = MonoSingletonSelfGenerating<SlotsEngine>.Instance.factory.GetTokenCount(SlotMachine.SpinType.RESPIN);
		SetLabel(respinCount);

		// Compares the enum values, so REGULAR or any lower spin type ends the respin display.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.factory.NextToken() <= SlotMachine.SpinType.REGULAR)
		{
			NGUITools.SetActive(objectToggle, false);
		}
	}

	private bool IsAcceptedMode()
	{
		if (LevelManager.CurrentLevel.factoryMode == BlazingFactorySlotMachine.FactoryMode.Classic ||
			LevelManager.CurrentLevel.factoryMode == BlazingFactorySlotMachine.FactoryMode.LightningRewind)
		{
			return true;
		}

		return false;
	}

	private void SetLabel(int val)
	{
		// A positive count shows the label; a count of zero writes "0" and leaves the label as it
		// was.
		if (val > 0)
		{
			NGUITools.SetActive(respinCountLabel.gameObject, true);
		}

		respinCountLabel.text = val.ToString();
	}
}
