// Stand-in for the shooter kit's FPSRigidBodyWalker: moves the player's Rigidbody along its look.
using UnityEngine;

public class FPSRigidBodyWalker : MonoBehaviour
{
    public bool sprintActive;
    public float walkSpeed = 4f;
    public float sprintSpeed = 8f;

    FPSPlayer player;
    Rigidbody body;

    void Awake ()
    {
        player = GetComponent<FPSPlayer> ();
        body = GetComponent<Rigidbody> ();
    }

    void FixedUpdate ()
    {
        var input = player.InputComponent;
        if (!input.sprintHold) sprintActive = false;

        if (input.moveY > 0)
        {
            var look = Quaternion.Euler (0, player.MouseLookComponent.rotationX, 0) * Vector3.forward;
            body.velocity = look * (sprintActive && input.sprintHold ? sprintSpeed : walkSpeed) * input.moveY;
        }
        else
        {
            body.velocity = Vector3.zero;
        }
    }
}
