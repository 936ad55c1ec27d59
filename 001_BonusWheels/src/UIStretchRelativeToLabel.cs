/*
 * Scales this transform to follow a label's size, comparing the label's current bounds with the
 * bounds and line count taken on the first Awake or OnEnable. In percent mode both axes change by
 * the growth ratio times ScalePerPercentX or ScalePerPercentY. Otherwise only Y changes, by one
 * label height per added line. Unless allowShrinkingFromOriginalSize is set, neither mode goes
 * below the starting scale. The work is skipped while the bounds match the last ones handled.
 */
using UnityEngine;


public class UIStretchRelativeToLabel : FrameSkipper
{
	[SerializeField] private UILabel label;
	[SerializeField] private bool allowShrinkingFromOriginalSize;
	[SerializeField] private bool usePercents;
	[Tooltip("Amount of scale change for 1% scale change")]
	[SerializeField] private float ScalePerPercentY=30f;
	[Tooltip("Shitty fudge for imperfect system")]
	[SerializeField] private float ScalePerPercentX;
	
	private Vector2 initialScale = Vector2.zero;
	private Vector2 initialLabelSize = Vector2.zero;
	private int initialLabelLines = 0;
	
	private Vector2 cachedScale = Vector2.one;
	private Bounds testBounds = new Bounds();
	
	private bool initialized = false;

	void Awake()
	{
		DoInitialize();
	}
	
	void DoInitialize()
	{
		if(initialized)
			return;

		testBounds = NGUIMath.CalculateRelativeWidgetBounds(label.transform);
		initialScale = new Vector2(transform.localScale.x, transform.localScale.y);
		
		initialLabelSize = new Vector2(testBounds.size.x,testBounds.size.y);
		initialLabelLines = (int)label.relativeSize.y;
		initialized = true;
	}
	
	void OnEnable()
	{
		DoInitialize();
		UpdateLogic();
	}
	
	protected override void UpdateLogic()
	{
		if(!initialized)
			return;
		
		testBounds = NGUIMath.CalculateRelativeWidgetBounds(label.transform);
		if(testBounds.size.x != cachedScale.x || testBounds.size.y != cachedScale.y)
		{
			Vector2 resultSize = new Vector2(testBounds.size.x,testBounds.size.y) - initialLabelSize;
			if(usePercents)
			{	
				// Growth ratio minus one: a width going from 100 to 150 gives 0.5, and with
				// ScalePerPercentX 2 and a starting x scale of 1 the new x scale is 2.
				float perx = (testBounds.size.x / initialLabelSize.x) - 1f;
				float pery = (testBounds.size.y / initialLabelSize.y) - 1f;
				// The test reduces to the scaled change being negative, so a shrinking label is
				// clamped back to its starting scale on that axis.
				if(perx*ScalePerPercentX+initialScale.x<initialScale.x && !allowShrinkingFromOriginalSize)
					perx=0;
				if(pery*ScalePerPercentY+initialScale.y<initialScale.y && !allowShrinkingFromOriginalSize)
					pery=0;
				transform.localScale = new Vector3(perx*ScalePerPercentX+initialScale.x,pery*ScalePerPercentY+initialScale.y,transform.localScale.z);
			}
			else
			{
				int lineCount = (int)label.relativeSize.y
				;
				int resultLineCount = lineCount-initialLabelLines;
				
				// Despite its name this is the Y scale: starting at 40 and going from 1 to 3 lines
				// with a label Y scale of 20 gives 40 + 2 * 20 = 80.
				float newWidth = initialScale.y + resultLineCount * label.transform.localScale.y;
				if(newWidth < initialScale.y  && !allowShrinkingFromOriginalSize)// you can make it shrink with allowShrinkingFromOriginalSize
				{
					newWidth = initialScale.y;
				}
				
				transform.localScale = new Vector3(transform.localScale.x,newWidth,transform.localScale.z);
			}
			// cachedScale stores the last bounds size handled, not a scale; it starts at one, so
			// the first call almost always applies.
			cachedScale.Set(testBounds.size.x,testBounds.size.y);
		}
	}
}
