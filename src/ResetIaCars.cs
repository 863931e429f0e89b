using UnityEngine;


public class ResetIaCars : MonoBehaviour {

    public Vector3 StartPos; //Start position of the gameobject
    public Quaternion StartRot; //Start rotation of the gameobject
    
    // Use this for initialization
    void Start () {
        // The reset pose is the pose at Start, not a value fixed in the scene.
        StartPos = this.transform.position;
        StartRot = this.transform.rotation;
    }

    //Replacing the gameobject to its start position at game start
    void ReplaceOnStart()
    {
        this.transform.position = StartPos;
        this.transform.rotation = StartRot;
        // Clearing both velocities stops the car keeping its falling speed after being moved back.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    //When something touch the collider
    void OnTriggerEnter(Collider other)
    {
        //If the gameobject touch the floor it'll be replace to its start position.
        if (other.gameObject.tag == "Floor")
        { 
            // The tag check is case-sensitive and exact.
            ReplaceOnStart();
        }
    }
}
