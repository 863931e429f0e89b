/*
 * Editor-only gizmos marking a start point: red spheres of radius 2 and 45 around the object, and
 * a cyan box along its local forward axis.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour {

	void OnDrawGizmos()
    {
        Gizmos.color = new Color(1.0f, 0.0f, 0.0f, 0.85f);

        Gizmos.DrawSphere(transform.position, 2f);

        Gizmos.DrawWireSphere(transform.position, 45);

        Matrix4x4 rotationMatrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.localScale);
        // Saved so later gizmos are not drawn in this object's space.
        Matrix4x4 tmp = Gizmos.matrix;
        Gizmos.matrix *= rotationMatrix;

        Gizmos.color = new Color(0, 1, 1, 0.95f);
        Gizmos.DrawCube(Vector3.zero+new Vector3(0,0,7), new Vector3(2, 2, 15));


        Gizmos.matrix = tmp;
    }
}
