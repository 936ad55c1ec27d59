using UnityEngine;

// The in-game "get more" purchase window.
public class GeneralPurchaseWindow : MonoBehaviour
{
}
