using UnityEngine;

public class Waypoint : MonoBehaviour {
	public enum WaypointType {
		INTERMEDIATE, 
		CONTINUE = INTERMEDIATE,
		STOP
	}

	public WaypointType pointType;
	[HideInInspector]
	public bool visited;

	/// <summary>
	/// The last point copies the previous point's rotation, and a lone point is left as is.
	/// Intermediate points face the next sibling. Stop points copy the previous one.
	/// </summary>
	public void UpdateRotation() {
		int currID = transform.GetSiblingIndex();

		if(currID == transform.parent.childCount - 1)
		{
			if(transform.parent.childCount > 1)
			{
				Transform prevPoint = transform.parent.GetChild(currID - 1);
				transform.rotation = prevPoint.rotation;
			}
		}
		else if(pointType == WaypointType.INTERMEDIATE)
		{
			Transform nextPoint = transform.parent.GetChild(currID + 1);
			transform.LookAt(nextPoint);
		}
		else if(pointType == WaypointType.STOP && currID > 0)
		{
			// Only past index 0: a STOP point at sibling index 0 has no previous sibling and is left as is.
			Transform prevPoint = transform.parent.GetChild(currID - 1);
			transform.rotation = prevPoint.rotation;
		}
	}
}
