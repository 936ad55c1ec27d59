using UnityEngine;

// Lets the player drag the physics bodies seen by this object's camera; the CameraManager turns it off with the camera.
public class DragRigidbody : MonoBehaviour
{
}
