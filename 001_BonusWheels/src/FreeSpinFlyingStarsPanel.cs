using UnityEngine;

public class FreeSpinFlyingStarsPanel : MonoBehaviour
{
    //Place somewhere between the charish symbol and the mid point of the free spin count
    public Transform flyingStarMidPoint;
}
