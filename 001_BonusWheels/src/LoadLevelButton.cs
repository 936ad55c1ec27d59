/*
 * When clicked with a non-empty levelName, posts a LoadLevelClicked notification carrying that
 * name, then loads the level through SLCWrapper 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelButton : MonoBehaviour {

	public string levelName;

	void OnClick() {
		if (!string.IsNullOrEmpty(this.levelName)) {
			Hashtable userInfo = new Hashtable();
			userInfo.Add("loadingLevelName", this.levelName);
			NotificationCenter.DefaultCenter.PostNotification(this, "LoadLevelClicked", userInfo);
			Invoke("LoadLevel", 0.1f);
		}
	}
	
	void LoadLevel(){
		SLCWrapper.LoadLevel(this.levelName);
	}
}
