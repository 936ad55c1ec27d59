using UnityEngine;

// Marks a point that SymbolPositionManager recorded, so it can be found in the hierarchy.
public class GizmoPoint : MonoBehaviour
{
}
