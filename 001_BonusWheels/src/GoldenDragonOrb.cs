/*
 * Controls one golden dragon multiplier orb: its "xN" label, its scale and position tweens, and
 * two notifications. A forward Animate posts "OnGoldenDragonOrbCenter" with the sprite colour when
 * the scale tween ends. A MoveToPosition with tweenReturn waits ORB_BACK_ORIGIN_DELAY and then
 * goes back to local zero. The atOrigin flag tells the outward trip from the return, and
 * "OnGoldenDragonOrbReturn" is posted only when the return trip ends.
 */
using UnityEngine;

public class GoldenDragonOrb : MonoBehaviour
{
    [SerializeField] private GameObject target;
    [SerializeField] private TweenPosition tweenPos;
    [SerializeField] private TweenScale tweenScale;
    [SerializeField] private UILabel multiplierLabel;

    public UISprite sprite;
    public int multiplier = 1;
    public Color effectColor = Color.cyan;

    private bool atOrigin = true;

    private static float ORB_MOVE_DURATION = 0.35f;
    private static float ORB_BACK_ORIGIN_DELAY = 0.95f;

    public void SetUpLabel(int multiplier)
    {
        multiplierLabel.text = string.Format("x{0}", multiplier);
        this.multiplier = multiplier;
    }

    public void SetActive(bool isActive)
    {
        NGUITools.SetActive(target, isActive);
    }

    public void Animate(bool direction)
    {
        tweenScale.eventReceiver = gameObject;

        // Only the forward play reports completion; playing back clears the callback, so
        // unfocusing never posts the centre notification.
        if (direction)
        {
            tweenScale.callWhenFinished = "OnTweenComplete";
        }
        else
        {
            tweenScale.callWhenFinished = string.Empty;
        }

        tweenPos.Play(direction);
        tweenScale.Play(direction);
    }

    public void MoveToPosition(Vector3 endPosition, bool worldToLocal = true, bool tweenReturn = true)
    {
        tweenPos.from = transform.localPosition;
        // With worldToLocal, the world point is turned into an offset in the orb's own space and
        // added to its current local position.
        tweenPos.to = worldToLocal ? transform.localPosition + transform.InverseTransformPoint(endPosition) : endPosition;
        tweenPos.eventReceiver = gameObject;
        tweenPos.callWhenFinished = tweenReturn ? "OnTweenReturn" : string.Empty;
        tweenPos.duration = ORB_MOVE_DURATION;
        // Restarts the tween from the new `from` value, even if it had played before.
        tweenPos.Reset();
        tweenPos.Play(true);
        atOrigin = false;
    }

    public void SetPosition(Vector3 pos, bool worldToLocal = true)
    {
        transform.localPosition = worldToLocal ? transform.localPosition + transform.InverseTransformPoint(pos) : pos;
    }

    public void MoveBackToOrigin()
    {
        // The origin is local zero. atOrigin is set after the call, because MoveToPosition sets it
        // to false.
        MoveToPosition(Vector3.zero, false, true);
        atOrigin = true;
    }

    public void ResetOrb()
    {
        transform.localPosition = Vector3.zero;
        // Disables the tween, so an unfinished move cannot keep moving the orb after the reset.
        tweenPos.enabled = false;
    }

    private void OnTweenComplete()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "OnGoldenDragonOrbCenter", new System.Collections.Hashtable { { "color", sprite.color } });
    }

    private void OnTweenReturn()
    {
        if (atOrigin)
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "OnGoldenDragonOrbReturn");
        }
        else
        {
            // An outward trip has ended, so the return trip starts after the delay and its end
            // will post the return notification.
            Invoke("MoveBackToOrigin", ORB_BACK_ORIGIN_DELAY);
        }
    }
}
