/*
 * Shows and hides a free-spin effect made of a root object and an animation group. It can also
 * hide the group after a short delay while telling listeners to show the respin counter.
 */
using UnityEngine;
using System.Collections;

public class BlazingFactoryFreeSpinEffect : MonoBehaviour 
{
    [SerializeField]
    protected GameObject effectRoot;
    [SerializeField]
    protected GameObject animGroup;
    [SerializeField]
    private bool replayableAnimation = false;

    public virtual void ShowEffect()
    {
        if(!this.effectRoot.activeSelf)
        {
            NGUITools.SetActiveSelf(this.effectRoot, true);
            NGUITools.SetActiveSelf(this.animGroup, true);
        }
        // Once the root is already on, a hidden group is turned back on only if the animation is
        // replayable.
        if (this.replayableAnimation && !this.animGroup.activeSelf)
        {
            NGUITools.SetActiveSelf(this.animGroup, true);
        }
            
    }

    public virtual void DisableAnimGroup()
    {
        this.StartCoroutine(this.DisableAndPost());
    }

    public virtual void HideEffect()
    {
        NGUITools.SetActiveSelf(this.effectRoot, false);
        // The group is left on so the next ShowEffect starts with it active.
        NGUITools.SetActiveSelf(this.animGroup, true);
    }

    //disable respins counter till the symbols have appeared
    IEnumerator DisableAndPost()
    {
        // The post comes before the wait; the group hides 0.6 s later, once the symbols have
        // appeared.
        NotificationCenter.DefaultCenter.PostNotification(this, "ShowRespinCounter");
        yield return new WaitForSeconds(0.6f);
        NGUITools.SetActiveSelf(this.animGroup, false);
                
    }

}
