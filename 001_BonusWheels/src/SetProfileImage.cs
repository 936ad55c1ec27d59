/*
 * Drives a sideways-scrolling avatar picker. The arrow buttons tween ScrollObject one grid cell at
 * a time, and the chosen avatar is worked out from how many cells the grid has moved left. On
 * enable it hooks up the arrows and, after a short delay, jumps to the player's current avatar. On
 * disable it unhooks them and opens the profile editor popup. The select button writes the chosen
 * avatar to the club member info, the player properties and the current profile, then hides this
 * object, which runs OnDisable.
 */
using UnityEngine;
using System;

public class SetProfileImage : MonoBehaviour 
{

    private enum ScrollDirection
    {
        Left,
        Right
    }

    [SerializeField] public GameObject LeftArrow;
    [SerializeField] public GameObject RightArrow;
    [SerializeField] public GameObject ScrollObject;
    [SerializeField] public GenerateAvatars AvatarGrid;
    [SerializeField] public GameObject selectButton;
    /// <summary>
    /// Default step width. Start replaces it with the grid's cell width, so every resting position
    /// is a whole number of cells.
    /// </summary>
    float scrollAmount = 300;
    /// <summary>
    /// Resting x position of ScrollObject, updated only when a jump or tween finishes. AvatarIndex
    /// and the next tween target are both computed from it, not from the live position.
    /// </summary>
    private float currentPosX;
    /// <summary>
    /// True while a scroll tween runs. Both scrolling and selection are ignored until
    /// OnTweenComplete clears it.
    /// </summary>
    private bool tweening;

    private float scrollLimit;

    private UIGrid Grid;

    private int AvatarIndex
    {
        // Turns the resting offset into a slot. With 300-wide cells and currentPosX at -600, the
        // grid has moved two cells left, so slot 2 is read. Offsets past the last slot are clamped
        // to it.
        get
        {
            // determine the number of scrolls
            int numScrolls = (int)(-(currentPosX / scrollAmount));

            // prevent the scroll going off
            if (numScrolls >= AvatarGrid.avatarSlotList.Count)
                numScrolls = AvatarGrid.avatarSlotList.Count-1;
            return AvatarGrid.avatarSlotList[numScrolls].AvatarIndex;
        }
    }

    void Start()    
    {            
        // The select button is hooked in Start and unhooked in OnDestroy. Unlike the arrows, it
        // stays subscribed while the object is disabled.
        UIEventListener.Get(selectButton).onClick += SendAvatarIndex;
        Grid = AvatarGrid.GetComponent<UIGrid>();
        scrollAmount = Grid.cellWidth;
    }

    void OnDestroy() 
    {
        UIEventListener.Get(selectButton).onClick -= SendAvatarIndex;
    }

    void OnEnable()
    {
        Register();
        // CenterOnProfile is called by name here, so renaming that method breaks the delayed
        // centering.
        Invoke( "CenterOnProfile", 0.2f );
    }

    void OnDisable()
    {
        Unregister();
        UIPlayerProfileHandler.popUpManager.ShowPopUp<EditPlayerProfile>();
    }

    void CenterOnProfile()
    {
        // get user profile image
        int iProfileId = App.Player.Properties.profile_avatar_id;

        // Uses the first slot whose AvatarIndex is -2 or matches the saved avatar id and jumps
        // there without a tween. A match in slot 3 with 300-wide cells puts the grid at x = -900.
        // If nothing matches, the position is left as it was.
        for( int i = 0; i < AvatarGrid.avatarSlotList.Count; ++i )
        {
            int iAvatarId = AvatarGrid.avatarSlotList[i].AvatarIndex;

            if ( iAvatarId == -2 | iAvatarId == iProfileId )
            {
                ScrollObject.transform.localPosition = new Vector3( -(i*scrollAmount), ScrollObject.transform.localPosition.y, ScrollObject.transform.localPosition.z );
                currentPosX = ScrollObject.transform.localPosition.x;
                return;
            }
        }
    }

    private void Register()
    {
        UIEventListener.Get(LeftArrow).onClick += OnLeftArrowClick;
        UIEventListener.Get(RightArrow).onClick += OnRightArrowClick;
    }

    private void Unregister()
    {
        UIEventListener.Get(LeftArrow).onClick -= OnLeftArrowClick;
        UIEventListener.Get(RightArrow).onClick -= OnRightArrowClick;
    }
        
    private void OnRightArrowClick(GameObject sender)
    {
        // The last cell sits N-1 cells left of the start. Five avatars 300 wide give a limit of
        // -1200, and the right arrow stops once x reaches it.
        scrollLimit = -(AvatarGrid.NumOfAvatars * scrollAmount - scrollAmount);

        if ( ScrollObject.transform.localPosition.x > scrollLimit )
        {
            // we want to kill any existing tween because we don't want to be waiting
            Go.killAllTweensWithTarget( ScrollObject );
            // The right arrow moves the content left (x decreases) to show the next avatar. The
            // left arrow does the opposite.
            ScrollGrid(ScrollDirection.Left);
        }
    }

    private void OnLeftArrowClick(GameObject sender)
    {
        // x of 0 shows the first cell, so the left arrow only moves back while the grid is left of
        // the start.
        if ( ScrollObject.transform.localPosition.x < 0 )
        {
            // we want to kill any existing tween because we don't want to be waiting
            Go.killAllTweensWithTarget( ScrollObject );
            ScrollGrid(ScrollDirection.Right);
        }
    }


    private void ScrollGrid(ScrollDirection direction)
    {
        if (tweening) return;
        tweening = true;
        // The target is one cell away from the resting currentPosX, not from the live position, so
        // each step lands on a cell boundary.
        Go.to(ScrollObject.transform,.5f, new GoTweenConfig().localPosition(
            new Vector3(direction == ScrollDirection.Right ? currentPosX + scrollAmount : currentPosX - scrollAmount, ScrollObject.transform.localPosition.y, ScrollObject.transform.localPosition.z)
            ).setEaseType(GoEaseType.QuadOut)
        .onComplete(tweenComplete =>
            {
                OnTweenComplete();
            }
        ));
    }

    private void OnTweenComplete()
    {
        currentPosX = ScrollObject.transform.localPosition.x;
        tweening = false;
    }

    // when an avatar is selected
    private void SendAvatarIndex(GameObject sender)
    {
        // Ignored mid-scroll, because AvatarIndex reads currentPosX, which only updates once the
        // tween ends.
        if (tweening) return;
        else
        {
            // if in clubs save avatar
            if ( ClubManager.Instance != null && ClubManager.userClubInfo != null )
            {
                // The club copy is saved and synced only when both the club manager and the user's
                // club info exist.
                ClubManager.userClubInfo.userMemberInfo.Avatar = AvatarIndex;
                ClubManager.Instance.sync(true);
            }

            // notify
            NotificationCenter.DefaultCenter.PostNotification( this, "ClubAvatarUpdate" );

            // save on the player
            App.Player.Properties.profile_avatar_id = AvatarIndex;
            App.Player.SaveState();

            // update
            MonoSingleton<UIPlayerProfileHandler>.Instance.UpdatePlayerProperties();

            // save avatar to current profile
            MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.Avatar = AvatarIndex;

            // Turning the picker off runs OnDisable, which unhooks the arrows and shows the
            // EditPlayerProfile popup.
            NGUITools.SetActive(this.gameObject, false);
        }
    }
        
}
