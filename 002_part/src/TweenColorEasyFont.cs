/*
 * Drives an EasyFont text mesh's top, bottom and outline colours from a tween factor. Awake caches
 * the mesh on this object, then the inherited tweener calls OnUpdate with a factor. Each enabled
 * channel is blended between its from and to colours and written through a property that does
 * nothing when no mesh was found.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween EasyFont Color")]
public class TweenColorEasyFont : UITweener
{
	private Transform mTrans;
	private EasyFontTextMesh mEasyFontTextMesh;

	public Color topFrom = Color.white;
	public Color topTo = Color.yellow;
	[Header("Note: if not gradient use bottom color only")]
	public bool tweenTopColor;
	
	public bool tweenBottomColor = true;
	public Color bottomFrom = Color.white;
	public Color bottomTo = Color.yellow;


	public bool tweenOutline;
	public Color outlineFrom = Color.white;
	public Color outlineTo = Color.yellow;

	/// <summary>
	/// Reads fall back to black when no mesh is cached.
	/// </summary>
	public Color colorTop
	{
		get
		{
			if (mEasyFontTextMesh != null)
			{
				return mEasyFontTextMesh.FontColorTop;
			}
			return Color.black;
		}
		set
		{
			if (mEasyFontTextMesh != null)
			{
				mEasyFontTextMesh.FontColorTop = value;
			}
		}
	}
	public Color colorBottom
	{
		get
		{
			if (mEasyFontTextMesh != null)
			{
				return mEasyFontTextMesh.FontColorBottom;
			}
			return Color.black;
		}
		set
		{
			if (mEasyFontTextMesh != null)
			{
				mEasyFontTextMesh.FontColorBottom = value;
			}
		}
	}
	public Color colorOutline
	{
		get
		{
			if (mEasyFontTextMesh != null)
			{
				return mEasyFontTextMesh.OutlineColor;
			}
			return Color.black;
		}
		set
		{
			if (mEasyFontTextMesh != null)
			{
				mEasyFontTextMesh.OutlineColor = value;
			}
		}
	}
	
	void Awake()
	{
		mEasyFontTextMesh = GetComponent<EasyFontTextMesh>();
		if(!mEasyFontTextMesh)
		{
			Debug.LogError("No easyfont on " + gameObject.name, gameObject);
			// Disabling stops Unity from calling this component's Update.
			enabled = false;
			return;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if(tweenTopColor)
			colorTop = Color.Lerp(topFrom, topTo, factor);
		if(tweenBottomColor)
			colorBottom = Color.Lerp(bottomFrom, bottomTo, factor);
		if(tweenOutline)
			colorOutline = Color.Lerp(outlineFrom, outlineTo, factor);
	}
}
