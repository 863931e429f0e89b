/*
 * Drives the home menu and garage: it shows one car at a time from a carousel, lets the player
 * unlock cars with cash or rewarded videos, and starts a level. Start reads the saved car choice
 * and gathers the carousel's child cars, after which PrevCar and NextCar lift the carousel, swap
 * the active car and hand off to RefreshCarOnFocus, which lowers it and restores the buttons. The
 * changingCar and tryingToWatchVideo flags block repeated input while tweens or ads are running.
 * Unlocks and purchases write into GlobalsSingleton and call SaveProgress before refreshing the
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;




using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using DG.Tweening;
using DG.Tweening.Plugins.Options;


public class HomeManager : MonoBehaviour {
	public CanvasGroup HomeCg;
	public CanvasGroup GarageCg;
	public CanvasGroup LevelsCg;
    public CanvasGroup GiftsCg;
    public CanvasGroup LoadingCg;

	public GameObject GaragePlayBt;
	public GameObject GarageWatchVideoBt;
	public GameObject GarageBuyCarBt;
	public Text GarageCarPriceTxt;
	public Text GarageNbVideoTxt;

	/// <summary>
	/// Indexed directly from 0 to 4 throughout, so the list needs at least five entries.
	/// </summary>
	public List < AudioSource> GarageAudioSources=new List < AudioSource>();

	public GameObject CarSelectionGo;
    public float InitialCarRotationY = -145;
	/// <summary>
	/// One entry per child of CarSelectionGo, in child order; the index of a car here is the index
	/// used in the UnlockedCar, CarPrices and VideoToWatchToUnlockCar arrays.
	/// </summary>
	List < GameObject> carsGo = new List< GameObject>();

	int lastCarOnFocus;
    int carOnFocus;
    /// <summary>
    /// True from the start of a car switch until RefreshCarOnFocus's drop tween completes; PrevCar
    /// and NextCar ignore input while it is set.
    /// </summary>
    bool changingCar;




    List<Text> PlayerCashTxts = new List<Text>();


    public CanvasGroup AchievmentsPanelCg;




    public SmoothOrbitCam smoothOrbitCam;

    bool tryingToWatchVideo;
    /// <summary>
    /// Captured when a rewarded ad starts, so the reward goes to the car focused at that moment
    /// even if focus changes during the ad.
    /// </summary>
    int currentCarToUnlock;



    // Use this for initialization
    void Start () {

        GlobalsSingleton.Instance.FadeMusic(1f, 2f);



        // Ads must be initialised before the banner load and before ShowUnityRewardedAd asks
        // whether a rewarded video is ready.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);
        AdsSingleton.Instance.LoadSmartBanner();

        FindPlayerCashTexts();
        RefreshPlayerCashTxts();

        carOnFocus = GlobalsSingleton.Instance.SelectedCar;
        // Starting equal to carOnFocus keeps RefreshCarOnFocus from playing the switch sound on
        // the first display.
        lastCarOnFocus = carOnFocus;
        DisableGarageButtons();
        // FindSelectableCars must run before RefreshCarOnFocus, which indexes carsGo; it also
        // deactivates every car so only the focused one is shown.
        FindSelectableCars();
        RefreshCarOnFocus();
	}



    void FindPlayerCashTexts() {
        // Collects every Text tagged PlayerCashUI in the scene, so any number of cash labels stay
        // in sync through RefreshPlayerCashTxts.
        GameObject[] txts = GameObject.FindGameObjectsWithTag("PlayerCashUI");
        PlayerCashTxts.Clear();
        if (txts != null) {
            for (int i = 0; i < txts.Length; i++) {
                PlayerCashTxts.Add(txts[i].GetComponent<Text>());

            }
        }

    }

    public void RefreshPlayerCashTxts() {
        for (int i = 0; i < PlayerCashTxts.Count; i++) {
            // The custom format uses digit placeholders separated by literal spaces, grouping
            // digits in threes.
            PlayerCashTxts[i].text = GlobalsSingleton.Instance.PlayerCash.ToString("# ### ### ### ###");
        }

    }

    void FindSelectableCars() {
        for (int i = 0; i < CarSelectionGo.transform.childCount; i++) {
            carsGo.Add(CarSelectionGo.transform.GetChild(i).gameObject);
            carsGo[i].SetActive(false);
        }
    }

    /// <summary>
    /// Second half of a car switch: resets the carousel rotation, shows the focused car, fills the
    /// price and video count only for a locked car, then drops the carousel to Y 0 and, once it
    /// lands, shows the right buttons and clears changingCar.
    /// </summary>
    void RefreshCarOnFocus() {
        CarSelectionGo.transform.DORotate(new Vector3(0, InitialCarRotationY,0), 0.1f);
        carsGo[carOnFocus].SetActive(true);
        if (!GlobalsSingleton.Instance.UnlockedCar[carOnFocus]) {
            Debug.Log("car locked");
            GarageCarPriceTxt.text = GlobalsSingleton.Instance.CarPrices[carOnFocus].ToString("# ### ### ### ###");
            GarageNbVideoTxt.text = GlobalsSingleton.Instance.VideoToWatchToUnlockCar[carOnFocus].ToString();

            
        }
        else {
            Debug.Log("car unlocked");
        }

        if (lastCarOnFocus != carOnFocus) {
            // Plays only when focus moved, so refreshes after a purchase or a video reward on the
            // same car stay silent.
            GarageAudioSources[1].Play();
            
        }


        CarSelectionGo.transform.DOMoveY(0,0.5f).OnComplete(()=> {
            RefreshGarageButtons();
            changingCar = false;
            lastCarOnFocus = carOnFocus;
        });
    }





    /// <summary>
    /// An unlocked car gets only the Play button; a locked car gets the video and buy buttons.
    /// </summary>
    void RefreshGarageButtons() {
        GaragePlayBt.SetActive(GlobalsSingleton.Instance.UnlockedCar[carOnFocus]);
        GarageWatchVideoBt.SetActive(!GlobalsSingleton.Instance.UnlockedCar[carOnFocus]);
        GarageBuyCarBt.SetActive(!GlobalsSingleton.Instance.UnlockedCar[carOnFocus]);

    }

    void DisableGarageButtons() {
        GaragePlayBt.SetActive(false);
        GarageWatchVideoBt.SetActive(false);
        GarageBuyCarBt.SetActive(false);

    }

    public void PrevCar() {
        if (changingCar)
            return;
        changingCar = true;
        DisableGarageButtons();
        GarageAudioSources[0].Play();
        // Raises the carousel to Y 50 over 0.5 s and swaps cars only once it is out of view; with
        // 5 cars, stepping back from index 0 wraps to 4.
        CarSelectionGo.transform.DOMoveY(50,0.5f).OnComplete(()=> {
            carsGo[carOnFocus].SetActive(false);
            if(carOnFocus==0) {
                carOnFocus=carsGo.Count-1;
            }
            else {
                carOnFocus-=1;
            }
            RefreshCarOnFocus();
        });
    }

    public void NextCar() {
        if (changingCar)
            return;
        changingCar = true;
        DisableGarageButtons();

        GarageAudioSources[0].Play();
        // Same lift-and-swap as PrevCar; with 5 cars, stepping forward from index 4 wraps to 0.
        CarSelectionGo.transform.DOMoveY(50, 0.5f).OnComplete(() => {
            carsGo[carOnFocus].SetActive(false);
            if (carOnFocus == carsGo.Count-1) {
                carOnFocus = 0;
            }
            else {
                carOnFocus += 1;
            }
            RefreshCarOnFocus();
        });
    }

    public void GoToGarage() {
        AdsSingleton.Instance.ShowSmartBanner();
        smoothOrbitCam.EnableOrbiting = true;
        Tools3WG.HideThenShow(HomeCg,GarageCg);
    }

    public void GoToHome() {
        smoothOrbitCam.EnableOrbiting = false;
        Tools3WG.HideThenShow(GarageCg,HomeCg);
    }




    public void GoToGame(int levelId) {
        GarageAudioSources[4].Play();
        GlobalsSingleton.Instance.SelectedLevel = levelId;
        // Stores the chosen level and car in GlobalsSingleton so the game scene can read them
        // after the scene change.
        GlobalsSingleton.Instance.SelectedCar = carOnFocus;
        Tools3WG.ShowMeThatFuckingCanvas(LoadingCg, true, 0.25f, 0.5f);
        // Invoked by name after 1.5 s so the loading canvas can fade in first; renaming LoadGame
        // breaks this call.
        Invoke("LoadGame",1.5f);

        
    }

    void LoadGame() {
        SceneManager.LoadScene("Rumble");
    }



    public void GoToLevelSelection() {
        AdsSingleton.Instance.ShowInterScrenBanner();
        smoothOrbitCam.EnableOrbiting = false;
        Tools3WG.HideThenShow(GarageCg,LevelsCg);
    }

    public void BackToGarage() {
        smoothOrbitCam.EnableOrbiting = true;
        Tools3WG.HideThenShow(LevelsCg,GarageCg);
    }

    public void ShowGifts() {
        Tools3WG.ShowMeThatFuckingCanvas(GiftsCg, true, 0.25f, 0.5f);
    }

    public void HideGifts() {
        Tools3WG.HideMeThatFuckingCanvas(GiftsCg, true, 0.25f, 0.5f);
    }


    public void ShowUnityRewardedAd() {
        if (tryingToWatchVideo)
            return;
        tryingToWatchVideo = true;
        GarageAudioSources[4].Play();
        currentCarToUnlock = carOnFocus;
        // If no video is ready, the flag is cleared so the button can be pressed again.
        if (Advertisement.IsReady("rewardedVideo")) {
            var options = new ShowOptions {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo", options);
        } else {
            tryingToWatchVideo = false;
        }
    }


    void HandleShowResult(ShowResult result) {
        // Only a finished video gives a reward; skipped and failed results just clear the pending
        // flag.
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

    /// <summary>
    /// Takes one video off the selected car's count and animates the label. When the animation
    /// completes, the car unlocks once the count reaches 0 or below, e.g. 2 becomes 1 with no
    /// unlock, then 1 becomes 0 and unlocks. Progress is saved and the view refreshed before
    /// another video is allowed.
    /// </summary>
    void VideoReward() {
        GlobalsSingleton.Instance.VideoToWatchToUnlockCar[currentCarToUnlock]--;
        GarageAudioSources[3].Play();

        GarageNbVideoTxt.DOText(GlobalsSingleton.Instance.VideoToWatchToUnlockCar[currentCarToUnlock].ToString(), 0.75f, true, ScrambleMode.None, null).OnComplete(()=> {
            if (GlobalsSingleton.Instance.VideoToWatchToUnlockCar[currentCarToUnlock] <= 0) {
                GlobalsSingleton.Instance.UnlockedCar[currentCarToUnlock] = true;
                GarageAudioSources[2].Play();
            }
            GlobalsSingleton.Instance.SaveProgress();
            RefreshCarOnFocus();
            tryingToWatchVideo = false;
        }); 

    }

    void CancelReward() {
        tryingToWatchVideo = false;
    }

    void FailVideoReward() {
        tryingToWatchVideo = false;
    }




    /// <summary>
    /// Buys only when the price is at most the cash, e.g. 5000 cash and a price of 3000 leaves
    /// 2000. Progress is saved before the view and cash labels are refreshed.
    /// </summary>
    public void BuyCar() {
        if (GlobalsSingleton.Instance.CarPrices[carOnFocus] <= GlobalsSingleton.Instance.PlayerCash) {
            changingCar = true;
            GlobalsSingleton.Instance.PlayerCash -= GlobalsSingleton.Instance.CarPrices[carOnFocus];
            GlobalsSingleton.Instance.UnlockedCar[carOnFocus] = true;
            GarageAudioSources[2].Play();
            GlobalsSingleton.Instance.SaveProgress();
            RefreshCarOnFocus();
            RefreshPlayerCashTxts();
            changingCar = false;
        }
    }



    public void CheckLevelUnlocked(int levelId) {
        // A star value of 0 or more counts as playable; a negative value opens the achievements
        // panel instead.
        if (GlobalsSingleton.Instance.LevelStars[levelId] >= 0) {
            GoToGame(levelId);
        }
        else {
            ShowAchievmentsPanel(levelId);
        }
    }

    public void ShowAchievmentsPanel(int levelId) {
        // Stored as levelId minus one, e.g. level 3 stores 2, and set before AchievmentsManager
        // refreshes its texts.
        GlobalsSingleton.Instance.SelectedLevel = levelId-1;
        AchievmentsManager.Instance.RefreshTxts();
        Tools3WG.ShowMeThatFuckingCanvas(AchievmentsPanelCg, false, 0.25f, 0.5f);
    }

}
