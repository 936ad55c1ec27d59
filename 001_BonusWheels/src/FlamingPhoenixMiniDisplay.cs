/*
 * Lights a row of phoenix orbs during respins, one more orb each time the winnings multiplier
 * rises. OnSpinStarted feeds the machine's multiplier into UpdatePhoenix, which keeps lastMult and
 * activeCount across spins and passes the count to SetUpDisplay. OnSpinEnded shows the display
 * when respins are about to begin and hides it when they end, and each change tells the bet
 * controls to hide or show to match.
 */
using UnityEngine;

public class FlamingPhoenixMiniDisplay : MonoBehaviour
{
	public GameObject display;

	public PhoenixOrb[] phoenix;

	public UILabel phoenixRespinsLeft;

	public Color disabledColor = Color.grey;

	public Color activeColor = Color.yellow;

	/// <summary>
	/// Index of the highest lit orb; -1 means none is lit.
	/// </summary>
	private int activeCount = -1;
	private decimal lastMult = new decimal(1);

	[System.Serializable]
	
	public class PhoenixOrb
	{
		public ParticleSystem fireEffect;
		public ParticleSystem blastEffect;
		public GameObject orbSpriteGrp;
		public GameObject activeOrbGrp;
		public GameObject flameTextureGrp;
		public UILabel phoenixMultiplierLabel;
	}

	private void Awake()
	{
		Initialize();
	}

	private void OnEnable()
	{
		// Turns every orb off on enable; activeCount and lastMult keep their values.
		SetUpDisplay(-1);
	}

	private void Initialize()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		DisplaySetActive(false);
	}

	private void OnSpinStarted(Notification n)
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		if (machine.type == SlotMachine.MachineType.FlamingPhoenix || machine.type == SlotMachine.MachineType.PhoenixDeluxe)
		{
			UpdatePhoenix(machine.creditWinningsMult);
		}
		phoenixRespinsLeft.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetTokenCount(SlotMachine.SpinType.RESPIN).ToString();
	}

	private void OnSpinEnded(Notification n)
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		// Entering respins: the next token is a respin but this spin was not. The second check
		// covers leaving respins.
		if (machine.NextToken() == SlotMachine.SpinType.RESPIN && machine.spinType != SlotMachine.SpinType.RESPIN)
		{
			DisplaySetActive(true);
		}
		if (machine.spinType == SlotMachine.SpinType.RESPIN && machine.NextToken() != SlotMachine.SpinType.RESPIN)
		{
			DisplaySetActive(false);
		}
		phoenixRespinsLeft.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetTokenCount(SlotMachine.SpinType.RESPIN).ToString();
	}

	private void UpdatePhoenix(decimal multiplier)
	{
		if (lastMult == multiplier)
		{
			return;
		}

		// Each rise lights one more orb and any drop resets to none. Example: multipliers 1, 2, 3
		// give activeCount 0 then 1 (two orbs lit); a later 1 resets it to -1.
		if (multiplier > lastMult)
		{
			lastMult = multiplier;
			activeCount++;
		}
		else
		{
			activeCount = -1;
			lastMult = new decimal(1);
		}

		SetUpDisplay(activeCount);
	}

	private void SetUpDisplay(int count)
	{
		for (int i = 0; i < phoenix.Length; i++)
		{
			if (count == -1)
			{
				PhoenixSetActive(i, false);
			}
			else
			{
				// A count past the last orb lights them all.
				PhoenixSetActive(i, i <= count);
			}
		}
	}

	private void DisplaySetActive(bool isActive)
	{
		NGUITools.SetActive(display, isActive);
		if (isActive)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnHideBetControls");
		}
		else
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnShowBetControls");
		}
	}

	private void PhoenixSetActive(int index, bool isActive)
	{
		PhoenixOrb orb = phoenix[index];
		if (isActive)
		{
			orb.fireEffect.Play(true);
			orb.blastEffect.Play();
			orb.flameTextureGrp.SetActive(true);
			orb.activeOrbGrp.SetActive(true);
			orb.orbSpriteGrp.SetActive(true);
		}
		else
		{
			orb.fireEffect.Stop(true);
			orb.flameTextureGrp.SetActive(false);
			orb.orbSpriteGrp.SetActive(true);
			orb.activeOrbGrp.SetActive(false);
		}
		// t is 0 or 1, so the label gets exactly the disabled or the active colour.
		orb.phoenixMultiplierLabel.color = Color.Lerp(disabledColor, activeColor, isActive ? 1f : 0f);
	}
}
