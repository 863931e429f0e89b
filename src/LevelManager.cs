/*
 * Runs one gameplay level: it spawns the chosen car at a random spawn point, aims every AI car at
 * it, and tracks an unbanked score that SaveCash adds to the saved player cash. A repeating
 * coroutine shows an interstitial ad after a countdown. GameOver opens the end panel in stages,
 * and a finished rewarded video there banks the remaining score through SaveCash(true).
 * Player_AirTime also adds to TotalScore directly, so the score can come from outside this class.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;




using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using DG.Tweening;


public class LevelManager : MonoBehaviour {



	public GameObject[] Spawns;
	RCC_Camera cam;



	/// <summary>
	/// Score earned but not yet banked; SaveCash moves it into PlayerCash and resets it to 0.
	/// </summary>
	public float TotalScore;
	public Text TotalScoreTxt;
    public Text PlayerCashTxt;
    public Text PlayerCashEndTxt;

    public AudioSource CashAS;
    public AudioSource WinScoreAS;
    public AudioSource FlyAS;
    public AudioSource WhooshAS;
    public AudioSource WhooshOutAS;

    bool savingCash;



    public GameObject ParticleExplosion;

    public List<CanvasGroup> EndCgDelayed = new List<CanvasGroup>();
    public CanvasGroup EndPanelCg;
    public Transform GameOverTr;
    public Text ScoreLeftToSaveTxt;

    bool gameOver;

	public int AdTimer=180;

	GameObject car;

    public CanvasGroup LoadingPanelCg;

    RCC_AICarController[] carIAs;
    // Use this for initialization
    void Start () {

        // The AI cars, the spawn points and the camera must all be found before SpawnVehicle,
        // which uses each of them.
        carIAs = FindObjectsOfType< RCC_AICarController>();

        Spawns = GameObject.FindGameObjectsWithTag ("Spawn");

        if (Application.platform == RuntimePlatform.Android) {
            RCC_Settings.instance.controllerType = RCC_Settings.ControllerType.Mobile;
        }
        else {
            RCC_Settings.instance.controllerType = RCC_Settings.ControllerType.Keyboard;
        }
        

		cam = FindObjectOfType<RCC_Camera> ();

		SpawnVehicle ();

		TotalScoreTxt = GameObject.Find ("PlayerScoreTxt").GetComponent<Text> ();

        PlayerCashTxt.text = GlobalsSingleton.Instance.PlayerCash.ToString();
        PlayerCashEndTxt.text = PlayerCashTxt.text;

        SetAdTimer ();

        Invoke("HideLoading", 2f);

	}

    void SetAICarsTarget(Transform target) {
        for (int i = 0; i < carIAs.Length; i++) {
            carIAs[i].SetTarget(target);
        }
    }

    void HideLoading() {
        Tools3WG.HideMeThatFuckingCanvas(LoadingPanelCg, true, 0.25f, 0.5f);
    }

	public void SetAdTimer(){
		// Countdown is 180 seconds in the first session (NbGameLaunched 0) and 120 seconds
		// afterwards.
		if (GlobalsSingleton.Instance.NbGameLaunched == 0) {
			AdTimer = 180;
		} else {
			AdTimer = 120;
		}
		AdsSingleton.Instance.LoadInterstitial();

        // Stopping by name first keeps a single countdown running when this is called again.
        StopCoroutine("StartAdTimer");
		StartCoroutine ("StartAdTimer");
	}

	IEnumerator StartAdTimer(){
		while(AdTimer>0){
			yield return new WaitForSeconds (1f);
			AdTimer--;
		}
		// After the ad, SetAdTimer starts a fresh countdown, so ads repeat for as long as the
		// scene runs.
		AdsSingleton.Instance.ShowInterstitial ();


		SetAdTimer ();

	}



	public void RestartGame(){
		AdsSingleton.Instance.HideInterScreenBanner ();
		AdsSingleton.Instance.ShowSmartBanner ();
		SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);
		
	}
    public void GoHome() {
        AdsSingleton.Instance.HideInterScreenBanner();
        SceneManager.LoadScene("Home");
    }


	public void RateGame () {
		GlobalsSingleton.Instance.RateGame ();
	}

	private void SpawnVehicle(){
		// Resource names are one-based, e.g. SelectedCar 0 loads "Car_1_Jointed".
		GameObject loadedObject = Resources.Load ("Car_"+(GlobalsSingleton.Instance.SelectedCar+1)+"_Jointed") as GameObject;

		// The integer Random.Range excludes its upper bound, so id always indexes a valid spawn.
		int id= Random.Range (0, Spawns.Length);
		car=GameObject.Instantiate (loadedObject, Spawns[id].transform.position, Spawns[id].transform.localRotation);
        cam.SetPlayerCar(car);
        SetAICarsTarget(car.transform);

    }

    bool replacingCar;
    /// <summary>
    /// Lifts the car 2 units in place; further calls are ignored for 2 seconds until
    /// NotReplacingCar clears the flag.
    /// </summary>
    public void Respawn() {
        if (replacingCar)
            return;
        replacingCar = true;
        car.transform.position = new Vector3(car.transform.position.x, car.transform.position.y + 2, car.transform.position.z);
        Invoke("NotReplacingCar", 2f);
    }

    void NotReplacingCar() {
        replacingCar = false;
    }

    int curSpawnId;
    void ChangeSpawn() {
        // The index wraps before use, so with 3 spawns the car visits 0, 1, 2, then 0 again.
        if (curSpawnId>=Spawns.Length) {
            curSpawnId = 0;
        }
        car.transform.position = Spawns[curSpawnId].transform.position;
        car.transform.localRotation = Spawns[curSpawnId].transform.localRotation;
        curSpawnId++;
    }


    public void SaveCash(bool end = false) {
        // Nothing is banked, and no sound or animation plays, when the score is 0 or negative.
        if (TotalScore <= 0)
            return;

        CashAS.Play();
        var tmpPlayerCash = (int)(GlobalsSingleton.Instance.PlayerCash + TotalScore);
        TotalScore =0;
        // The int cast above drops fractions, e.g. 1000 cash plus a 12.7 score saves and shows 1012.
        GlobalsSingleton.Instance.PlayerCash = tmpPlayerCash;
        GlobalsSingleton.Instance.SaveProgress ();
        TotalScoreTxt.DOText ("0",1f,true,ScrambleMode.Numerals);

        // Only one pulse runs at a time; scale 1.5 over 0.5 s with 2 yoyo loops grows and shrinks
        // back in 1 s, then clears the flag.
        if (!savingCash) {
            savingCash = true;

            if (end) {
                PlayerCashEndTxt.transform.DOScale(1.5f, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(
                    ()=> {
                        savingCash = false;
                    }
                    );
            }
            else {
                PlayerCashTxt.transform.DOScale(1.5f, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(
                    () => {
                        savingCash = false;
                    }
                    );
            }

          
        }        
        // The label on the visible panel animates to the new total while the other is set at once,
        // so both end up showing the same value.
        if (end) {
            PlayerCashEndTxt.DOText(tmpPlayerCash.ToString(), 1f, true, ScrambleMode.Numerals);
            PlayerCashTxt.text = tmpPlayerCash.ToString();
        }
        else {
            PlayerCashTxt.DOText(tmpPlayerCash.ToString(), 1f, true, ScrambleMode.Numerals);
            PlayerCashEndTxt.text = tmpPlayerCash.ToString();
        }


    }

	public void AddScore(float score){
		TotalScore += score;

        WinScoreAS.Play();

        // Animates the label to the new total, grows it to double size, then shrinks it back after
        // a 1 second pause.
        TotalScoreTxt.DOText(TotalScore.ToString(), 1f, true, ScrambleMode.Numerals);
        TotalScoreTxt.transform.DOScale(2f, 0.5f).SetEase(Ease.OutQuad).OnComplete(
            ()=> {
                TotalScoreTxt.transform.DOScale(1.0f, 0.5f).SetDelay(1f);
            }
            );
    }


    private void Update() {
        if (Input.GetKeyDown(KeyCode.M)) {
            // Pressing M adds 10000 to the score and moves the car to the next spawn point.
            AddScore(10000);
            ChangeSpawn();
        }
    }

    public void PlayFlyAS() {
        FlyAS.Play();
    }

    public void GameOver() {
        // Runs once per scene; later calls return at once.
        if (gameOver)
            return;

        gameOver = true;
        AdsSingleton.Instance.HideSmartBanner();
        AdsSingleton.Instance.ShowInterScreenBannerNow();
        Tools3WG.ShowMeThatFuckingCanvas(EndPanelCg, true, 0.25f, 0.5f);
        // The game-over title scales in after a 2 second delay; when it finishes, the unbanked
        // score is shown and the delayed end canvases appear.
        GameOverTr.transform.DOScale (1f,0.55f).SetDelay(2f).OnStart(()=> {
            WhooshAS.Play();
        }).OnComplete(()=> {
            ScoreLeftToSaveTxt.text = "YOU HAVE " + TotalScore.ToString();
            WhooshOutAS.Play();
            EndDelayedPart();
        });

        

    }

    public void EndDelayedPart() {
        for (int i = 0; i < EndCgDelayed.Count; i++) {
            Tools3WG.ShowMeThatFuckingCanvas(EndCgDelayed[i], true, 0.25f, 0.5f);
        }


    }

    bool tryingToWatchVideo;

    /// <summary>
    /// Same guard as the garage version: the flag blocks repeat presses until the ad reports a
    /// result, and is cleared at once when no video is ready.
    /// </summary>
    public void ShowUnityRewardedAd() {
        if (tryingToWatchVideo)
            return;
        tryingToWatchVideo = true;
        if (Advertisement.IsReady("rewardedVideo")) {
            var options = new ShowOptions {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo", options);
        }
        else {
            tryingToWatchVideo = false;
        }
    }

    void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                VideoReward();
                break;
            case ShowResult.Skipped:
                CancelReward();
                break;
            case ShowResult.Failed:
                FailVideoReward();
                break;
        }
    }

    void VideoReward() {
        // A finished video banks the remaining score with the end-panel animation.
        SaveCash(true);
        tryingToWatchVideo = false;
    }

    void CancelReward() {
        tryingToWatchVideo = false;
    }

    void FailVideoReward() {
        tryingToWatchVideo = false;
    }


}
