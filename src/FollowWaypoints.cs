/*
 * Moves the object along a looping list of waypoints in a WaypointGroup. Start places it on a
 * random waypoint facing the next one, then a coroutine runs forever. The coroutine steps it
 * toward the current waypoint and turns it gradually, then advances the index and wraps to 0 after
 * the last point.
 */
using System.Collections;
using UnityEngine;

public class FollowWaypoints : MonoBehaviour {
	public WaypointGroup waypointGroup;
	/// <summary>
	/// Index of the waypoint being approached; kept in 0..Count-1 by the wrap checks.
	/// </summary>
	private int pathIndex;
	public float speed = 1f;
	public float rotationSpeed = 0.5f;
	public float distanceThreshold = 0.1f;

	void Start() {
		RandomizeStartingPoint ();

		StartCoroutine(FollowCo());
	}

	private IEnumerator FollowCo() {
		while(true)
		{
			Transform target = waypointGroup.wayPoints[pathIndex];

			// Within distanceThreshold counts as arrived; a threshold of zero needs an exact
			// match, which MoveTowards can reach.
			while(Vector3.Distance(transform.position, target.position) > distanceThreshold)
			{
				transform.position = Vector3.MoveTowards(transform.position, target.position, Time.deltaTime * speed);
				
				Vector3 targetDir = target.position - transform.position;
				float step = rotationSpeed * Time.deltaTime;
				// The turn is capped at rotationSpeed radians per second, so the object can drift
				// off a straight line on sharp corners.
				Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
				
				transform.rotation = Quaternion.LookRotation(newDir);

				yield return new WaitForEndOfFrame();
			}

			pathIndex++;

			if(pathIndex == waypointGroup.wayPoints.Count)
				pathIndex = 0;
		}
	}

	private void RandomizeStartingPoint() {
		pathIndex = Random.Range(0, waypointGroup.wayPoints.Count);

		transform.position = waypointGroup.wayPoints[pathIndex].position;

		// The next waypoint wraps to the first, so a start on the last point faces point 0.
		int lookIndex = pathIndex + 1;
		if(lookIndex == waypointGroup.wayPoints.Count)
			lookIndex = 0;
		
		transform.LookAt (waypointGroup.wayPoints[lookIndex]);
	}
}
