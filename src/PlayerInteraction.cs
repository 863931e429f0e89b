/*
 * Finds the LevelManager at start, logs each trigger entered, and forwards Restart to RestartGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInteraction : MonoBehaviour {

	LevelManager lvl;

	// Use this for initialization
	void Start () {
		lvl = FindObjectOfType<LevelManager> ();
	}

	void OnTriggerEnter (Collider col) {
		Debug.Log ("OnTriggerEnter " + col.name);
	}


	void Restart(){
		lvl.RestartGame ();
	}
}
