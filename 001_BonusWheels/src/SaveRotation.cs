/*
 * Stores the current level's index in PlayerPrefs when a level is about to load, and drives a
 * hinge toward a target angle with a spring.
 */
using UnityEngine;

public class SaveRotation : MonoBehaviour
{
    public HingeJoint hinge;
    public float springForce = 10;
    string uniqueKey = "levelIndex";

    public int SavedIndex
    {
        get
        {
            // Returns -1 when no index has been saved yet.
            return PlayerPrefs.GetInt(uniqueKey, -1);
        }
    }

    void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelLoadingSoon");
    }

    void OnLevelLoadingSoon()
    {
        Save();
    }

    void Save()
    {
		int index = LevelManager.Instance.GetLevelIndex(LevelManager.currentLevelName);
		PlayerPrefs.SetInt(uniqueKey, index);
    }

    public void RotateHinge(float desiredAngle)
    {
        hinge.useSpring = true;
        // JointSpring is a struct, so it is copied, changed and assigned back.
        JointSpring spring = hinge.spring;
        spring.spring = springForce;
        spring.targetPosition = desiredAngle;
        hinge.spring = spring;
    }

}
