using UnityEngine;

[AddComponentMenu("SuperLuckyCasino/UI/Limit Widget Size (UISprite, UITexture, UILabel)")]
[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class LimitWidgetSize : MonoBehaviour
{
	[Tooltip("Limit the sprite, on start  (Run once)")]
	public bool limitOnStart = true;
 
	[Tooltip("Limit the sprite, any time it changes (Run on transform.hasChanged)")]
	public bool limitAlways = false;
 
	[Tooltip("For testing, in editor")]
	public bool limitNow = false;
 
	public Vector2 sizeLimits = new Vector2(200,200);
 
	[Tooltip("Won't allow the largest dimesnion below the size limits as well")]
	public bool alsoLimitMinimumSize;
 
 
	//==============================================================
	private UIWidget _widget;
	private UIWidget widget   //caching our awesome widget
	{
		get
		{
			if(!_widget){
				_widget = GetComponent<UIWidget>();
			}
			return _widget;
		}
	}  
       
 
	// Use this for initialization
	void Start ()
	{
		if (limitOnStart)
			LimitWidget();
	}
	void LimitWidget ()
	{
		if (widget==null)
			return;
 
		widget.MakePixelPerfect();
 
		float widthBigger = widget.transform.localScale.x - sizeLimits.x;
		float heightBigger = widget.transform.localScale.y - sizeLimits.y;
		//were off our size limits, to the up side
 
		//make sure largest dimension is brought down
		if (widthBigger>0 || heightBigger>0){
			float multiplier;
			if (widthBigger > heightBigger) {//bring down the width to limit, modify scale y by same amount
				multiplier = sizeLimits.x/widget.transform.localScale.x;
				transform.localScale = new Vector2(transform.localScale.x,transform.localScale.y)*multiplier;
			}
			else//bring down the height to limit, modify scale x by same amount
			{
				multiplier = sizeLimits.y/widget.transform.localScale.y;
				transform.localScale = new Vector2(transform.localScale.x,transform.localScale.y)*multiplier;
			}  
           
        }
        //____________________________________
        //second check, if we went to far, and min size is also active
        if (!alsoLimitMinimumSize)
			return;
 
		float widthSmaller = sizeLimits.x - widget.transform.localScale.x;
		float heightSmaller = sizeLimits.y - widget.transform.localScale.y;
		//were off our size limits, to the low side
		if (widthSmaller>0.01f || heightSmaller>0.01f){
			if (widget.transform.localScale.x > widget.transform.localScale.y) {
				float multiplier = widget.transform.localScale.y/widget.transform.localScale.x;
				transform.localScale = new Vector2(sizeLimits.x,sizeLimits.y*multiplier);
			}
			else//bring down the height to limit, modify scale x by same amount
			{
				float multiplier = widget.transform.localScale.x/widget.transform.localScale.y;
				transform.localScale = new Vector2(sizeLimits.x*multiplier,sizeLimits.y);
			}  
        }
    }
 
 
	// Update is called once per frame
	void Update ()
	{
		//check if moved
		if (limitAlways && transform.hasChanged) {
			LimitWidget();
		}
	}
 
	void OnValidate() {
		//for editor use, will run whenever variable changes
		if (limitAlways)
			LimitWidget();
	}
}
