/*
 * Keeps this object's active state in step with high-roller mode, following toggle events and
 * rechecking on each enable, where it falls back to off if HighRollerManager is unavailable.
 */
using UnityEngine;

public class ActivateOnHighRollerDelegate : MonoBehaviour
{
	public bool invert;
	
	public float transitionTime = 1.2f;
	
	void Awake()
	{
		FD.AddListener<HighRollerManager, bool>( "toggleHighRollerMode", onHighRollerChange );
	}
	
	void OnEnable()
	{
		if( FD.IsAvailable<HighRollerManager>() )
			onHighRollerChange( FD.Execute<HighRollerManager, bool>( "isHighRollerEnabled", false ) );
		else
			onHighRollerChange( false );
	}

	void OnDestroy()
	{
		if( MonoSingletonSelfGenerating<FD>.Instance != null )
			FD.RemoveListener<HighRollerManager, bool>( "toggleHighRollerMode", onHighRollerChange );
	}
	
	
	private void onHighRollerChange( bool value )
	{
		// With invert set, true deactivates the object and false activates it.
		gameObject.SetActive( invert ? !value : value );
	}
}
