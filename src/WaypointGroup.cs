using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A route: its child points in sibling order, each Waypoint turned to face the route.
/// </summary>
public class WaypointGroup : MonoBehaviour {
	public List<Transform> wayPoints;

	void Awake() {
		wayPoints = new List<Transform>();

		// In sibling order, so a STOP point copies a rotation already set.
		for(int i = 0; i < transform.childCount; i++)
		{
			Transform point = transform.GetChild(i);
			wayPoints.Add(point);

			Waypoint waypoint = point.GetComponent<Waypoint>();
			if(waypoint != null)
				waypoint.UpdateRotation();
		}
	}
}
