/*
 * Drives the Home scene's menus against the simulated engine. The constructor opens Home, runs one
 * second of frames and keeps its HomeManager. Each test then calls menu methods and advances time
 * with Engine.Run. It checks panel alpha and flags, UI text, the Globals arrays, the console log
 * and the save file. Car index 1 is the second car, one NextCar from the start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class HomeTests : World
{
    readonly HomeManager hm;

    public HomeTests()
    {
        Open("Home");
        Engine.Run(1);
        hm = Find<HomeManager>();
    }

    /// <summary>
    /// Reads the car's own activeSelf, not activeInHierarchy, so it reflects only what the showroom
    /// set on that child.
    /// </summary>
    bool Shown(string car) { return hm.CarSelectionGo.transform.FindChild(car).gameObject.activeSelf; }

    [Fact]
    public void PanelsSwitchWithBannersAndOrbitCamera()
    {
        hm.GoToGarage();
        // Running 1.2 s of frames lets each switch settle, so the asserts read final alpha values.
        Engine.Run(1.2f);
        Assert.Contains("Show Smart Banner", log.ToString());
        Assert.True(Find<SmoothOrbitCam>().EnableOrbiting);
        Assert.Equal(0, Panel("HomePanel").alpha);
        Assert.True(Panel("GaragePanel").alpha == 1 && Panel("GaragePanel").interactable);

        hm.GoToLevelSelection();
        Engine.Run(1.2f);
        Assert.False(Find<SmoothOrbitCam>().EnableOrbiting);
        Assert.Equal(1, Panel("LevelsPanel").alpha);
        Assert.Contains("placed at 170,235", log.ToString());

        hm.BackToGarage();
        Engine.Run(1.2f);
        hm.GoToHome();
        hm.ShowGifts();
        Engine.Run(1.2f);
        Assert.True(Panel("HomePanel").alpha == 1 && Panel("GiftsPanel").alpha == 1 && Panel("GaragePanel").alpha == 0);
        hm.HideGifts();
        // Interactable turns off at once, while the alpha needs the next second of frames to reach
        // 0.
        Assert.False(Panel("GiftsPanel").interactable);
        Engine.Run(1);
        Assert.Equal(0, Panel("GiftsPanel").alpha);
    }

    [Fact]
    public void ShowroomWrapsShowsLockInfoAndIgnoresPressesWhileMoving()
    {
        // Both presses come before any frame runs, so the second one lands while the showroom is
        // moving and is ignored. One step back from Car_1 wraps to Car_3, and
        // GarageAudioSources[1] plays only once.
        hm.PrevCar();
        hm.PrevCar();
        Engine.Run(1.2f);
        Assert.True(Shown("Car_3") && !Shown("Car_1") && !Shown("Car_2"));
        Assert.Equal("50 000", TextOf("CarPriceTxt").Trim());
        Assert.Equal("5", TextOf("NbVideoTxt"));
        Assert.True(hm.GarageBuyCarBt.activeSelf && hm.GarageWatchVideoBt.activeSelf && !hm.GaragePlayBt.activeSelf);
        Assert.Equal(1, hm.GarageAudioSources[1].playCount);

        hm.NextCar();
        Engine.Run(1.2f);
        Assert.True(Shown("Car_1") && hm.GaragePlayBt.activeSelf && !hm.GarageBuyCarBt.activeSelf);
    }

    [Fact]
    public void BuyingTakesTheFullPriceOrNothing()
    {
        hm.NextCar();
        Engine.Run(1.2f);
        // The second car costs 25 000. 24 999 is one short and changes nothing, while 30 000
        // leaves 5 000, which is then shown and saved.
        Globals.PlayerCash = 24999;
        hm.BuyCar();
        Assert.False(Globals.UnlockedCar[1]);
        Assert.Equal(24999, Globals.PlayerCash);

        Globals.PlayerCash = 30000;
        hm.BuyCar();
        Engine.Run(1);
        Assert.True(Globals.UnlockedCar[1]);
        Assert.Equal("5 000", TextOf("HomeCashTxt").Trim());
        Assert.Contains("\"PlayerCash\": 5000", SaveFile);
        Assert.True(hm.GaragePlayBt.activeSelf);
    }

    [Fact]
    public void OnlyFinishedVideosCountTowardTheCar()
    {
        hm.NextCar();
        Engine.Run(1.2f);
        // Skipped and Failed keep the count at 3, and each Finished takes one off, so three of
        // them reach 0 and unlock the car.
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed, ShowResult.Finished, ShowResult.Finished, ShowResult.Finished })
        {
            Advertisement.nextResult = result;
            hm.ShowUnityRewardedAd();
            Engine.Run(1.5f);
            if (result != ShowResult.Finished) Assert.Equal(3, Globals.VideoToWatchToUnlockCar[1]);
        }
        Assert.Equal(0, Globals.VideoToWatchToUnlockCar[1]);
        Assert.True(Globals.UnlockedCar[1]);
        Assert.Equal("0", TextOf("NbVideoTxt"));
        // Carriage returns are stripped so the indented JSON array matches whichever line ending
        // the save uses.
        Assert.Contains("\"VideoToWatchToUnlockCar\": [\n    0,\n    0,", SaveFile.Replace("\r", ""));
    }

    [Fact]
    public void OpenLevelStartsTheGameLockedLevelShowsAchievements()
    {
        // Level 2 starts closed: the call opens the achievements panel and leaves the selection at
        // level 1.
        hm.CheckLevelUnlocked(2);
        Assert.Equal(1, Panel("AchievmentsPanel").alpha);
        Assert.Equal(1, Globals.SelectedLevel);

        // Setting the level's stars to 0 lets the next call open it. After 1.4 s the loading panel
        // is up, and 0.2 s later the Rumble scene is active.
        Globals.LevelStars[2] = 0;
        hm.NextCar();
        Engine.Run(1.2f);
        hm.CheckLevelUnlocked(2);
        Assert.Equal(2, Globals.SelectedLevel);
        Assert.Equal(1, Globals.SelectedCar);
        Engine.Run(1.4f);
        Assert.Equal(1, Panel("LoadingPanel").alpha);
        Engine.Run(0.2f);
        Assert.Equal("Rumble", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GiftOpensItsPageIsSavedAndStaysStruck()
    {
        GiftPanelRefresher gifts = Find<GiftPanelRefresher>();
        Assert.False(gifts.Strikes[1].gameObject.activeSelf);
        gifts.FacebookGift();
        Assert.Contains("OpenURL https://www.facebook.com/examplestudio/", log.ToString());
        Engine.Run(1.1f);
        Assert.True(gifts.Strikes[1].gameObject.activeSelf);
        Assert.False(gifts.Strikes[0].gameObject.activeSelf);

        // The gift stays struck after a full engine reset and a fresh start from Intro, so its
        // state outlives the session.
        Engine.Reset();
        Open("Intro");
        Engine.Run(4);
        gifts = Find<GiftPanelRefresher>();
        Assert.Equal(new[] { false, true, false, false }, gifts.Strikes.Select(s => s.gameObject.activeSelf));
    }

    [Fact]
    public void BasketGoalsAreSavedAndAchievementTextTypesGrowsAndClears()
    {
        AchievmentsManager am = AchievmentsManager.Instance;
        Assert.Equal("0", am.basketTxt.text);
        am.IncreaseBasketBallGoal();
        am.IncreaseBasketBallGoal();
        Assert.Equal("2", am.basketTxt.text);
        Assert.Contains("\"BasketBallGoal\": 2", SaveFile);

        // By 0.3 s the text is fully typed, at 1.0 s it has grown to scale 1.5, and by 2.5 s it is
        // cleared and back at scale 1.
        am.AnimateAchievmentTxt("Loop!", true);
        Assert.Equal(1, am.AchievmentAS.playCount);
        Engine.Run(0.3f);
        Assert.Equal("Loop!", am.achievmentText.text);
        Engine.Run(0.7f);
        Assert.Equal(1.5f, am.achievmentText.transform.localScale.x);
        Engine.Run(1.5f);
        Assert.Equal("", am.achievmentText.text);
        Assert.Equal(1f, am.achievmentText.transform.localScale.x);

        am.ShowAchievements();
        Assert.Equal(1, Panel("AchievmentsPanel").alpha);
        am.HideAchievments();
        Assert.Equal(0, Panel("AchievmentsPanel").alpha);
        am.ShowInstructionText("Jump!");
        Assert.Equal("Jump!", am.instructionText.text);
    }

    [Fact]
    public void AdsSingletonComesFromItsPrefabLivesAcrossLoadsAndOpensLinks()
    {
        AdsSingleton ads = AdsSingleton.Instance;
        // The first Instance access builds the object from its prefab, hence the Clone name.
        // Loading Home keeps that same object, and the log shows one destroyed line.
        Assert.Equal("AdsSingleton(Clone)", ads.name);
        Engine.LoadScene("Home");
        Engine.Frame();
        Assert.True(ads == AdsSingleton.Instance);
        Assert.Equal(1, log.ToString().Split('\n').Count(l => l.EndsWith(" destroyed")));

        ads.ShowInterScrenBanner();
        ads.ShowInterScrenBanner();
        Engine.Frame();
        Assert.Equal(2, log.ToString().Split('\n').Count(l => l.EndsWith(" destroyed")));
        ads.ShowAd();
        Assert.Contains("Unity Ads video", log.ToString());
        ads.MoreGame();
        ads.RateGame();
        ads.GoToTwitter();
        ads.GoToGplus();
        ads.GoToYoutube();
        ads.GoToStoreFromWeb();
        // One OpenURL line is logged for each of the six link methods.
        Assert.Equal(6, log.ToString().Split('\n').Count(l => l.StartsWith("OpenURL ")));
        Assert.Contains("OpenURL market://details?id=com.examplestudio.stunt", log.ToString());
    }
}
