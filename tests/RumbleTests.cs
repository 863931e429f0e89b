/*
 * Tests RumbleOverdriveManager and the paraglider in the Rumble scene: entering ParaZone hands
 * control to the stick, opening the glider, steering, landing on the pad and ending on the floor.
 * Start sets the level, opens Rumble, keeps the manager, the player car and its child Parachutte,
 * and runs one frame. The helpers fire the zone trigger, click the screen point of the glider
 * button, and reach the glider model as the second child of the Parachutte transform. State is
 * read from canvas alphas, the time scale, gravity, and Globals and the save file.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using Xunit;

public class RumbleTests : World
{
    RumbleOverdriveManager rm;
    GameObject car;
    Parachutte para;

    void Start(int level = 0)
    {
        Globals.SelectedLevel = level;
        Open("Rumble");
        rm = Find<RumbleOverdriveManager>();
        car = GameObject.FindGameObjectsWithTag("Player")[0];
        para = car.GetComponentInChildren<Parachutte>();
        Engine.Frame();
    }

    /// <summary>
    /// This reports the car entering the ParaZone trigger, which makes opening the glider possible.
    /// </summary>
    void EnterZone() { Engine.BeginContact(car, GameObject.Find("ParaZone"), true); }
    /// <summary>
    /// The open button is clicked through its screen position so that it goes through the UI input
    /// path.
    /// </summary>
    void PressOpenParaglider() { Engine.Click(1180, 120); }
    /// <summary>
    /// The glider's localScale shows whether it is open (one) or closed (zero).
    /// </summary>
    Transform Glider { get { return para.transform.GetChild(1); } }

    [Fact]
    public void StartSpawnsTheCarForTheFollowCameraAndReadiesZoneAndPad()
    {
        Globals.SelectedCar = 1;
        Start(1);
        Assert.True(!rm.Levels[0].activeSelf && rm.Levels[1].activeSelf && !rm.Levels[2].activeSelf);
        Assert.Equal("ParaCar2(Clone)", car.name);
        Assert.Equal(new Vector3(0, 201.5f, 0), car.transform.position);
        // The follow camera tracks the car's CamTarget child, not the car root.
        Assert.True(Find<SmoothFollow>().target == car.transform.FindChild("CamTarget"));
        Assert.True(Find<ParachutteTrigger>()._para == para);
        Assert.True(Find<LandingPad>()._rm == rm);
        Assert.Equal(0, rm.Stick.alpha);
    }

    [Fact]
    public void ZoneHandsControlsToTheStickBlinksAndRunsTheFirstLevelTutorial()
    {
        Start();
        EnterZone();
        // In the zone the car controls fade out and the stick fades in at once.
        Assert.True(rm.CarControll.alpha == 0 && rm.Stick.alpha == 1 && para.CanOpenPara);
        Engine.Run(0.6f);
        // On the first level the tutorial slows time to half speed and shows its button.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(rm.TutorialParaBt.gameObject.activeSelf);
        // The green channel below 1 shows that the glider button has begun to blink.
        Assert.True(Find<ParachutteTrigger>().ParaBt.color.g < 1);

        PressOpenParaglider();
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.False(rm.TutorialParaBt.gameObject.activeSelf);
        Engine.Run(1.1f);
        // The stick hint appears about a second after the glider opens and is gone three seconds
        // later.
        Assert.True(rm.UseStickBt.gameObject.activeSelf);
        Engine.Run(3);
        Assert.False(rm.UseStickBt.gameObject.activeSelf);

        Find<ParachutteTrigger>().KillBlink();
        Color stopped = Find<ParachutteTrigger>().ParaBt.color;
        Engine.Run(0.5f);
        // After KillBlink the colour stays fixed across further run time.
        Assert.Equal(stopped.g, Find<ParachutteTrigger>().ParaBt.color.g);
    }

    [Fact]
    public void TutorialRunsOnlyOnTheFirstLevel()
    {
        Start(1);
        EnterZone();
        Engine.Run(1);
        Assert.Equal(1, Time.timeScale);
        Assert.False(rm.TutorialParaBt.gameObject.activeSelf);
    }

    [Fact]
    public void GliderOpensSteersAndCloses()
    {
        Start(1);
        PressOpenParaglider();
        // A press before entering the zone does not open the glider.
        Assert.False(para.ParaOpened);
        EnterZone();
        Engine.PressKey(KeyCode.A);
        Engine.Run(2);
        Assert.True(para.ParaOpened);
        Assert.False(car.GetComponent<RCC_CarControllerV3>().canControl);
        // An open glider lowers gravity to -6 and takes control away from the car.
        Assert.Equal(-6, Physics.gravity.y);
        Assert.Equal(Vector3.one, Glider.localScale);
        Assert.Equal(0.65f, para.GetComponent<AudioSource>().volume);
        Assert.True(Find<SmoothFollow>().height == 4 && Find<SmoothFollow>().distance == 10);
        Rigidbody rb = car.GetComponent<Rigidbody>();
        rb.velocity = Vector3.zero;
        car.transform.position = new Vector3(300, 150, 800);
        Engine.Frame();
        Assert.True(rb.velocity.x == 0 && rb.velocity.z == 0);
        // From rest, one 0.02 physics step gives a vertical speed of ParaStrength * 0.02 / mass
        // and leaves no horizontal speed.
        Assert.Equal(para.ParaStrength * 0.02f / rb.mass, rb.velocity.y, 6);

        Engine.SetAxis("Horizontal", 1);
        Engine.SetAxis("Vertical", 1);
        Engine.Run(1);
        Vector3 angles = car.transform.localEulerAngles;
        // Full axes tilt the car to a roll of 330, which is -30, and a pitch of 15, and also turn
        // it about y.
        Assert.Equal(330, angles.z, 0);
        Assert.Equal(15, angles.x, 0);
        Assert.NotEqual(0, angles.y);

        PressOpenParaglider();
        Engine.Run(1);
        Assert.False(para.ParaOpened);
        Assert.True(car.GetComponent<RCC_CarControllerV3>().canControl);
        // Closing the glider sets gravity to -12, hands control back and sets the camera distance
        // to 6.
        Assert.Equal(-12, Physics.gravity.y);
        Assert.Equal(Vector3.zero, Glider.localScale);
        Assert.Equal(6, Find<SmoothFollow>().distance);
    }

    [Fact]
    public void LandingWaitsForTheCarToSlowThenScoresAndOpensTheNextLevel()
    {
        Start();
        EnterZone();
        PressOpenParaglider();
        Engine.Run(1);
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        car.transform.position = new Vector3(0, 0, 312.2f);
        Engine.BeginContact(car, GameObject.Find("LandingPad"), true);
        Assert.True(rm.Landed && !para.ParaOpened && !car.GetComponent<RCC_CarControllerV3>().canControl);
        Engine.Run(2);
        // The score panel stays hidden while the car is still moving at 20.
        Assert.Equal(0, Find<LandingPad>().ScorePanel.alpha);

        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
        Engine.Run(2.1f);
        // After the speed drops to 5, the score is shown, the next level is selected and the next
        // level's entry is saved as 0.
        Assert.Equal(1, Find<LandingPad>().ScorePanel.alpha);
        Assert.Equal("4720", TextOf("ScoreTxt"));
        Assert.Equal(1, Globals.SelectedLevel);
        Assert.Contains("\"SelectedLevel\": 1", SaveFile);
        Assert.Contains("\"LevelStars\": [\n    0,\n    0,\n    -1", SaveFile.Replace("\r", ""));
        Engine.Run(3);
        Assert.Equal(1, Find<LandingPad>().ContinuePanel.alpha);

        Globals.LevelStars[2] = 3;
        Start(1);
        car.transform.position = new Vector3(0, 0, 500);
        Engine.BeginContact(car, GameObject.Find("LandingPad"), true);
        Engine.Run(1.1f);
        Assert.Equal("160", TextOf("ScoreTxt"));
        // Landing on level 1 opens level 2 without replacing the 3 stars already stored for it.
        Assert.Equal(3, Globals.LevelStars[2]);
    }

    [Fact]
    public void FloorEndsTheRunAndMenuPausesRestartsAndGoesHomeAtNormalSpeed()
    {
        Start(1);
        rm.ReachedFloor();
        Engine.Run(1.5f);
        // After 1.5 the game-over panel is fading in and the continue panel is still hidden. Both
        // are fully shown at 3.
        Assert.True(rm.GameOverPanel.alpha > 0 && rm.GameOverContinuePanel.alpha == 0);
        Engine.Run(1.5f);
        Assert.Equal(1, rm.GameOverContinuePanel.alpha);

        rm.PauseGame();
        Engine.Frame();
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.Equal(1, rm.PausePanel.alpha);
        rm.UnPauseGame();
        Assert.Equal(1, Time.timeScale);
        rm.PauseGame();
        rm.RestartLevel();
        Engine.Frame();
        Assert.False(rm);
        // RestartLevel called while paused restores a time scale of 1.
        Assert.Equal(1, Time.timeScale);

        Find<RumbleOverdriveManager>().PauseGame();
        Find<RumbleOverdriveManager>().GoHome();
        Engine.Frame();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Find<HomeManager>().GoToGarage();
        Engine.Run(1.5f);
        Assert.Equal(1, Panel("GaragePanel").alpha);
    }
}
