/*
 * Drives the rating popup through its panels. The star question comes first, then the share-rating
 * panel for a five-star pick or the feedback panel for lower picks, then a thanks panel. Start
 * wires every button through UIEventListener and clears the stars. The rating field carries the
 * chosen star index from the question to the transition. Submitting the question records that the
 * app was rated and removes the machine button via FD. The share panel sends the player to the
 * store URL read from app configuration.
 */
using UnityEngine;

public class ReviewPromptWindow : MonoBehaviour
{
    [SerializeField]
    private GameObject currencyStatView;

    [SerializeField]
    private GameObject rateQuestion;

    [SerializeField]
    private GameObject shareRating;

    [SerializeField]
    private GameObject shareFeedback;

    [SerializeField]
    private GameObject feedbackThanks;

    [SerializeField]
    private GameObject ratingThanks;

    [SerializeField]
    private GameObject rateQuestion_submit;

    [SerializeField]
    private GameObject[] rateQuestion_stars;

    [SerializeField]
    private GameObject rateQuestion_close;

    [SerializeField]
    private GameObject shareRating_close;

    [SerializeField]
    private GameObject shareRating_submit;

    [SerializeField]
    private GameObject feedback_close;

    [SerializeField]
    private GameObject feedback_decline;

    [SerializeField]
    private GameObject feedback_submit;

    [SerializeField]
    private GameObject feedbackThanks_continue;

    [SerializeField]
    private GameObject ratingThanks_continue;

    /// <summary>
    /// Zero-based star index, -1 while nothing is picked; 4 means all five stars.
    /// </summary>
    private int rating = -1;

    private static ReviewPromptWindow _Instance = null;
    /// <summary>
    /// Looked up from ConnectionlessPopupManager on first access and cached.
    /// </summary>
    public static ReviewPromptWindow Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = ConnectionlessPopupManager.GetWindow<ReviewPromptWindow>();
            }
            return _Instance;
        }
    }

    void Start()
    {
        UIEventListener.Get(rateQuestion_submit).onClick += onButtonClick_rateQuestion_submit;

        foreach (GameObject star in rateQuestion_stars)
        {
            UIEventListener.Get(star).onClick += onButtonClick_rateQuestion_stars;
        }

        UIEventListener.Get(rateQuestion_close).onClick += onButtonClick_rateQuestion_close;

        UIEventListener.Get(shareRating_close).onClick += onButtonClick_shareRating_close;

        UIEventListener.Get(shareRating_submit).onClick += onButtonClick_shareRating_submit;

        UIEventListener.Get(feedback_close).onClick += onButtonClick_feedback_close;

        UIEventListener.Get(feedback_decline).onClick += onButtonClick_feedback_close; //the same as feedback_close

        UIEventListener.Get(feedback_submit).onClick += onButtonClick_feedback_submit;

        UIEventListener.Get(feedbackThanks_continue).onClick += onButtonClick_feedbackThanks_continue;

        // The rating-thanks continue button is optional and is wired only when assigned.
        if(ratingThanks_continue!=null)
        {
            UIEventListener.Get(ratingThanks_continue).onClick += onButtonClick_ratingThanks_continue;
        }

        SetStars(rating);
    }

    #region RatingQuestion
    /// <summary>
    /// Disables close and submit so the question can't be closed or submitted again. It then
    /// removes the machine button and stores the rated flag through this class's own HasRatedApp
    /// before switching panels.
    /// </summary>
    private void onButtonClick_rateQuestion_submit(GameObject sender)
    {
        NGUITools.SetActive(rateQuestion_close, false);
        rateQuestion_submit.GetComponent<UIButton>().isEnabled = false;
        FD.Execute<ReviewPromptManager>(
            ReviewPromptFDConst.destroyReviewPromptButton);

        HasRatedApp = true;

        RateQuestionTransition();
    }

    private void RateQuestionTransition()
    {
        NGUITools.SetActive(currencyStatView, false);
        NGUITools.SetActive(rateQuestion, false);
        // A rating of 4, the fifth star, leads to the store share panel; 0 to 3 lead to the
        // feedback panel.
        NGUITools.SetActive(rating >= 4 ? shareRating : shareFeedback, true);
    }

    /// <summary>
    /// Matches the sender against each star. Every comparison runs, so rateQuestion_stars needs at
    /// least five entries.
    /// </summary>
    private void onButtonClick_rateQuestion_stars(GameObject sender)
    {
        if (sender == rateQuestion_stars[0])
        {
            SetStars(0);
        }

        if (sender == rateQuestion_stars[1])
        {
            SetStars(1);
        }

        if (sender == rateQuestion_stars[2])
        {
            SetStars(2);
        }

        if (sender == rateQuestion_stars[3])
        {
            SetStars(3);
        }

        if (sender == rateQuestion_stars[4])
        {
            SetStars(4);
        }
    }

    /// <summary>
    /// Lights every star up to and including the index: 2 lights stars 0, 1 and 2, and -1 lights
    /// none. Submit is enabled only for a rating of 0 or more.
    /// </summary>
    private void SetStars(int rating)
    {
        this.rating = rating;
        for (int i = 0; i < rateQuestion_stars.Length; i++)
        {
            if (rating >= i)
            {
                rateQuestion_stars[i].GetComponentInChildren<UISprite>().enabled = true;
            }
            else
            {
                rateQuestion_stars[i].GetComponentInChildren<UISprite>().enabled = false;
            }
        }
        rateQuestion_submit.GetComponent<UIButton>().isEnabled = rating < 0 ? false : true;
    }

    /// <summary>
    /// Closing at any stage deactivates the whole window.
    /// </summary>
    private void onButtonClick_rateQuestion_close(GameObject sender)
    {
        NGUITools.SetActive(gameObject, false);
    }
    #endregion

    #region ShareRating
    private void onButtonClick_shareRating_close(GameObject sender)
    {
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Disables the button and shows the thanks panel one second later. Before opening the store
    /// URL from app configuration, it marks the coming app pause as a ratings intent.
    /// </summary>
    private void onButtonClick_shareRating_submit(GameObject sender)
    {
        shareRating_submit.GetComponent<UIButton>().isEnabled = false;

        Invoke("ToRateThanks", 1f);

        TrackingComponent.CurrentIntent = TrackingComponent.AppPauseIntent.Ratings;
        Application.OpenURL(App.Configuration.appConfig.Key("marketUrl"));
    }
    #endregion

    #region FeedbackQuestion
    private void onButtonClick_feedback_close(GameObject sender)
    {
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Only disables the button and shows the feedback thanks panel after one second.
    /// </summary>
    private void onButtonClick_feedback_submit(GameObject sender)
    {
        feedback_submit.GetComponent<UIButton>().isEnabled = false;
        Invoke("ToFeedbackThanks", 1f);
    }
    #endregion

    private void onButtonClick_feedbackThanks_continue(GameObject sender)
    {
        NGUITools.SetActive(gameObject, false);
    }

    private void onButtonClick_ratingThanks_continue(GameObject sender)
    {
        NGUITools.SetActive(gameObject, false);
    }

    #region animations_feedback
    private void ToFeedbackThanks()
    {
        NGUITools.SetActive(shareFeedback, false);
        NGUITools.SetActive(feedbackThanks, true);
    }
    #endregion

    #region animations_rating
    private void ToRateThanks()
    {
        NGUITools.SetActive(shareRating, false);
        NGUITools.SetActive(ratingThanks, true);
    }
    #endregion

    /// <summary>
    /// A twentieth of Game.base199CreditPackSize: a pack of 20000 gives 1000 here, and 2000 for
    /// ShareCreditsAmount, which takes a tenth.
    /// </summary>
    public decimal ReviewCreditsAmount
    {
        get
        {
            return Game.base199CreditPackSize / 20;
        }
    }

    public decimal ShareCreditsAmount
    {
        get
        {
            return Game.base199CreditPackSize / 10;
        }
    }

    /// <summary>
    /// Same PlayerPrefs key as ReviewPromptManager.HasRatedApp; the rate-question submit handler
    /// writes through this copy.
    /// </summary>
    public static bool HasRatedApp
    {
        get
        {
            return PlayerPrefs.GetInt("ratings_has_rated", 0) > 0;
        }
        set
        {
            int has_rated = value ? 1 : 0;
            PlayerPrefs.SetInt("ratings_has_rated", has_rated);
            Debug.LogWarning("set HasRatedApp to " + value + " " + has_rated);
        }
    }
}
