/*
 * Moves an NPC along a waypoint route at a fixed offset from each waypoint, with its AI
 * component's shoot, attack and listen ranges at zero while it travels. Awake saves the original
 * ranges and places the NPC at the same offset from the "FPS Player" object, facing the same way.
 * Each GoToNextDest call zeroes the ranges, waits, and walks the waypoints in order until a STOP
 * point or the end of the route. It then restores the saved ranges. currentWaypoint persists
 * between calls, so the next call resumes after the last point reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCAutoMovement : MonoBehaviour
{
    public WaypointGroup waypointGroup;
    /// <summary>
    /// x is the offset along the reference's right axis and y along its forward axis, used for the
    /// start position and for every waypoint.
    /// </summary>
    public Vector2 distanceFromPlayer;

    AI npcAI;
    Transform player;

    /// <summary>
    /// Copied in Awake before any zeroing, so UnlockNPCAttack can put the original values back.
    /// </summary>
    float npcShootRange;
    float npcAttackRange;
    float npcListenRange;

    bool continueMoving;
    int currentWaypoint;

    void Awake ()
    {
        npcAI = GetComponent<AI>();

        npcShootRange = npcAI.shootRange;
        npcAttackRange = npcAI.attackRange;
        npcListenRange = npcAI.listenRange;

        player = GameObject.Find("FPS Player").transform;
        var plrPos = player.position + player.forward * distanceFromPlayer.y + player.right * distanceFromPlayer.x;

        transform.SetPositionAndRotation(plrPos, player.rotation);
    }

    void Start ()
    {
        // Ranges start at zero and stay that way until the first GoToNextDest run finishes.
        LockNPCAttack ();
    }

    public void GoToNextDest (float delay = 0)
    {
        StartCoroutine (GoToNextDestCo (delay));
    }

    IEnumerator GoToNextDestCo (float delay)
    {
        LockNPCAttack ();
        yield return new WaitForSeconds (delay);

        continueMoving = true;

        while (continueMoving)
        {
            // Stops once the route is used up, so calling GoToNextDest again after the last
            // waypoint only restores the attack ranges below.
            if (currentWaypoint >= waypointGroup.wayPoints.Count)
            {
                continueMoving = false;
                break;
            }
            
            Transform nextWaypoint = waypointGroup.wayPoints[currentWaypoint];

            yield return StartCoroutine (GoToPositionCo (nextWaypoint));
        }

        // Reached when a STOP point or the last CONTINUE point ends the loop, or the route is used up.
        UnlockNPCAttack ();
    }

    IEnumerator GoToPositionCo (Transform dest)
    {
        var destPos = dest.position + dest.forward * distanceFromPlayer.y + dest.right * distanceFromPlayer.x;
        npcAI.GoToPosition (destPos, true);

        // Checked once per frame; arrival means coming within pickNextDestDist of the offset
        // point, not of the waypoint itself.
        while (Vector3.Distance(transform.position, destPos) > npcAI.pickNextDestDist)
        {
            yield return new WaitForEndOfFrame ();
        }

        var pointHandler = dest.GetComponent<Waypoint> ();

        if (pointHandler != null)
        {
            // The index advances before the type check, so the next call starts past a STOP point
            // rather than on it.
            currentWaypoint++;

            if (pointHandler.pointType == Waypoint.WaypointType.CONTINUE)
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
            else if (pointHandler.pointType == Waypoint.WaypointType.STOP)
            {
                continueMoving = false;
            }
        }
    }
    
    void LockNPCAttack ()
    {
        npcAI.shootRange = 0;
        npcAI.attackRange = 0;
        npcAI.listenRange = 0;
        npcAI.FinishAttack ();
    }

    void UnlockNPCAttack ()
    {
        npcAI.shootRange = npcShootRange;
        npcAI.attackRange = npcAttackRange;
        npcAI.listenRange = npcListenRange;
    }
}
