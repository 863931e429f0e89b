/*
 * Drives the Level scene's LevelManager and checks car spawning, the ad countdown, air-time and
 * trick scoring, banking of the score, the end screen, respawning and scene changes. Each test
 * calls Start first: it sets the launch count, opens Level, keeps the manager and the first object
 * tagged Player, and runs 2.5 so the loading fade is under way. Place moves and rotates that car
 * and runs 0.1 so that the scripts see the new pose. Scores are read from lm.TotalScore, and cash
 * from Globals and the save file.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : World
{
    LevelManager lm;
    GameObject car;

    /// <summary>
    /// The launch count must be set before Open, because the expected AdTimer depends on it (177
    /// for 0 and 118 for 1).
    /// </summary>
    void Start(int launches = 0)
    {
        Globals.NbGameLaunched = launches;
        Open("Level");
        lm = Find<LevelManager>();
        car = GameObject.FindGameObjectsWithTag("Player")[0];
        Engine.Run(2.5f);
    }

    /// <summary>
    /// Roll goes into Euler z and turn into Euler y. A y of 10 counts as airborne, and 0.5 is the
    /// landed height that the respawn tests also expect.
    /// </summary>
    void Place(float y, float z, float roll = 0, float turn = 0)
    {
        car.transform.position = new Vector3(0, y, z);
        car.transform.eulerAngles = new Vector3(0, turn, roll);
        Engine.Run(0.1f);
    }

    [Fact]
    public void StartSpawnsTheSelectedCarAndHandsItToCameraAndAI()
    {
        Application.platform = RuntimePlatform.Android;
        Globals.SelectedCar = 2;
        Start();
        Assert.Equal(RCC_Settings.ControllerType.Mobile, RCC_Settings.Instance.controllerType);
        Assert.Equal("Car_3_Jointed(Clone)", car.name);
        Assert.Contains(car.transform.position.z, new[] { 0f, 200f });
        Assert.True(Find<RCC_Camera>().playerCar == car);
        Assert.True(Find<RCC_AICarController>().target == car.transform);
        Assert.Equal("1000", lm.PlayerCashTxt.text);
        Engine.Run(0.5f);
        Assert.Equal(0, lm.LoadingPanelCg.alpha);
        // After 2.5 + 0.5 of run time, 177 matches a countdown from 180 when NbGameLaunched is 0.
        // The next test expects 120 after a first launch.
        Assert.Equal(177, lm.AdTimer);
    }

    [Fact]
    public void AdTimerIs120AfterTheFirstLaunchAndStartsAgainAfterTheInterstitial()
    {
        Start(1);
        Assert.Equal(118, lm.AdTimer);
        // 118.1 takes the 118 left past zero, so the interstitial is shown and the timer starts
        // again from 120.
        Engine.Run(118.1f);
        Assert.Contains("Interstitial shown", log.ToString());
        Assert.Equal(120, lm.AdTimer);
    }

    [Fact]
    public void LandingAfterAirTimeScoresCeilOfAirTimePlusJumpDistance()
    {
        Start();
        Place(10, 0);
        Engine.Run(0.5f);
        // The car moves from z 0 to z 40 while in the air, so the jump distance expected on
        // landing is 40 m.
        Place(10, 40);
        Engine.Run(0.9f);
        Assert.Equal(1, GameObject.Find("AirTimeTxt").GetComponent<CanvasGroup>().alpha);
        Assert.Contains("Jump distance \n40 m", TextOf("AirTimeTxt"));
        float air = car.GetComponent<Player_AirTime>().airtime;
        Place(0.5f, 40);
        Engine.Run(1);
        // The landing score is Mathf.Ceil of the air time plus the jump distance. For example, an
        // air time of 1.4 with 40 m gives 2 + 40 = 42.
        Assert.Equal(Mathf.Ceil(air) + 40, lm.TotalScore);
        Assert.Equal(0, GameObject.Find("AirTimeTxt").GetComponent<CanvasGroup>().alpha);

        GameObject ground = GameObject.Find("Ground");
        Place(10, 40);
        Engine.Run(0.5f);
        Engine.BeginContact(car, ground, false);
        Engine.Run(0.5f);
        // The half-second hop touches the ground after 0.5 and adds nothing, so the total from the
        // first jump is unchanged.
        Assert.Equal(Mathf.Ceil(air) + 40, lm.TotalScore);
        Engine.EndContact(car, ground);
        Place(10, 40);
        Engine.Run(1.5f);
        float air2 = car.GetComponent<Player_AirTime>().airtime;
        Engine.BeginContact(car, ground, false);
        Engine.Run(1);
        // This hop lasts 1.5 with no change in z, so it adds only Ceil(air2) and no distance.
        Assert.Equal(Mathf.Ceil(air) + 40 + Mathf.Ceil(air2), lm.TotalScore);
    }

    [Fact]
    public void BarrelRollAndFullTurnInTheAirEachAdd500()
    {
        Start();
        Place(10, 0);
        // Roll steps of 90, 190, 280 and back to 10 make one full turn about z, worth 500.
        foreach (float roll in new[] { 90f, 190f, 280f, 10f }) Place(10, 0, roll);
        Assert.Equal(500, lm.TotalScore);
        Place(0.5f, 0);
        Place(10, 0);
        foreach (float turn in new[] { 90f, 170f, 270f, 10f }) Place(10, 0, 0, turn);
        Assert.Equal(1000, lm.TotalScore);
        Place(0.5f, 0);
        Place(10, 0);
        // The roll goes to 190 and back to 90 without completing a turn, so no bonus is added.
        foreach (float roll in new[] { 90f, 190f, 90f }) Place(10, 0, roll);
        Assert.Equal(1000, lm.TotalScore);
    }

    [Fact]
    public void SaveCashBanksTheScoreOnlyWhenThereIsOne()
    {
        Start();
        lm.SaveCash();
        Assert.Equal(0, lm.CashAS.playCount);
        lm.AddScore(250.7f);
        lm.SaveCash();
        Assert.Equal(0, lm.TotalScore);
        // Cash 1000 plus the 250.7 score gives 1250, so the fraction is dropped before banking,
        // and TotalScore is set back to 0.
        Assert.Equal(1250, Globals.PlayerCash);
        Assert.Contains("\"PlayerCash\": 1250", SaveFile);
        Engine.Run(1.1f);
        Assert.Equal("0", lm.TotalScoreTxt.text);
        Assert.True(lm.PlayerCashTxt.text == "1250" && lm.PlayerCashEndTxt.text == "1250");
    }

    [Fact]
    public void GameOverShowsTheEndOnceAndAFinishedVideoBanksTheScore()
    {
        Advertisement.Initialize("game", true);
        Start();
        lm.AddScore(300);
        lm.GameOver();
        // A second GameOver call must not repeat the end sequence, as the single Whoosh play
        // shows.
        lm.GameOver();
        Engine.Run(3.5f);
        Assert.Equal("YOU HAVE 300", lm.ScoreLeftToSaveTxt.text);
        Assert.Equal(1, lm.WhooshAS.playCount);
        Assert.True(lm.EndCgDelayed.TrueForAll(cg => cg.alpha == 1));

        Advertisement.nextResult = ShowResult.Skipped;
        lm.ShowUnityRewardedAd();
        // A skipped rewarded video banks nothing. A finished one adds the 300 score to the 1000
        // cash.
        Assert.Equal(1000, Globals.PlayerCash);
        Advertisement.nextResult = ShowResult.Finished;
        lm.ShowUnityRewardedAd();
        Assert.Equal(1300, Globals.PlayerCash);
        Engine.Run(1.1f);
        Assert.Equal("1300", lm.PlayerCashEndTxt.text);
    }

    [Fact]
    public void RespawnKeyMAndMenuButtons()
    {
        Start();
        foreach (float z in new[] { 0f, 200f, 0f })
        {
            Engine.PressKey(KeyCode.M);
            Engine.Frame();
            // Each M press moves the car to the next respawn point, alternating z 0 and 200 at
            // height 0.5.
            Assert.Equal(new Vector3(0, 0.5f, z), car.transform.position);
        }
        // Three M presses give 30000, which is 10000 per press.
        Assert.Equal(30000, lm.TotalScore);

        lm.Respawn();
        lm.Respawn();
        // The second back-to-back Respawn leaves the car at 2.5. After 2.1 of run time another
        // call places it at 4.5.
        Assert.Equal(2.5f, car.transform.position.y);
        Engine.Run(2.1f);
        lm.Respawn();
        Assert.Equal(4.5f, car.transform.position.y);

        lm.RateGame();
        Assert.Contains("OpenURL market://", log.ToString());
        lm.RestartGame();
        Engine.Frame();
        Assert.Equal(0, Find<LevelManager>().TotalScore);
        Find<LevelManager>().GoHome();
        Engine.Frame();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CarScriptsTuneLogResetTheAICarAndReloadOnR()
    {
        Start();
        RCC_CarControllerV3 controller = car.GetComponent<RCC_CarControllerV3>();
        Assert.Equal(4500, controller.engineTorque);
        Assert.Equal(240, controller.maxspeed);

        GameObject ai = GameObject.Find("AICar");
        ai.transform.position = new Vector3(3, -20, 7);
        ai.GetComponent<Rigidbody>().velocity = new Vector3(0, -30, 0);
        Engine.BeginContact(ai, GameObject.Find("Floor"), true);
        Engine.BeginContact(car, GameObject.Find("Floor"), true);
        // The AI car that reaches Floor is reset to (10, 0.5, 20) with zero velocity. For the
        // player car the test only checks the logged trigger.
        Assert.Equal(new Vector3(10, 0.5f, 20), ai.transform.position);
        Assert.Equal(Vector3.zero, ai.GetComponent<Rigidbody>().velocity);
        Assert.Contains("OnTriggerEnter Floor", log.ToString());

        lm.AddScore(5);
        Engine.PressKey(KeyCode.R);
        Engine.Frame();
        // The reload takes effect one frame later: the manager still exists after the first frame
        // and is destroyed after the second.
        Assert.True(lm);
        Engine.Frame();
        Assert.False(lm);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }
}
