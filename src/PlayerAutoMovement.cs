/*
 * Walks the player along the "PlayerWaypoints" group by setting FPSPlayer's input fields instead
 * of reading the user. Each leg locks look, movement, fire and zoom, turns the camera toward the
 * waypoint, and holds forward and sprint. It stops when the player's Collided event reports the
 * expected waypoint, then unlocks input again. GoToNextDest chains legs until a STOP point or the
 * last CONTINUE point, then raises PlayerReachedDest; a call made after the route is used up ends
 * without raising it. currentWaypoint carries over between calls.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerAutoMovement : MonoBehaviour
{
    public float lookSpeed = 0.5f;
    
    FPSPlayer player;
    WaypointGroup waypointGroup;

    /// <summary>
    /// Set by the collision handler and polled by MoveCo; GoToPositionCo clears it at the start of
    /// each leg.
    /// </summary>
    bool pointReached;
    bool continueMoving;
    int currentWaypoint;

    public event EventHandler PlayerReachedDest;

    void Awake ()
    {
        player = GameObject.Find("FPS Player").GetComponent<FPSPlayer>();
        waypointGroup = GameObject.Find("PlayerWaypoints").GetComponent<WaypointGroup>();
    }

    void OnEnable ()
    {
        player.Collided += OnPlayerCollided;
    }

    void OnDisable ()
    {
        player.Collided -= OnPlayerCollided;    
    }

    void OnPlayerCollided (object sender, EventArgs e) 
    {
        var collider = (Collider)sender;
        var point = collider.GetComponent<Waypoint>();

        // Only the next expected waypoint counts: its sibling index must equal currentWaypoint,
        // which ties wayPoints to child order, and visited makes each point trigger once.
        if (point != null && !point.visited && collider.transform.GetSiblingIndex() == currentWaypoint)
        {
            point.visited = true;
            // pointReached ends MoveCo's loop; continueMoving decides whether GoToNextDestCo
            // starts another leg.
            pointReached = true;

            currentWaypoint++;
            
            if (point.pointType == Waypoint.WaypointType.CONTINUE)
            {
                if (currentWaypoint < waypointGroup.wayPoints.Count)
                {
                    continueMoving = true;
                }
                else
                {
                    continueMoving = false;
                }
            }
            else if (point.pointType == Waypoint.WaypointType.STOP)
            {
                continueMoving = false;
            }
        }
    }
    
    public void GoToNextDest (float delay = 0)
    {
        StartCoroutine (GoToNextDestCo (delay));
    }

    IEnumerator GoToNextDestCo (float delay)
    {
        yield return new WaitForSeconds (delay);

        continueMoving = true;

        while (continueMoving)
        {
            if (currentWaypoint >= waypointGroup.wayPoints.Count)
            {
                continueMoving = false;
                yield break;
            }

            Transform nextWaypoint = waypointGroup.wayPoints[currentWaypoint];
            
            yield return StartCoroutine (GoToPositionCo (nextWaypoint.position));
        }

        // Raised once a STOP point or the last CONTINUE point ends the loop.
        if (PlayerReachedDest != null) PlayerReachedDest (this, new EventArgs());
    }

    IEnumerator GoToPositionCo (Vector3 dest)
    {
        pointReached = false;

        // Each lock is paired with an unlock after MoveCo returns.
        player.InputComponent.LockLook ();
        player.InputComponent.LockMovement ();
        player.InputComponent.LockFire ();
        player.InputComponent.LockZoom ();

        // Unzoom player
        player.zoomed = false;

        // Disable crosshair
        player.crosshairEnabled = false;

        // Rotate camera towards waypoint
        yield return StartCoroutine (LookAtDestCo (dest, lookSpeed));

        // Move to position
        yield return StartCoroutine (MoveCo (dest));

        player.InputComponent.UnlockLook ();
        player.InputComponent.UnlockMovement ();
        player.InputComponent.UnlockFire ();
        player.InputComponent.UnlockZoom ();

        // Enable crosshair
        player.crosshairEnabled = true;
    }

    IEnumerator LookAtDestCo (Vector3 dest, float speed)
    {
        // Slerping is turned off so the look angle follows the set rotationX directly; it is
        // restored at the end of the turn, or at once when no turn is needed.
        player.MouseLookComponent.shouldSlerp = false;
        player.MouseLookComponent.Snap ();

        // Forward input and sprint are released so the player stays in place while turning.
        player.InputComponent.moveY = 0;
        player.InputComponent.sprintHold = false;

        var mouseTransform = player.MouseLookComponent.myTransform;

        // Calculate rotation to reach dest
        var lookPos = dest - mouseTransform.position;
        var desiredRotation = Quaternion.LookRotation (lookPos).eulerAngles;

        // Calculate shortest path to reach that rotation
        var startingX = player.MouseLookComponent.rotationX;
        // DeltaAngle gives the signed shortest turn between -180 and 180: from yaw 350 to 10 it is
        // +20, not -340. The turn is added to rotationX rather than replacing it.
        var deltaX = Mathf.DeltaAngle (mouseTransform.rotation.eulerAngles.y, desiredRotation.y);
        var targetX = startingX + deltaX;
        
        // If player is already facing the destination, break out
        if (deltaX == 0) { player.MouseLookComponent.shouldSlerp = true; yield break; }

        var timer = 0f;
        // speed is in full turns per second: with the default 0.5, a 90 degree turn takes 90 / 180
        // = 0.5 s.
        var duration = Mathf.Abs(deltaX) / (speed * 360f);

        // Lerp from original to final rotation
        while (timer <= duration)
        {
            player.MouseLookComponent.rotationX = Mathf.LerpAngle (startingX, targetX, timer / duration);

            timer += Time.deltaTime;

            yield return new WaitForEndOfFrame ();
        }

        // The final assignment lands exactly on the target, whatever timer / duration was on the
        // last frame.
        player.MouseLookComponent.rotationX = targetX;
        player.MouseLookComponent.shouldSlerp = true;
    }

    IEnumerator MoveCo (Vector3 dest)
    {
        // Forward and sprint are held until the collision handler flags arrival; dest itself is
        // not checked here.
        player.InputComponent.moveY = 1;
        player.InputComponent.sprintHold = true;

        while (!pointReached)
        {
            // sprintActive is written again every frame rather than once.
            player.FPSWalkerComponent.sprintActive = true;

            yield return new WaitForEndOfFrame ();
        }
    }
}
