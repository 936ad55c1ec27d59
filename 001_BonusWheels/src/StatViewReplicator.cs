/*
 * Clones the scene's stat view tagged PlayerCreditsStatView and places the copy under a chosen
 * parent. Init builds the clone once per scene, copying the parent's layer and tag. It either
 * resets the clone to the local origin or anchors it to the source's screen position, then strips
 * or disables its store buttons, hides it and subscribes to stat notifications. Update re-anchors
 * the clone when the source moves. SetStatViewActive shows or hides the clone and can freeze its
 * displayed value for 0.15 seconds. Notifications force a refresh only while the clone is
 * inactive.
 */
using UnityEngine;

public class StatViewReplicator : MonoBehaviour
{
	/// <summary>
	/// When left null, Init uses this GameObject as the parent.
	/// </summary>
	public GameObject StatViewDuplicateParent = null;
	public bool matchStatScreenPosition = false;
	public bool holdDisplayValue = false;

	private GameObject StatViewDuplicateObject = null;
	[System.NonSerialized]
	public CurrencyStatView StatViewDuplicate = null;

	private WorldToScreenSpaceAnchor StatsViewAnchor = null;
	/// <summary>
	/// If either flag is on, store buttons in the clone are processed. Those without a UISprite are
	/// destroyed when fullyDestroyStoreButtons is on; all others only lose their collider.
	/// </summary>
	[SerializeField] private bool fullyDestroyStoreButtons = true;
	[SerializeField] private bool disableStoreButtons = true;
	private Vector3 lastMatchedPosition = Vector3.zero;
	private GameObject _currencyStatView = null;

	/// <summary>
	/// The tag search reruns on each access while nothing is cached. A cached object destroyed with
	/// its scene compares equal to null under Unity's equality, so the next access searches again.
	/// </summary>
	private GameObject CurrentSceneStatView
	{
		get
		{
			if (null == _currencyStatView)
			{
				_currencyStatView = GameObject.FindGameObjectWithTag("PlayerCreditsStatView");
			}

			if (null == _currencyStatView)
			{
				return null;
			}

			return _currencyStatView;
		}
	}

	void Awake()
	{
		Init();
	}

	bool initialized = false;
	string sceneInitialized = string.Empty;
	/// <summary>
	/// Later calls do nothing once the clone is built. The exception is matchStatScreenPosition:
	/// after a scene change the old clone is discarded and rebuilt, but only when the new scene has
	/// a stat view.
	/// </summary>
	void Init()
	{
		if (initialized && matchStatScreenPosition)
		{
			if (sceneInitialized != Application.loadedLevelName)
			{
				if (null == CurrentSceneStatView)
				{
					return;
				}

				Destroy(StatViewDuplicateObject);
				StatsViewAnchor = null;
				initialized = false;
			}
		}

		if (initialized) return;
		if (null == CurrentSceneStatView) return;

		// NGUITools.AddChild instantiates the source next to itself under the source's parent; the
		// following lines move the copy under StatViewDuplicateParent.
		StatViewDuplicateObject = NGUITools.AddChild(CurrentSceneStatView.transform.parent.gameObject, CurrentSceneStatView);

		if (null == StatViewDuplicateParent)
		{
			StatViewDuplicateParent = gameObject;
		}
		StatViewDuplicateObject.transform.parent = StatViewDuplicateParent.transform;

		if (SlotsApp.game == GlobalGameNames.GameNames.idinkman)
		{
			NGUITools.SetActive(StatViewDuplicateParent.transform.GetChild(0).gameObject, false);
		}
		NGUITools.SetLayer(StatViewDuplicateObject,StatViewDuplicateParent.layer);
		StatViewDuplicateObject.tag = StatViewDuplicateParent.tag;

		// lastMatchedPosition starts at zero, so the first anchoring happens unless the source
		// sits exactly at the world origin.
		if (matchStatScreenPosition && lastMatchedPosition != CurrentSceneStatView.transform.position)
		{
			Camera srcCamera = CurrentSceneStatView.transform.GetComponentInParent<Camera>();
			Camera dstCamera = StatViewDuplicateObject.transform.GetComponentInParent<Camera>();

			// The anchor targets the source, using the clone's camera for screen space and the
			// source's camera for world space.
			StatsViewAnchor = StatViewDuplicateObject.AddComponent<WorldToScreenSpaceAnchor>();
			StatsViewAnchor.anchorTo = CurrentSceneStatView.transform;
			StatsViewAnchor.screenCamera = dstCamera;
			StatsViewAnchor.worldCamera = srcCamera;
			StatsViewAnchor.ignoreZ = true;
			StatsViewAnchor.doOnce = true;

			// Z is zeroed locally so that only X and Y come from the source.
			StatViewDuplicateObject.transform.localPosition = new Vector3(StatViewDuplicateObject.transform.localPosition.x, StatViewDuplicateObject.transform.localPosition.y, 0);

			lastMatchedPosition = CurrentSceneStatView.transform.localPosition;
		}
		else
		{
			StatViewDuplicateObject.transform.localPosition = Vector3.zero;
			StatViewDuplicateObject.transform.localScale = Vector3.one;
		}

		// The clone gets its own UIPanel, so its widgets belong to a separate NGUI panel.
		StatViewDuplicateObject.AddComponent<UIPanel>();
		StatViewDuplicate = StatViewDuplicateObject.GetComponent<CurrencyStatView>();
		StatViewDuplicate.SetHoldDisplayValue(holdDisplayValue);

		if (fullyDestroyStoreButtons || disableStoreButtons)
		{
			ButtonOpenStore[] storeButtons = StatViewDuplicateObject.GetComponentsInChildren<ButtonOpenStore>(true);
			if (storeButtons != null && storeButtons.Length > 0)
			{
				for (int i = 0; i < storeButtons.Length; i++)
				{
					//Shows image button but disables actual functionality, to avoid shrinking collider
					if (fullyDestroyStoreButtons && storeButtons[i].gameObject.GetComponent<UISprite>() == null)
					{
						NGUITools.Destroy(storeButtons[i].gameObject);
					}
					else
					{
						storeButtons[i].GetComponent<Collider>().enabled = false;
					}
				}
			}
		}

		// The clone starts hidden; SetStatViewActive reveals it.
		NGUITools.SetActive(StatViewDuplicateObject, false);

		initialized = true;
		sceneInitialized = Application.loadedLevelName;
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnServerDataReceived");
	}

	void Update ()
	{
		// Each change in the source's world position adds another anchor component to the clone.
		if (matchStatScreenPosition && null != StatViewDuplicateObject && null != CurrentSceneStatView && lastMatchedPosition != CurrentSceneStatView.transform.position)
		{
			Camera srcCamera = CurrentSceneStatView.transform.GetComponentInParent<Camera>();
			Camera dstCamera = StatViewDuplicateObject.transform.GetComponentInParent<Camera>();

			StatsViewAnchor = StatViewDuplicateObject.AddComponent<WorldToScreenSpaceAnchor>();
			StatsViewAnchor.anchorTo = CurrentSceneStatView.transform;
			StatsViewAnchor.screenCamera = dstCamera;
			StatsViewAnchor.worldCamera = srcCamera;
			StatsViewAnchor.ignoreZ = true;
			StatsViewAnchor.doOnce = true;

			StatViewDuplicateObject.transform.localPosition = new Vector3(StatViewDuplicateObject.transform.localPosition.x, StatViewDuplicateObject.transform.localPosition.y, 0);

			lastMatchedPosition = CurrentSceneStatView.transform.position;
		}
	}

	void UpdatePlayerStats()
	{
		QuickUpdateStatView();
	}

	void OnServerDataReceived()
	{
		QuickUpdateStatView();
	}

	void QuickUpdateStatView()
	{
		// A refresh is forced only when the clone is not active in the hierarchy.
		if (!StatViewDuplicate.gameObject.activeInHierarchy)
		{
			StatViewDuplicate.ForceUpdate();
		}
	}

	/// <summary>
	/// Init runs first, so a call after a scene change rebuilds the clone; with no stat view in the
	/// scene the call does nothing.
	/// </summary>
	public void SetStatViewActive(bool active, bool holdValueBeforeEnable = false)
	{
		Init();
		if (null == StatViewDuplicateObject) return;

		if (null != StatsViewAnchor)
		{
			// The anchor stays enabled only while its target still exists.
			StatsViewAnchor.enabled = StatsViewAnchor.anchorTo != null;
			StatsViewAnchor.doOnce = StatsViewAnchor.anchorTo != null;
		}

		if (holdValueBeforeEnable)
		{
			StatViewDuplicate.SetHoldDisplayValue(true);
		}

		NGUITools.SetActive(StatViewDuplicateObject, active);

		//Stops Bounce Animation while freezing credits display
		if (holdValueBeforeEnable)
		{
			// The hold is released 0.15 seconds later, after the clone has been activated.
			Invoke("DelayedUnSetHoldDisplayValue", 0.15f);
		}
	}

	void DelayedUnSetHoldDisplayValue()
	{
		StatViewDuplicate.SetHoldDisplayValue(false);
	}

	/// <summary>
	/// Cancels a pending hold release, clears the hold and hides the clone; the SetStatViewActive
	/// call also runs Init, which may rebuild after a scene change.
	/// </summary>
	void OnDisable()
	{
		if (!initialized) return;

		CancelInvoke();
		StatViewDuplicate.SetHoldDisplayValue(false);
		SetStatViewActive(false);
	}
}
