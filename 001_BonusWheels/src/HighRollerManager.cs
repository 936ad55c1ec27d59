/*
 * Runs high roller mode as a feature registered with FD, which other code reaches by action name
 * through FD.Execute. A toggle flips the static isEnabled flag and switches Economy to percentage
 * bets with min and max balance bounds. On enable it also binds the high roller progressive
 * jackpot to the UI and to Game.currentJackpot. It then shows or hides the machine button made by
 * TryHighRollerButtonAddition. Because isEnabled is static it outlives the scene, so Start
 * reapplies an enabled mode once the machine state manager reports its machines created.
 */
using UnityEngine;
using System.Collections;
using FeatureDeclarations;

/*
  "HighRollerManager"
 
  Manager used for controlling "HighRoller Mode" functionality: percentage based bets,
  the high roller jackpot and the high roller machine button.
*/

public class HighRollerManager : MonoBehaviour, IFeature
{
	private const string HIGH_ROLLER_LEVEL = "HighRollerJackpot";

	public static bool isEnabled = false;
	public UIJackpot uiJackPot;
	/// <summary>
	/// Static guard: only the first instance ever created registers with FD; later instances skip
	/// registration in Awake.
	/// </summary>
	private static bool initialized = false; 
	MachineButtonSliderController sliderController = null;

	GameObject LoadedHighRollerMachinePrefab = null;
	GameObject ExistingHighRollerMachineButton = null;

	/// <summary>
	/// Seed passed when the jackpot is created in initHighRollerJackpot; onGetHighRollerJackpot
	/// instead passes 1234567 with false.
	/// </summary>
	private int jackpotSeed = 3000;

	public bool IsAvailable
	{
		get
		{
			// Returns false only for GreatBlueII; every other game reports the feature as
			// available.
			if (SlotsApp.game == GlobalGameNames.GameNames.GreatBlueII)
			{
				return false;
			}

			return true;
		}
	}
	
	void Awake()
	{
		if ( initialized ) 
		{
			return; 
		}

		FD.RegisterManager(this);
		
		initialized = true;
	}

	IEnumerator Start()
	{
		Economy.usingPercentageBets = isEnabled;

		if (isEnabled)
		{
			// Cleared so the toggle below flips it back to true and reruns the full setup of
			// jackpot, bet bounds and button for the new scene.
			isEnabled = false;
			if(MonoSingleton<MachineStateManager_03>.Instance)
			{
                // Yields one frame per pass until machines exist; with no MachineStateManager_03
                // instance the toggle runs at once.
                while (!MonoSingleton<MachineStateManager_03>.Instance.machinesCreated)
                {
                    yield return null;
                }
            }
            FD.Execute<HighRollerManager>("toggleHighRollerMode");
        }
	}

	[FeatureAction]
	public ProgressiveJackpot onGetHighRollerJackpot()
	{
		// Without a UI jackpot it looks the jackpot up by level name with a different seed and
		// false, rather than the seed and true used in initHighRollerJackpot.
		return uiJackPot == null ? JackPots.GetJackpotFromLevelName(HIGH_ROLLER_LEVEL, 1234567, false) : uiJackPot.jackPot;
	}

	[FeatureAction]
	public bool isHighRollerEnabled()
	{
		return isEnabled;
	}

	private void initHighRollerJackpot()
	{
		ProgressiveJackpot jackpotToUse = JackPots.GetJackpotFromLevelName(HIGH_ROLLER_LEVEL, jackpotSeed, true);
		if (uiJackPot != null)
		{
			uiJackPot.jackPot = jackpotToUse;
			uiJackPot.Init();
			uiJackPot.isHighRollerJackpot = true;
		}

		// Runs even when uiJackPot is null, so the static jackpot state and Game.currentJackpot
		// are always updated.
		UIJackpot.initHighRollerJackpot(jackpotToUse);
		Game.currentJackpot = jackpotToUse;
	}
	
	void Update()
	{
		//Space to turn highroller mode on and off in editor.
		if(Application.isEditor && Input.GetKeyDown(KeyCode.Space))
		{
			FD.Execute<HighRollerManager>("toggleHighRollerMode");
		}
	}


	//turns highroller mode on and off.
	[FeatureAction]
	public bool toggleHighRollerMode()
	{
		isEnabled = !isEnabled;
		
		if(isEnabled)
		{
			initHighRollerJackpot();
		}

		Economy.usingPercentageBets = isEnabled;
		// Bounds scale with the credit pack size: a pack size of 2 gives a minimum of 10 and a
		// maximum of 1,000,000,000.
		Economy.minBetPercentageBalance = 5*Game.base199CreditPackSize;
		Economy.maxBetPercentageBalance = 500000000 * Game.base199CreditPackSize;


		// Recalculated both before and after SetBetLevelFromMode, so the bet level is chosen from
		// fresh percentage bets and the bets are then recomputed for that level.
		Economy.recalcPercentageBets();
		
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.SetBetLevelFromMode();
		
		Economy.recalcPercentageBets();
		
		// Set only once TryHighRollerButtonAddition has added a button; before that the slider is
		// left alone.
		if (ExistingHighRollerMachineButton)
		{
			NGUITools.SetActive(ExistingHighRollerMachineButton, isEnabled);
			MachineButtonSliderController controller = MonoSingleton<MachineButtonSliderController>.Instance;
			if (controller != null)
			{
				controller.RefreshSlider();
				
				if (isEnabled)
				{
					// Enabling jumps the slider to the leftmost machine, where the high roller
					// button sits; disabling recentres on the current machine.
					controller.setToLeftmostMachine();
				}
                 else
				{
					MonoSingleton<MachineStateManager_03>.Instance.RunCenterOnMachine();
				}
			}
		}
		
		if (MonoSingleton<MachineStateManager_03>.Instance != null)
		{
			MonoSingleton<MachineStateManager_03>.Instance.OnCheckMachineButtonStates();
		}


		return isEnabled;
	}

	[FeatureAction]
	public void TryHighRollerButtonAddition(GameObject gridObject)
	{
		// The prefab is loaded once and cached, but each call adds a new child and replaces the
		// stored button reference.
		if( null == LoadedHighRollerMachinePrefab )
		{
			LoadedHighRollerMachinePrefab = SlotsResources.Load<GameObject>("NotAutoLoaded/HighRollerMachineButton", ".prefab", true);
		}

		ExistingHighRollerMachineButton = NGUITools.AddChild(gridObject, LoadedHighRollerMachinePrefab);

		if (ExistingHighRollerMachineButton)
		{
			// The new button starts visible only if high roller mode is already on.
			NGUITools.SetActive(ExistingHighRollerMachineButton, isEnabled);
		}
	}
}
