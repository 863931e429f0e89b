/*
 * While a Player-tagged collider is inside the trigger, the UI canvas is swapped for a cut camera
 * and time slows to a quarter. Each OnTriggerStay also saves a numbered screenshot (Pic_1.png,
 * Pic_2.png, ...). Leaving the trigger restores the canvas, the camera and normal time.
 */
using UnityEngine;
using UnityEngine.UI;
using Random=UnityEngine.Random;

public class ScreenShotAction : MonoBehaviour {

	private int Num = 0;
	public GameObject CutCamera,TCanvas;

	void Start() {
	}

	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.tag == "Player"){
			TCanvas.gameObject.SetActive(false);
			CutCamera.gameObject.SetActive(true);
		}
	}
	
	void OnTriggerStay (Collider other)
	{
		if(other.gameObject.tag == "Player"){
			ScreenShotsNow();
			Time.timeScale=0.25f;
		}
	}

	public void ScreenShotsNow() {
		Num += 1;
		Application.CaptureScreenshot ("Pic_"+Num+".png");
	}

	void OnTriggerExit (Collider other)
	{
		if(other.gameObject.tag == "Player"){
			TCanvas.gameObject.SetActive(true);
			CutCamera.gameObject.SetActive(false);
			Time.timeScale=1;
		}
	}
}
