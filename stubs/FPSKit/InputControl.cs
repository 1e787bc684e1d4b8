// Stand-in for the shooter kit's InputControl: the player's movement input and its locks.
using UnityEngine;

public class InputControl : MonoBehaviour
{
    public float moveY;
    public bool sprintHold;

    public bool lookLocked;
    public bool movementLocked;
    public bool fireLocked;
    public bool zoomLocked;

    // The stick is read each frame unless movement is locked; untouched here, it reads zero.
    void Update ()
    {
        if (!movementLocked) { moveY = 0; sprintHold = false; }
    }

    public void LockLook () { lookLocked = true; }
    public void UnlockLook () { lookLocked = false; }
    public void LockMovement () { movementLocked = true; }
    public void UnlockMovement () { movementLocked = false; }
    public void LockFire () { fireLocked = true; }
    public void UnlockFire () { fireLocked = false; }
    public void LockZoom () { zoomLocked = true; }
    public void UnlockZoom () { zoomLocked = false; }
}
