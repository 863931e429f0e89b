using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zones Container")]
/// <summary>
/// Brake zones container for AI vehicles. Draws brake zones as gizmos.
/// </summary>
public class RCC_AIBrakeZonesContainer : MonoBehaviour {

	public List<Transform> brakeZones = new List<Transform>();

	/// <summary>
	/// Draws brake zones as gizmos for debugging purposes.
	/// </summary>
	void OnDrawGizmos() {

		for (int i = 0; i < brakeZones.Count; i++) {

			// The zone's matrix supplies position, rotation and scale, so the cube is drawn at the
			// origin with its local size.
			Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
			Gizmos.color = new Color(1f, 0f, 0f, .25f);
			// An entry without a BoxCollider, or an empty slot, throws and the remaining zones are
			// not drawn.
			Vector3 size = brakeZones [i].GetComponent<BoxCollider> ().size;
			Gizmos.DrawCube (Vector3.zero, size);

		}

	}

}
