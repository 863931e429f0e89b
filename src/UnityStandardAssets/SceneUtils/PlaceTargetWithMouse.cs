using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    // This is an editor utility script used for setting up secene cameras to target new targets in the game.
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f; // the distance to 
                                           // keep from the raycast hit position

        // Update is called once per frame
        void Update()
        {
            if (!Input.GetMouseButtonDown(0)) {
                // we are not clicking
                return;
            }

            // get a ray at the mouse position
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // do a raycast to see where the mouse is
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit)) {
                // mouse was not over a collider
                return;
            }

            // put this object at the hit position with an offset along the normal
            transform.position = hit.point + hit.normal * surfaceOffset;

            if (setTargetOn != null) {
                // SendMessage requires a receiver by default, so the target object needs a
                // SetTarget method or an error is logged.
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
