using UnityEngine;

//Tool aiming to set different settings from the Realistic Car Controller script
public class SetRCCSettings : MonoBehaviour {

    RCC_CarControllerV3 carScript;

    // Use this for initialization
    void Start () {
        // Runs once and overrides inspector values; without the component nothing changes.
        carScript = GetComponent<RCC_CarControllerV3>();
        if (carScript){
            carScript.engineTorque = 4500;
                carScript.maxspeed = 240;
        }
	}
}
