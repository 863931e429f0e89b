/*
 * Detects near-complete spins around the local Y and Z axes during a jump and adds 500 points to
 * the LevelManager for each one. StartJump records the starting angles and position, Update
 * compares the current angles against them each frame, and StopJump clears progress and returns
 * the Z distance travelled.
 */
using UnityEngine;

public class DegreeTracker : MonoBehaviour {

	public bool started;
	float yRot;
	float zRot;

	bool halfLeftBarrelRoll = false;
	bool halfRightBarrelRoll = false;

	bool half360right = false;
	bool half360left = false;

	Vector3 jumpStart;

	private LevelManager lvl;

	void Start ()
	{
	
		started = false;
		lvl = FindObjectOfType<LevelManager>();
	}

	public void StartJump()
	{
		jumpStart = transform.position;
		yRot = transform.localEulerAngles[1];
		zRot = transform.localEulerAngles[2];
		started = true;
	}


	/// <summary>
	/// The half-turn flags are cleared so an unfinished spin does not carry into the next jump, and
	/// only Z displacement counts: Z going from 10 to -5 returns 15.
	/// </summary>
	public float StopJump()
	{
		halfLeftBarrelRoll = false;
		halfRightBarrelRoll = false;
		half360right = false;
		half360left = false;
		float dist = Mathf.Abs(transform.position.z - jumpStart.z);
		started = false;
		return dist;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!started) return;

		float localYrot = transform.localEulerAngles[1];
		float localZrot = transform.localEulerAngles[2];

		// DeltaAngle gives the start angle minus the current one, wrapped to -180..180, so turning
		// 170 degrees one way yields -170 and the sign shows the spin direction.
		float yDelta = Mathf.DeltaAngle(localYrot, yRot);
		float zDelta = Mathf.DeltaAngle(localZrot, zRot);

		if (zDelta < -150 && zDelta > -180 && !halfLeftBarrelRoll && !halfRightBarrelRoll)
		{
			halfRightBarrelRoll = false;
			halfLeftBarrelRoll = true;
			Debug.Log("left half barrel roll");
		}
		// This scores once a turn in the same direction has reached 310 to 360 degrees: at 320
		// degrees the current angle equals the start minus 40, so zDelta is 40.
		if (zDelta > 0 && zDelta < 50 && halfLeftBarrelRoll)
		{
			halfRightBarrelRoll = false;
			halfLeftBarrelRoll = false;

			lvl.AddScore(500);
			// Tracking stops after a scored trick, so a frame awards at most 500; Player_AirTime
			// starts it again from the new angles while the car is still airborne.
			started = false;
			return;
		}

		if (zDelta > 150 && zDelta < 180 && !halfRightBarrelRoll && !halfLeftBarrelRoll)
		{
			halfLeftBarrelRoll = false;
			halfRightBarrelRoll = true;
			Debug.Log("right half barrel roll");
		}
		if (zDelta < 0 && zDelta > -50 && halfRightBarrelRoll)
		{
			halfRightBarrelRoll = false;
			halfLeftBarrelRoll = false;
			
			lvl.AddScore(500);
			started = false;
			return;
		}	
	
		if (yDelta > 150 && yDelta < 180 && !half360left && !half360right)
		{
			half360right = false;
			half360left = true;
			Debug.Log("half 360 degree left");
		}
		if (yDelta > 0 && yDelta < 50 && half360left)
		{
			half360right = false;
			half360left = false;

			lvl.AddScore(500);
			started = false;
		}

		if (yDelta < -150 && yDelta > -180 && !half360right && !half360left)
		{
			half360left = false;
			half360right = true;
			Debug.Log("half 360 degree right");
		}
		if (yDelta < 0 && yDelta > -50 && half360right)
		{
			half360right = false;
			half360left = false;

			lvl.AddScore(500);
			started = false;
		}
	}
}
