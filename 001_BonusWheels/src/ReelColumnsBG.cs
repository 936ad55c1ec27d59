/*
 * Builds one background column per reel once the reels are initialized, tints each with the
 * level's column colour, and lays the columns out on the grid. Each column gets its own colour
 * tween, copied from this object's template tween. The static start and stop actions and the
 * free-spins notifications drive those tweens between the recorded original colour and a target
 * colour. Until the coroutine has built the columns and recorded that colour, start and stop
 * requests are dropped rather than queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(UIGrid))]
public class ReelColumnsBG : MonoBehaviour 
{
	UIGrid grid;
	public UISprite reelColumnBGPrefab;
	Color originalColor;
	bool columnsCreated = false;
	/// <summary>
	/// One tween per created column, in reel order; the start and stop handlers walk this list.
	/// </summary>
	List<TweenColor> tweeners = new List<TweenColor>();
	TweenColor orgTweener;
	/// <summary>
	/// Every widget found under every column, used to write the original colour back when the glow
	/// stops.
	/// </summary>
	List<UIWidget> colorTarget;
	List<Color> originalColors = new List<Color>();
	float glowTweenTime = 1f;

	bool hasInitialized = false;
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnReelsInitialized");
		grid = GetComponent<UIGrid>();
		startBgEffect += onStartBgEffect;
		stopBgEffect += onStopBgEffect;
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsStart");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsEnd");
		
		// This object's own tween is the template for the per-column tweens; if there is none, a
		// ping-pong tween of half a second is added.
		orgTweener = GetComponent<TweenColor>();
		if(orgTweener == null)
		{
			orgTweener = gameObject.AddComponent<TweenColor>();
			orgTweener.style = UITweener.Style.PingPong;
			orgTweener.duration = 0.5f;
		}
	}
	
	void OnFreeSpinsStart()
	{
		onStartBgEffect(LevelManager.CurrentLevel.machineLevelColor);
	}
	
	void OnFreeSpinsEnd()
	{
		onStopBgEffect();
	}
	
	void OnDestroy()
	{
		startBgEffect -= onStartBgEffect;
		stopBgEffect -= onStopBgEffect;
	}
	
	void onStartBgEffect(Color toColor)
	{
		// A free-spins start that arrives before CreateColumnsBG has finished is ignored, so no
		// glow plays that round.
		if(hasInitialized == false)
		{
			return;
		}
		
		if(!columnsCreated || orgTweener == null)
		{
			return;
		}
		
		foreach (TweenColor t in tweeners)
		{
			t.from = originalColor;
			t.to = toColor;
			t.enabled = true;
		}
	}
	
	void onStopBgEffect()
	{
		if(hasInitialized == false)
		{
			return;
		}
		
		if(!columnsCreated)
			return;
		
		foreach (var t in tweeners) 
		{
			// A disabled tween leaves widgets at whatever colour it last reached, so each tween is
			// reset and the original colour is written back to every widget below.
			t.enabled = false;
			t.Reset();
		}
		
		for(int i = 0; i < colorTarget.Count; i++)
		{
			colorTarget[i].color = originalColors[i];
		}
	}
	 
	void OnReelsInitialized(Notification notification)
	{
		StartCoroutine(CreateColumnsBG());
	}

	/// <summary>
	/// Static, so any code can start or stop the glow on every live instance; the empty delegate
	/// makes invoking them valid with no subscribers.
	/// </summary>
	public static Action<Color> startBgEffect = delegate {  };
	public static Action stopBgEffect = delegate {  };

	IEnumerator CreateColumnsBG()
	{
		colorTarget = new List<UIWidget>();

		// With no column prefab on the level, the component disables itself and builds nothing.
		if(!LevelManager.CurrentLevel.reelColumnBGPrefab)
		{
			this.enabled = false;
			yield break;
		}

		int numberOfColumns = SlotsEngine.Instance.machine.numberOfRows;
		int numberOfReels = SlotsEngine.Instance.machine.numberOfReels;
		Vector2 padding = new Vector2(12f, 32f);

		for(int i = 0; i < numberOfReels; i++)
		{
			GameObject go = NGUITools.AddChild(gameObject, LevelManager.CurrentLevel.reelColumnBGPrefab);
			go.name = go.name + i.ToString();
			// Columns carrying ReelColumCrispEdge keep unit scale and their own colours; others
			// are stretched to the level's column size and tinted.
			if(!go.GetComponent<ReelColumCrispEdge>())
			{
				go.transform.localScale = new Vector3(LevelManager.CurrentLevel.reelColumnBGWidth, LevelManager.CurrentLevel.reelColumnBGHeight, 1f);
				
	 			UITexture uitex = go.GetComponent<UITexture>();
				if (uitex != null) 
				{
					if (null != LevelManager.CurrentLevel.reelColumnTexture)
					{
						uitex.mainTexture = LevelManager.CurrentLevel.reelColumnTexture;
					}
					uitex.color = LevelManager.CurrentLevel.reelColumn;
				}
				
				UISprite uisprite = go.GetComponent<UISprite>();
				
				if (uisprite != null) 
				{
					uisprite.color = LevelManager.CurrentLevel.reelColumn;
				}
				
			}
			else
			{
				go.transform.localScale = new Vector3(1f, 1f, 1f);
			}

			TweenColor newTween = go.AddComponent<TweenColor>();
			newTween.method = orgTweener.method;
			newTween.style = orgTweener.style;
			newTween.animationCurve = orgTweener.animationCurve;
			newTween.duration = orgTweener.duration;
			// Starts disabled; it only runs once onStartBgEffect gives it from and to colours.
			newTween.enabled = false;
			
			tweeners.Add(newTween);
			
			RecursivelyGrabWidgets(go.transform);
		}

		columnsCreated = true;
		
		float scaleFix = (1/gameObject.transform.localScale.x); 
		ReelsManager.Instance.SetUpGridForReels(grid);
		grid.Reposition();
		yield return null;
		
		// Each pass overwrites originalColor, so the last widget found decides the colour the
		// tweens start from; each widget's own colour is kept for restoring it.
		originalColors = new List<Color>();
		for(int i = 0; i < colorTarget.Count; i++)
		{
			originalColor = colorTarget[i].color;
			originalColors.Add(originalColor);
		}
		
		hasInitialized = true;
	}
	
	/// <summary>
	/// Depth-first: adds every UIWidget on this transform, then recurses into each child, so nested
	/// widgets on a column are included.
	/// </summary>
	private void RecursivelyGrabWidgets(Transform t)
	{
		UIWidget[] t_colorTarget = t.GetComponents<UIWidget>();
		
		if(t_colorTarget.Length > 0)
		{
			for(int i = 0; i < t_colorTarget.Length; i ++)
			{
				colorTarget.Add(t_colorTarget[i]);
			}
		}
		
		if(t.childCount > 0)
		{
			foreach(Transform a in t)
			{
				RecursivelyGrabWidgets(a);
			}
		}
	}
}
