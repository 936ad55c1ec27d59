using UnityEngine;

// Lights whose pattern follows a state: idle while waiting, action while something runs.
public class BaseLightEffects : MonoBehaviour
{
	public enum STATE
	{
		IDLE,
		ACTION
	}

	public STATE state;

	public virtual void ChangeState(STATE newState)
	{
		state = newState;
	}
}
