/*
 * Runs one rooftop driving level. Start activates the chosen level object, spawns the selected car
 * at the StartPoint, aims the camera and the active AI cars at it, and starts a one-second
 * countdown. CollectStars, GameWin and GameOver are the public entry points for the run's outcome.
 * Win and loss each lock the car, show their panels, queue the inter-screen banner and run a
 * coroutine that changes and saves PlayerCash in GlobalsSingleton. The GameWinned and IsGameOver
 * flags keep each ending from running twice.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;


public class Roof_LevelManager : MonoBehaviour {

	public GameObject[] Levels;
	RCC_Camera cam;
	GameObject car;
	RCC_AICarController[] carIAs;
	RCC_CarControllerV3 CarScript;
	public string CarLoaderParticle;
	public CanvasGroup LoadingPanel;
	public Text LevelInfos;
	public CanvasGroup PausePanel;
	public Image StarsFill;
	public bool DebugMode;
	public int LevelToDebug=14;
	
	public int TimeLeft;
	public Text TimeLabel;
	public CanvasGroup GameWinPanel;
	public CanvasGroup GameWinEndPanel;
	public CanvasGroup GameLooseEndPanel;
	public bool  GameWinned;
	int CollectedStars;
	public AudioClip CoinSound;
	public Text Result;

	public CanvasGroup GameOverPanel;
	public Text GameOverText;
	public List<string> GameOverTextes = new List<string>
	{
		"Better luck next time",
		"That's a fail",
		"Try Harder",
		"It Was so close",
		"Hum maybe you should take some driving lessons",
		"Not so far Away",
		"Use your brake !",
		"Did you have your dricing license",
		"You drive like my grand'ma",
		"Ok ok, it was the sun that dazzle you",
		"Maybe you should play game for kids",
		"Work Hard Win Hard but not this time",
		"Should i say it's a failure",
		"Don't cry it's happen even to the best",
		"Not sure what you was trying",
		"Hum let's say the control are bad ?",
		"Too fast, too furious, too late :)",
		"Cmon, try again",
		"Hard to believe but that's the way people die sometime",
		"You should try a another car",
		"Let's go you have to believe in it"
	};
	bool IsGameOver;
	public Text GameOverResultPanel;

	void Start ()
	{
		// Gravity is global and outlives scene loads, so each level start puts it back to standard
		// Earth gravity.
		Physics.gravity = new Vector3(0,-9.81f,0);
		int LevelId=GlobalsSingleton.Instance.SelectedLevel+1;
		// SelectedLevel is zero-based and the label shows it one-based, so index 0 reads Level 1 /
		// 45.
		LevelInfos.text="Level "+LevelId+" / 45";
		cam = FindObjectOfType<RCC_Camera> ();
		foreach(GameObject Level in Levels)
		{
			Level.SetActive(false);
		}
		if(!DebugMode)
		{
			Levels[GlobalsSingleton.Instance.SelectedLevel].gameObject.SetActive(true);
		}
		else
		{
			Levels[LevelToDebug].gameObject.SetActive(true);
		}
		// Runs after the level is activated because FindObjectsOfType returns only active objects,
		// so AI cars in the hidden levels are skipped.
		carIAs = FindObjectsOfType<RCC_AICarController> ();

		SpawnVehicle ();
		GlobalsSingleton.Instance.FadeMusic(1,2);
		Tools3WG.HideMeThatFuckingCanvas(LoadingPanel,true,2,1);
		// The first tick comes after 3 s, then one every second until TimeDisplay cancels itself.
		InvokeRepeating("TimeDisplay",3,1);
	}
	void SpawnVehicle()
	{
		Debug.Log("Spawning " + CarLoaderParticle + (GlobalsSingleton.Instance.SelectedCar+1));
		// The prefab name is the prefix plus the one-based car number; for example, prefix Car
		// with SelectedCar 2 loads Car3 from Resources.
		GameObject _vehicle = (GameObject)Resources.Load(CarLoaderParticle + (GlobalsSingleton.Instance.SelectedCar+1));
		Transform SPoint= FindObjectOfType<StartPoint>().transform;
		car=Instantiate(_vehicle, SPoint.position+new Vector3(0,1.5f,0), SPoint.rotation);	
		CarScript=car.GetComponent<RCC_CarControllerV3>();
		cam.SetPlayerCar (car);
		SetAICarsTarget (car.transform);
		string EventTitle="New Game";
		Dictionary<string, object> eventdata = new Dictionary<string, object>();
		eventdata.Add("New Game Car", (GlobalsSingleton.Instance.SelectedCar+1));
		eventdata.Add("Nb Game Player", GlobalsSingleton.Instance.NbGameLaunched);
		Analytics.CustomEvent(EventTitle, eventdata);
	}
	public void TimeDisplay()
	{
		TimeLeft--;
		// Once the count passes zero it is held at 0 and the repeat stops; starting from 60, the
		// label reads 59 at 3 s, reaches 0 at 62 s, and the repeat ends at 63 s.
		if(TimeLeft<0)
		{
			TimeLeft=0;
			CancelInvoke("TimeDisplay");
		}
		TimeLabel.text=Tools3WG.FormatSeconds(TimeLeft);
	}
	void SetAICarsTarget(Transform target)
	{
		for (int i = 0; i < carIAs.Length; i++)
		{
			carIAs[i].SetTarget(target);
		}
	}
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.G))
		{
			Debug.Break();
		}

	}
	public void PauseGame()
	{
		Tools3WG.ShowMeThatFuckingCanvas(PausePanel,true,0,0);
		// Near zero rather than zero; UnPauseGame, GoHome and RestartLevel set it back to 1.
		Time.timeScale = 0.0001f;
	}

	public void UnPauseGame()
	{
		Tools3WG.HideMeThatFuckingCanvas(PausePanel,true,0.25f,0.5f);
		Time.timeScale = 1f;
	}

	public void GoHome()
	{
		Time.timeScale = 1f;
		AdsSingleton.Instance.HideInterScreenBanner();
		Tools3WG.ShowMeThatFuckingCanvas(LoadingPanel,true,0f,2);
		SceneManager.LoadScene("Home");
	}
	

	public void CollectStars()
	{
		CollectedStars++;
	}
	public void GameWin()
	{
		// The fade runs on every call, but the rest happens only on the first win.
		GlobalsSingleton.Instance.FadeMusic(0,1);
		if(!GameWinned)
		{
			CancelInvoke("TimeDisplay");
			Result.text=string.Empty;
			StartCoroutine("DisplayGameResult");
			// The stars collected in this run overwrite the level's stored count, even if an
			// earlier run scored more.
			GlobalsSingleton.Instance.LevelStars[GlobalsSingleton.Instance.SelectedLevel]=CollectedStars;
			// This opens the next level while it is locked, so LevelStars needs an entry one past
			// the current level.
			if(GlobalsSingleton.Instance.LevelStars[GlobalsSingleton.Instance.SelectedLevel+1]<0)
			GlobalsSingleton.Instance.LevelStars[GlobalsSingleton.Instance.SelectedLevel+1]=0;
			GlobalsSingleton.Instance.SaveProgress();
			CarScript.canControl=false;
			// Setting GameWinned also makes any later GameOver call do nothing.
			GameWinned=true;
			Invoke("InterBanner",1);
			Tools3WG.ShowMeThatFuckingCanvas(GameWinPanel,true,1,1);
			Tools3WG.ShowMeThatFuckingCanvas(GameWinEndPanel,true,6,1);
			ShowWinStars(CollectedStars);
		}
	}
	IEnumerator DisplayGameResult()
	{
		yield return new WaitForSeconds (0.5f);
		// With 20 seconds left and 2 stars, the lines read 10 x 20 = 200 and 2 x 200 = 400, and
		// 600 is added to PlayerCash only after the last wait, about 3.5 s in.
		int TimeScore=10*TimeLeft;
		int StarsScore=200*CollectedStars;
		AudioSource.PlayClipAtPoint(CoinSound,Camera.main.gameObject.transform.position);
		Result.text="Time Left :  10 x "+TimeLeft+" = "+TimeScore;
		yield return new WaitForSeconds (1f);
		AudioSource.PlayClipAtPoint(CoinSound,Camera.main.gameObject.transform.position);
		Result.text+="\nStars : "+CollectedStars+" x 200 = "+StarsScore;
		yield return new WaitForSeconds (1f);
		AudioSource.PlayClipAtPoint(CoinSound,Camera.main.gameObject.transform.position);
		int TotalGainMap = TimeScore+StarsScore;
		Result.text+="\nTotal ="+ TotalGainMap;
		yield return new WaitForSeconds (1f);
		AudioSource.PlayClipAtPoint(CoinSound,Camera.main.gameObject.transform.position);
		GlobalsSingleton.Instance.PlayerCash+=TotalGainMap;
		GlobalsSingleton.Instance.SaveProgress();
		Result.text+="\nCash in Bank =  "+GlobalsSingleton.Instance.PlayerCash;
	}

	public void InterBanner()
	{
		AdsSingleton.Instance.ShowInterScreenBannerNow();
	}
	public void GameOver()
	{
		GlobalsSingleton.Instance.FadeMusic(0,1);
		if(!IsGameOver && !GameWinned)
		{
			GameOverResultPanel.text=string.Empty;
			StartCoroutine("DisplayGameOverResult");
			CarScript.canControl=false;
			IsGameOver=true;
			// Random.Range with ints excludes the upper bound, so any index from 0 to Count - 1
			// can be picked.
			GameOverText.text=GameOverTextes[Random.Range (0, GameOverTextes.Count)];
			Tools3WG.ShowMeThatFuckingCanvas(GameOverPanel,true,1,1);
			Invoke("InterBanner",1);
			Tools3WG.ShowMeThatFuckingCanvas(GameLooseEndPanel,true,6,1);
		}
	}
	IEnumerator DisplayGameOverResult()
	{
		yield return new WaitForSeconds (1.25f);
		AudioSource.PlayClipAtPoint(CoinSound,Camera.main.gameObject.transform.position);
		GameOverResultPanel.text="Previous Cash : ="+GlobalsSingleton.Instance.PlayerCash;
		yield return new WaitForSeconds (1.25f);
		AudioSource.PlayClipAtPoint(CoinSound,Camera.main.gameObject.transform.position);
		GameOverResultPanel.text+="\nCrash Malus = -1000";
		// The 1000 is taken whatever the balance, so cash can drop below zero; it is saved about
		// 3.75 s after the crash.
		GlobalsSingleton.Instance.PlayerCash-=1000;
		yield return new WaitForSeconds (1.25f);
		AudioSource.PlayClipAtPoint(CoinSound,Camera.main.gameObject.transform.position);
		GlobalsSingleton.Instance.SaveProgress();
		GameOverResultPanel.text+="\nCash in Bank =  "+GlobalsSingleton.Instance.PlayerCash;
	}
	public void ShowWinStars(float nb)
	{
		// Three stars fill the image completely; 2 stars tween the fill to about 0.67 over 3 s.
		StarsFill.DOFillAmount(nb/3, 3);
	}

	public void RestartLevel()
	{
		Time.timeScale = 1f;
		AdsSingleton.Instance.HideInterScreenBanner();
		Tools3WG.ShowMeThatFuckingCanvas(LoadingPanel,true,0f,2);
		// The Unity ad is requested only for even levels other than the first, such as indexes 2
		// and 4, and only if one is ready.
		if(GlobalsSingleton.Instance.SelectedLevel % 2 == 0 && GlobalsSingleton.Instance.SelectedLevel != 0)
		{
			AdsSingleton.Instance.ShowAd();
		}
		SceneManager.LoadScene(Application.loadedLevel);
	}

	public void NextLevel()
	{
		AdsSingleton.Instance.HideInterScreenBanner();
		Tools3WG.ShowMeThatFuckingCanvas(LoadingPanel,true,0f,2);
		// Incremented before the ad check and the reload, so moving from index 1 to index 2 shows
		// an ad and the reloaded Start activates Levels[2].
		GlobalsSingleton.Instance.SelectedLevel++;
		if(GlobalsSingleton.Instance.SelectedLevel % 2 == 0 && GlobalsSingleton.Instance.SelectedLevel != 0)
		{
			AdsSingleton.Instance.ShowAd();
		}
		SceneManager.LoadScene(Application.loadedLevel);
	}

}
