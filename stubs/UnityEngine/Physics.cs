// Stand-in for Unity's physics, camera and gizmos, without a physics engine or a renderer: the
// world is a ground plane at height 0; contacts come from the host; gizmos are printed.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>Hits the ground plane (height 0) when the ray points down at it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (ray.origin.y < 0 || ray.direction.y >= 0) return false;
            hit.distance = -ray.origin.y / ray.direction.y;
            hit.point = ray.origin + ray.direction * hit.distance;
            hit.point.y = 0;
            hit.normal = Vector3.up;
            return true;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
    }

    /// <summary>Keeps its velocities, which a force changes by its mass; nothing moves by them.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { velocity += transform.rotation * force * (Time.deltaTime / mass); }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    /// <summary>Grounded while the wheel is at or below the ground plane.</summary>
    public class WheelCollider : Collider
    {
        public bool isGrounded { get { return transform.position.y <= 0; } }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject other) { gameObject = other; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 local = new Vector3((2 * p.x / Screen.width - 1) * tan * Screen.width / Screen.height, (2 * p.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    /// <summary>Each Draw call prints its shape, world coordinates and colour.</summary>
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        static void Print(string shape) { Debug.Log("Gizmo " + shape + " " + color); }
        static Vector3 World(Vector3 p) { return matrix.MultiplyPoint3x4(p); }

        public static void DrawSphere(Vector3 center, float radius) { Print("sphere " + World(center) + " r " + radius); }
        public static void DrawWireSphere(Vector3 center, float radius) { Print("wire sphere " + World(center) + " r " + radius); }
        public static void DrawLine(Vector3 from, Vector3 to) { Print("line " + World(from) + " to " + World(to)); }
        public static void DrawCube(Vector3 center, Vector3 size)
        {
            Vector3 world = new Vector3(matrix.MultiplyVector(Vector3.right * size.x).magnitude, matrix.MultiplyVector(Vector3.up * size.y).magnitude, matrix.MultiplyVector(Vector3.forward * size.z).magnitude);
            Print("cube " + World(center) + " size " + world);
        }
    }
}
