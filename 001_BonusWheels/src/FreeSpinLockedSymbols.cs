using UnityEngine;

public class FreeSpinLockedSymbols : MonoBehaviour
{
	[SerializeField]
	private Transform unlockedWild; // the 'NEW' graphics when something becomes unlocked
	[SerializeField]
	private Transform unlockedHigh;
	[SerializeField]
	private UILabel lockedIn; // was 'Locked In' on all symbols now unlocked, but still general in case of another bonus game


	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
	}

	public void OnEnable()
	{
		NGUITools.SetActive(unlockedWild.gameObject, false);
		NGUITools.SetActive(unlockedHigh.gameObject, false);
		NGUITools.SetActive(lockedIn.gameObject, false);
	}

	public void OnSpinEnded(Notification n)
	{
		// This might happen after we have incremented the machine's state to the game or end state..
        RefreshLocked();
    }
    
    public void RefreshLocked()
    {
        bool high = false;
		bool wild = false;
		for(int reels = 0; reels < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; reels++)
		{
			for(int rows = 0; rows < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows; rows++)
			{
				if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.symbolsLocked[reels, rows] == true)
				{
					if(MonoSingletonSelfGenerating <SlotsEngine>.Instance.machine.GetSymbol(reels, rows) == SlotMachine.SYMBOL_WILD)
						wild = true;
					else
						high = true;
				}

			}
		}
		NGUITools.SetActive(unlockedHigh.gameObject, high);
		NGUITools.SetActive(unlockedWild.gameObject, wild);
		NGUITools.SetActive(lockedIn.gameObject, (high || wild) ? true : false);
    }
}
