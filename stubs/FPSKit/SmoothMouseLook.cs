// Stand-in for the shooter kit's SmoothMouseLook: turns its camera object to the look's yaw.
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
    public float rotationX;
    public bool shouldSlerp = true;
    public float touchSensitivity;
    public float sensitivity;
    public Transform myTransform;

    void Awake ()
    {
        myTransform = transform;
    }

    void Update ()
    {
        var target = Quaternion.Euler (0, rotationX, 0);
        myTransform.rotation = shouldSlerp ? Quaternion.Lerp (myTransform.rotation, target, Time.deltaTime * 10f) : target;
    }

    public void Snap ()
    {
        myTransform.rotation = Quaternion.Euler (0, rotationX, 0);
    }

    public void InitSensi ()
    {
        sensitivity = touchSensitivity;
    }
}
