/*
 * Rating-prompt component for the slot titles. It reads its update-prompt configuration fresh from
 * the stored knobs on every access, the same source UpdatePromptComponent uses.
 */
using UnityEngine;

using pririto.plugins;
using pririto.data;
using pririto.storage;

public class SlotsAppRaterComponent : AppRaterComponent {
	public SlotsAppRaterComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName) {
		componentName = "SlotsAppRaterComponent";
	}

	public override JsonDictionary UpdatePromptConfig {
	    get {
	        return App.Storage.getKnobs().getUpdatePromptConfiguration();
	    }
	}

}
