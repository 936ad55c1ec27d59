/*
 * On Start, sets this object's uniform scale to the level's symbol scale.
 */
using UnityEngine;

public class ScaleToSymbolAspect : MonoBehaviour 
{
	void Start () 
    {
        float aspect = LevelManager.CurrentLevel.symbolScale;
        transform.localScale = new Vector3(aspect, aspect, aspect);
	}
	
}
