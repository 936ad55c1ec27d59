/*
 * Swaps the shared reference atlas for the given event type's atlas, loaded from Resources as
 * Event_<type>_Atlas, and marks it dirty.
 */
using UnityEngine;

public class EventsAtlasLoader : MonoSingleton<EventsAtlasLoader>
{
	public UIAtlas referenceAtlas;

	private string filePath = string.Empty;

	public void ChangeAtlas(GameEvent.Type gameType)
	{
		if(referenceAtlas == null)
		{
			Debug.LogError("EventsAtlasLoader. ReferenceAtlas is null");
			return;
		}

		filePath = "prefabs/SharedEventsAtlases/Event_" + gameType.ToString() + "_Atlas";

		referenceAtlas.replacement = Resources.Load<UIAtlas>(filePath);
		referenceAtlas.MarkAsDirty();
	}
}
