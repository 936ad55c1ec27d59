using UnityEngine;

public class AtlantisStarAnimationHandler : MonoBehaviour
{
    // These obj are used to get the positions of the final resting spots in the scene
    [SerializeField]
    private GameObject staticStarCountUI;

    [SerializeField]
    private GameObject dynamicStarUI;

    [SerializeField]
    private ParticleSystem burst;

    // Spline Data
    [SerializeField]
    private GoSpline splinePath;

    [SerializeField]
    private Transform[] nodes = new Transform[0];

    [SerializeField]
    private bool test;

    public float duration = 1f;
    public float delay = 0.5f;
    public float extraWaitBetween = 0.15f;

    [SerializeField]
    private GoEaseType easeType = GoEaseType.CircInOut;

    void Start()
    {
        this.BuildPath();
    }

    void Update()
    {
        if (this.test)
        {
            this.test = false;
            this.PlayTween();
        }
    }

    private void OnEnable()
    {
        this.ActiveStarCountUI(true);
        this.ActiveDynamicStarUI(false);
    }

    //Activates /deactivate the static box that contains the currently number of stars from our bonus feature
    private void ActiveStarCountUI(bool isActive)
    {
        NGUITools.SetActive(this.staticStarCountUI, isActive);
    }

    private void ActiveDynamicStarUI(bool isActive)
    {
        NGUITools.SetActive(this.dynamicStarUI, isActive);
    }

    private void BuildPath()
    {
        if (this.nodes.Length == 0)
        {
            Debug.LogError("AtlantisStarAnimationHandler nodes array is empty. An second error will occurr when trying to animate on a path.");

            return;
        }

        Vector3[] path = new Vector3[this.nodes.Length];

        for (int i = 0; i < this.nodes.Length; i++)
        {
            path[i] = this.nodes[i].position;
        }

        // Last arguement needs to be false to preserve direction
        this.splinePath = new GoSpline(path, false);
    }

    public void PlayTween()
    {
        this.BuildPath();

        // Must reset before turning on the dynamic star UI
        this.dynamicStarUI.transform.position = this.nodes[0].position;
        this.ActiveDynamicStarUI(true);

        var config = new GoTweenConfig()
            .positionPath(this.splinePath, false)
            .setEaseType(this.easeType)
            .onComplete(complete => OnTweenComplete());

        var tween = Go.to(this.dynamicStarUI.transform, this.duration, config);
    }

    private void OnTweenComplete()
    {
        this.burst.Play(true);
        this.ActiveDynamicStarUI(false);
    }
}
