/*
 * Empty component with no members; FeatureLocker uses it as the popup type when CLUBS unlocks.
 */
using UnityEngine;

public class ClubsUnlockedPopup : MonoBehaviour
{
}
