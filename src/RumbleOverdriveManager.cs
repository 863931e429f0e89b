/*
 * Sets up one level. Start hides every level, activates the selected one, and spawns the chosen
 * car. It then points the follow camera at the car's CamTarget child and starts the landing pad
 * and the parachute trigger. Other scripts drive the run through public calls: ShowTutorial plays
 * the level-0 hints, ChangeCanvas swaps the car controls for the stick, and ReachedFloor shows the
 * game-over panels. The remaining methods are button handlers for pause, restart and home.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
public class RumbleOverdriveManager : MonoBehaviour {
	public GameObject[] Levels;
	public string CarLoaderParticle;
	public CanvasGroup PausePanel;
	GameObject car;
	public bool Landed;
	public CanvasGroup CarControll;
	public CanvasGroup Stick;
	
	public Image TutorialParaBt;
	public Image UseStickBt;
	
	public bool ParachutteOpened;
	
	public CanvasGroup GameOverPanel;
	public CanvasGroup GameOverContinuePanel;
	public GameObject ClosingWall;
	
	public int CurrentLevel;
	
	// Use this for initialization
	void Start()
	{
		Tools3WG.HideAllGameObjects(Levels);
		
		CurrentLevel=GlobalsSingleton.Instance.SelectedLevel;
		Levels[CurrentLevel].gameObject.SetActive(true);
		
		SpawnCar();
		// The stick canvas starts hidden; ChangeCanvas later shows it in place of CarControll.
		Tools3WG.HideMeThatFuckingCanvas(Stick,false,0,0);
		FindObjectOfType<LandingPad>().StartNow();
	}
	
	public void ShowTutorial()
	{
		if(GlobalsSingleton.Instance.SelectedLevel==0)
		StartCoroutine("DisplayTutorial");
	}
	IEnumerator DisplayTutorial()
	{
		yield return new WaitForSeconds(0.5f);
		// Time runs at half speed until ParachutteOpened turns true, with no timeout; the stick
		// hint then appears 1 s later and stays for 3 s.
		Time.timeScale=0.5f;
		TutorialParaBt.gameObject.SetActive(true);
		yield return new WaitUntil(() => ParachutteOpened==true);
		Time.timeScale=1;
		TutorialParaBt.gameObject.SetActive(false);
		yield return new WaitForSeconds(1f);
		UseStickBt.gameObject.SetActive(true);
		yield return new WaitForSeconds(3f);
		UseStickBt.gameObject.SetActive(false);
	}
	
	void SpawnCar()
	{
		Transform SPoint= FindObjectOfType<StartPoint>().transform;
		Debug.Log("Spawning " + CarLoaderParticle + (GlobalsSingleton.Instance.SelectedCar+1));
		GameObject _vehicle = (GameObject)Resources.Load(CarLoaderParticle + (GlobalsSingleton.Instance.SelectedCar+1));
		car=Instantiate(_vehicle, SPoint.position+new Vector3(0,1.5f,0), SPoint.rotation);
		// The car prefab must have a child named CamTarget for the camera to follow.
		FindObjectOfType<SmoothFollow>().target=Tools3WG.FindChildFromGameObject(car,"CamTarget").transform;
		FindObjectOfType<ParachutteTrigger>().StartNow();
	}
	public void ChangeCanvas()
	{
		Tools3WG.HideMeThatFuckingCanvas(CarControll,false,0,0);
		Tools3WG.ShowMeThatFuckingCanvas(Stick,false,0,0);
	}
	
	public void ReachedFloor()
	{
		Debug.Log("GameOver");
		StartCoroutine("DisplayGameOver");
	}
	IEnumerator DisplayGameOver()
	{
		// The banner is shown at once, the game-over panel 1 s later and the continue panel 1 s
		// after that.
		AdsSingleton.Instance.ShowInterScreenBannerNow();
		yield return new WaitForSeconds(1f);
		Tools3WG.ShowMeThatFuckingCanvas(GameOverPanel,true,0,1);
		yield return new WaitForSeconds(1f);
		Tools3WG.ShowMeThatFuckingCanvas(GameOverContinuePanel,true,0,1);
	}
	
	//BUTTONS EVENTS
	public void GoHome()
	{
		Time.timeScale = 1f;
		AdsSingleton.Instance.ShowInterScreenBannerNow();
		System.GC.Collect();
		Application.LoadLevel("Home");
	}

	public void RestartLevel()
	{
		System.GC.Collect();
		Time.timeScale = 1f;
		AdsSingleton.Instance.HideInterScreenBanner();
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void PauseGame()
	{
		System.GC.Collect();
		Tools3WG.ShowMeThatFuckingCanvas(PausePanel,true,0,0);
		// Near zero rather than zero; UnPauseGame, GoHome and RestartLevel put it back to 1.
		Time.timeScale = 0.0001f;
	}

	public void UnPauseGame()
	{
		Tools3WG.HideMeThatFuckingCanvas(PausePanel,true,0.25f,0.5f);
		Time.timeScale = 1f;
	}
	
	

}
