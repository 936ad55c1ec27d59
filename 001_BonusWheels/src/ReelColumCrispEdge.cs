using UnityEngine;

// Marks a reel column background drawn at its own size and colours, which the column builders leave unscaled and untinted.
public class ReelColumCrispEdge : MonoBehaviour
{
}
