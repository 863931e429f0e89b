using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Waypoints Container")]
/// <summary>
/// Waypoints container for AI vehicles. Must be in the scene. Draws path path as gizmos.
/// </summary>
public class RCC_AIWaypointsContainer : MonoBehaviour{

    // Target position.
    public Transform target;

	// All waypoints
    public List<Transform> waypoints = new List<Transform>(); //	All waypoints;

	/// <summary>
	/// Draws waypoints as gizmos for debugging purposes.
	/// </summary>
	void OnDrawGizmos() {

		// Each waypoint gets a small solid sphere and a wire sphere with a radius of 20.
		for (int i = 0; i < waypoints.Count; i++) {
			
			if (!waypoints [i])
				continue;
			Gizmos.color = new Color (0f, 1f, 1f, .3f);
			Gizmos.DrawSphere (waypoints [i].transform.position, 2f);
			Gizmos.DrawWireSphere (waypoints [i].transform.position, 20f);

			// Lines are skipped after the last waypoint and next to empty slots.
			if (i < waypoints.Count - 1 && waypoints[i] && waypoints[i + 1] && waypoints.Count > 0) {
				
				Gizmos.color = Color.green;

				if (i < waypoints.Count - 1)
					Gizmos.DrawLine (waypoints [i].position, waypoints [i + 1].position);
				
				// This closes the path from the last waypoint back to the first. With two or fewer
				// waypoints, no closing line is drawn.
				if (i < waypoints.Count - 2)
					Gizmos.DrawLine (waypoints [waypoints.Count - 1].position, waypoints [0].position);

			}
				
		}
			
	}

}
