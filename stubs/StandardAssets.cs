// Stand-in for the Standard Assets and touch plug-ins the game calls: SmoothFollow, PauseMenu,
// SmoothOrbitCam and Easy Touch Controls' ETCInput.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>Stays distance behind and height above its target.</summary>
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 10, height = 5;

        void LateUpdate()
        {
            if (target) transform.position = target.position - target.forward * distance + Vector3.up * height;
        }
    }
}

public class PauseMenu : MonoBehaviour
{
    /// <summary>Closes the menu and un-pauses.</summary>
    public void MenuOff() { Time.timeScale = 1; }
}

public class SmoothOrbitCam : MonoBehaviour
{
    public bool EnableOrbiting;
}

/// <summary>The touch stick reads the same axis as Input.</summary>
public static class ETCInput
{
    public static float GetAxis(string axisName) { return Input.GetAxis(axisName); }
}
