// Stand-in for the Realistic Car Controller plug-in parts the game calls (RCC_CarControllerV3,
// RCC_Settings, RCC_Camera, RCC_AICarController): they keep what they are given; no driving.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float engineTorque = 2000;
    public float maxspeed = 220;
    public bool canControl = true;
    public WheelCollider FrontLeftWheelCollider, FrontRightWheelCollider, RearLeftWheelCollider, RearRightWheelCollider;
}

/// <summary>One settings object, under both of the plug-in's names.</summary>
public class RCC_Settings
{
    public enum ControllerType { Keyboard, Mobile }
    static RCC_Settings settings;
    public static RCC_Settings Instance { get { return settings ?? (settings = new RCC_Settings()); } }
    public static RCC_Settings instance { get { return Instance; } }
    public ControllerType controllerType;
}

public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;
    public void SetPlayerCar(GameObject player) { playerCar = player; }
}

public class RCC_AICarController : MonoBehaviour
{
    public Transform target;
    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
        Debug.Log(name + " targets " + newTarget.name + " at " + newTarget.position);
    }
}
