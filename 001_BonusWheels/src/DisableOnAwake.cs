/*
 * Hides its own GameObject in Awake or in Start, depending on the popup choice.
 */
using UnityEngine;

public class DisableOnAwake : MonoBehaviour
{
    bool onStart = false;

    [SerializeField]
    [Popup("On Start()", "On Awake()")]
    private string doWhen = "On Awake()";

    void Awake()
    {
        // The comparison is on the exact popup string, so any other value hides nothing.
        if (doWhen == "On Awake()") {
            NGUITools.SetActive(this.gameObject, false);
        }
    }

    void Start()
    {
        if (doWhen == "On Start()") {
            NGUITools.SetActive(this.gameObject, false);
        }
    }
}
