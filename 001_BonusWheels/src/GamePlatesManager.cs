using UnityEngine;

// The events lobby's page for one kind of event: a plate for each of the event's reward tiers.
public class GamePlatesManager : MonoBehaviour
{
	public GameEvent.Type eventType;
	public GamePlate[] gamePlates = new GamePlate[0];
}
