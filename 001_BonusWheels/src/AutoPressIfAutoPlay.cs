/*
 * Simulates a tap each time its object is enabled during auto-play: after a short check it sends
 * OnClick to itself or to a random child, optionally counting a level load.
 */
using UnityEngine;

public class AutoPressIfAutoPlay : MonoBehaviour
{
	public bool randomlyPressAChild = false;
	public bool countAsLevelLoad = false;
	public float delay = 0.5f;
	
	public void OnEnable()
	{
		Invoke( "ClickSoon", 0.05f );
	}
	
	public void ClickSoon()
	{
		if ( AutoPlaySelf.playing )
		{
			if ( randomlyPressAChild == false )
			{
				Invoke( "Click", delay );
			}
			else if ( randomlyPressAChild == true )
			{
				Invoke( "ClickAChild", delay );
			}
		}
	}
	
	public void Click()
	{
		gameObject.SendMessage( "OnClick" );
	}
	
	public void ClickAChild()
	{
		// Integer Range excludes the upper bound, so any index from 0 to childCount-1 can be
		// chosen.
		int randDir = UnityEngine.Random.Range( 0, transform.childCount );
		print( "Randomly chose " + transform.GetChild( randDir ).gameObject.name );
		NGUITools.SetActive( transform.GetChild( randDir ).gameObject, true );
		if ( countAsLevelLoad )
		{
			AutoPlaySelf.levelsPlayed++;
		}
		transform.GetChild( randDir ).gameObject.SendMessage( "OnClick" );
	}
}
