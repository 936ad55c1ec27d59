using UnityEngine;

public class BlackBarTipMessage : MonoBehaviour
{
    private bool reset = false;

    private void Update()
    {
        if (!reset) Reset();
    }

    /// <summary>
    /// Disable the game object attached to this script.
    /// </summary>
    private void DisableSelf()
    {
        NGUITools.SetActive(gameObject, false);
        reset = false;
    }

    private void OnDisable()
    {
        reset = false;
    }

    private void Reset()
    {
        CancelInvoke();
        reset = true;
    }
}
