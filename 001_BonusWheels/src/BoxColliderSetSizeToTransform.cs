/*
 * Keeps a BoxCollider's size equal to another transform's local scale, either once at Start or
 * every frame, and can also move the collider's center by that scale times a multiplier.
 */
using UnityEngine;

public class BoxColliderSetSizeToTransform : MonoBehaviour
{

    [Tooltip("True: only runs on start\nFalse: run every frame")]
    [SerializeField]
    private bool runOnce;

    [Tooltip("The box collider will match the local scale of this object")]
    [SerializeField]
    private Transform transformToMatch;

    private BoxCollider boxCollider;

    public bool centerOffset;
    public Vector3 centerOffsetMultiplier = Vector3.one;

    void Start()
    {
        boxCollider = GetComponent<BoxCollider>();
        // Disabling the component when there is no BoxCollider also stops Update, so Resize never
        // runs without a collider.
        if (boxCollider == null)
        {
            this.enabled = false;
        }
        else if (runOnce)
        {
            Resize();
        }
    }

    void Update()
    {
        if (!runOnce)
        {
            Resize();
        }
    }

    /// <summary>
    /// Example: scale (2,4,1) with multiplier (0.5,0.5,1) gives size (2,4,1) and center (1,2,0).
    /// The center's z is always 0.
    /// </summary>
    void Resize()
    {
        boxCollider.size = transformToMatch.localScale;

        if (centerOffset) {
            boxCollider.center = new Vector3( transformToMatch.localScale.x * centerOffsetMultiplier.x, transformToMatch.localScale.y * centerOffsetMultiplier.y, 0f);
        }
    }
}
