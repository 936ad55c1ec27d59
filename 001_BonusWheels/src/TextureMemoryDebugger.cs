/*
 * Keeps one persistent instance that draws a green text box through OnGUI. Start removes it at
 * once unless AllowedDevices.CompanyDevice() passes, and otherwise sets framesToSkip to 30 for
 * FrameSkipper. UpdateLogic calls Recalculate, which destroys the object and clears the shared
 * instance.
 */
using UnityEngine;

public class TextureMemoryDebugger : FrameSkipper
{
	private int counter;

	private int sysMem;

	private static TextureMemoryDebugger _instance;

	private string toDisplay = string.Empty;

	private static GUIStyle labelStyle = new GUIStyle();

	private static GUIStyle backgroundStyle = new GUIStyle();

	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			Object.DontDestroyOnLoad(base.gameObject);
			// The background is half the screen width and 80% of its height, so 1920x1080 gives
			// 960x864.
			Texture2D texture2D = new Texture2D((int)((float)Screen.width * 0.5f), (int)((float)Screen.height * 0.8f));
			texture2D.name = "DebugBackend_BG";
			labelStyle.normal.textColor = Color.green;
			backgroundStyle.normal.background = texture2D;
			sysMem = SystemInfo.systemMemorySize;
		}
		else if (_instance != this)
		{
			// A second copy destroys itself and leaves the first instance in place.
			Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
		if (!AllowedDevices.CompanyDevice())
		{
			Object.DestroyImmediate(base.gameObject);
		}
		else
		{
			framesToSkip = 30;
		}
	}

	private void OnGUI()
	{
		GUI.color = Color.black;
		// The area starts 5% in from the top left and spans 35% of the width and 95% of the
		// height.
		GUILayout.BeginArea(new Rect((float)Screen.width * 0.05f, (float)Screen.height * 0.05f, (float)Screen.width * 0.35f, (float)Screen.height * 0.95f));
		GUILayout.BeginVertical(backgroundStyle);
		GUI.color = Color.green;
		GUILayout.Label(".: Current Totals :.");
		GUILayout.Label(toDisplay);
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	protected override void UpdateLogic()
	{
		base.UpdateLogic();
		Recalculate();
	}

	private void Recalculate()
	{
		Object.Destroy(base.gameObject);
		_instance = null;
	}

	private void OnDestroy()
	{
		// Clears the shared instance only if this object is it, so destroying a duplicate doesn't
		// unset the first.
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
