/*
 * Draws a full-screen immediate-mode GUI that lists every tracker held by App.Tracker, each with
 * its event names, its counts and a button to clear them. OnGUI draws only while activate is true,
 * and the X button turns it off again. Awake sets up the styles and a screen-sized background
 * texture once, while the drawing area is recomputed on every GUI pass.
 */
using UnityEngine;

/// <summary>
/// Logs a list of the events and the number of times Tracker tracked each event.
/// </summary>
public class AuditTracker : MonoBehaviour
{
	/// <summary>
	/// Controls when to view the list.
	/// </summary>
	public bool activate;
	public GUISkin guiskin;
	
	Rect areaRect; //Rectangle to fit out GUI window
	System.Collections.Generic.Dictionary<int, Vector2> scrollPositions = new System.Collections.Generic.Dictionary<int, Vector2>(); //Scroll position of each tracker's list
	
	GUIStyle labelStyle = new GUIStyle(); //The style of the unchanging label
	GUIStyle listStyle = new GUIStyle(); //The style of the List
	GUIStyle counterStyle = new GUIStyle(); //The style of the counter
	GUIStyle backgroundStyle = new GUIStyle(); //The style of the background
	
	/// <summary>
	/// Set the styles and areas
	/// </summary>
	void Awake()
	{
		//Set the area size according to the device we are playing on
		areaRect = new Rect(10, 10, Screen.width -20, Screen.height -20);
		
		//Style the labels
		labelStyle.alignment = TextAnchor.MiddleCenter;
		labelStyle.normal.textColor = Color.green;
		listStyle.fontSize = 20;
		listStyle.alignment = TextAnchor.MiddleLeft;
		listStyle.normal.textColor = Color.white;
		counterStyle.alignment = TextAnchor.MiddleRight;
		counterStyle.fontSize = 20;
		counterStyle.normal.textColor = Color.white;
		
		Texture2D tex = new Texture2D(Screen.width -20, Screen.height -20);
		tex.name = "AuditTracker_BG";
		backgroundStyle.normal.background = tex;
	}
	
	/// <summary>
	/// Used to show the tracked events and to close the list.
	/// </summary>
	void OnGUI()
	{
		if(!activate)
			return;
		
		GUI.skin = guiskin;
		// Recomputed on each pass so that a rotated or resized screen still gets a 10-pixel margin
		// on every side.
		areaRect.Set(10, 10, Screen.width -20, Screen.height -20);
		
		// GUI.color tints everything drawn after it, so black is set before each background box
		// and white or green before its contents.
		GUI.color = Color.black;
		GUILayout.BeginArea(areaRect);
			GUILayout.BeginHorizontal(backgroundStyle);
				GUI.color = Color.white;
				if(GUILayout.Button("X", GUILayout.Width(70), GUILayout.Height(70)))
					activate = false;
				GUILayout.Label("Audit Tracking Events:", labelStyle);
			GUILayout.EndHorizontal();
			
			GUI.color = Color.black;
			GUILayout.BeginHorizontal(backgroundStyle);
				LogEvents();
			GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Build the contents of the list/log for the tracked events.
	/// </summary>
	void LogEvents()
	{
		//Place a list/log of EventCounters
		System.Collections.Generic.List<Tracker> trackers = App.Tracker.Trackers;
		for(int i = 0; i < trackers.Count; i++)
		{
			GUI.color = Color.black;
			GUILayout.BeginVertical(backgroundStyle);
				GUI.color = Color.black;
				GUILayout.BeginHorizontal(backgroundStyle);
					GUI.color = Color.white;
					// The tracker's runtime type name serves as its heading.
					GUILayout.Label(trackers[i].GetType().ToString());
					if(GUILayout.Button("Clear", GUILayout.MinHeight(60), GUILayout.MinWidth(70)))
					{
						// EventCounter is read after this call, so the same pass already shows the
						// cleared state.
						trackers[i].ClearCounters();
					}
				GUILayout.EndHorizontal();
				GUI.color = Color.white;
				Vector2 scroll;
				scrollPositions.TryGetValue(i, out scroll);
				scrollPositions[i] = GUILayout.BeginScrollView(scroll);
				System.Collections.Generic.Dictionary<string, int> dict = trackers[i].EventCounter;
				foreach(System.Collections.Generic.KeyValuePair<string, int> pair in dict)
				{
					GUI.color = Color.black;
					GUILayout.BeginHorizontal(backgroundStyle);
						GUI.color = Color.green;
						// Counters at zero fall back to white so that events that have fired stand
						// out in green; for example, a count of 3 is green and 0 is white.
						if(pair.Value == 0)
							GUI.color = Color.white;
						
						GUILayout.Label(pair.Key, listStyle);
						GUILayout.Label(pair.Value.ToString(), counterStyle);
					GUILayout.EndHorizontal();
				}
				GUILayout.EndScrollView();
			GUILayout.EndVertical();
		}
	}
}
