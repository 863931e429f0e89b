/*
 * Exercises Roof_LevelManager: level selection and car spawn, the 60-second countdown, winning
 * with stars, the crash malus, pause, and restart or next level with ads. Start sets
 * Globals.SelectedLevel before opening Roof, because the manager reads it when the scene starts.
 * Results are checked through the label texts, Globals and the JSON save file.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class RoofTests : World
{
    Roof_LevelManager rm;

    void Start(int level = 0)
    {
        Globals.SelectedLevel = level;
        Open("Roof");
        rm = Find<Roof_LevelManager>();
    }

    [Fact]
    public void StartShowsTheLevelSpawnsTheCarLogsTheGameAndCountsDown()
    {
        Physics.gravity = new Vector3(0, -12, 0);
        Globals.SelectedCar = 2;
        Globals.NbGameLaunched = 3;
        Start(1);
        // The scene sets gravity back to -9.81 even though the test starts with -12.
        Assert.Equal(-9.81f, Physics.gravity.y);
        // SelectedLevel 1 is shown as "Level 2" and SelectedCar 2 spawns RoofCar3. Both labels
        // count from one.
        Assert.Equal("Level 2 / 45", rm.LevelInfos.text);
        Assert.True(!rm.Levels[0].activeSelf && rm.Levels[1].activeSelf && !rm.Levels[2].activeSelf);
        GameObject car = GameObject.Find("RoofCar3(Clone)");
        Assert.Equal(new Vector3(0, 31.5f, 0), car.transform.position);
        Assert.True(Find<RCC_Camera>().playerCar == car);
        Assert.True(Find<RCC_AICarController>().target == car.transform);
        Assert.Contains("Analytics New Game: New Game Car=3, Nb Game Player=3", log.ToString());

        Engine.Run(3);
        Assert.Equal(0, rm.LoadingPanel.alpha);
        Assert.Equal(1, Globals.GetComponent<AudioSource>().volume);
        Assert.Equal("00:59", rm.TimeLabel.text);
        Engine.Run(62);
        // After 3 + 62 of run time the label has reached "00:00", and TimeLeft stays at 0 rather
        // than going negative.
        Assert.Equal("00:00", rm.TimeLabel.text);
        Engine.Run(2);
        Assert.Equal(0, rm.TimeLeft);

        Engine.LoadScene("Roof");
        rm = Find<Roof_LevelManager>();
        rm.DebugMode = true;
        rm.LevelToDebug = 2;
        // With DebugMode on, the level in LevelToDebug is activated on the next frame instead of
        // SelectedLevel.
        Engine.Frame();
        Assert.True(!rm.Levels[1].activeSelf && rm.Levels[2].activeSelf);
    }

    [Fact]
    public void WinSavesStarsOpensNextLevelAndPaysTimeAndStarsOnce()
    {
        Start(1);
        Engine.Run(4.5f);
        rm.CollectStars();
        rm.CollectStars();
        rm.GameWin();
        Assert.False(Find<RCC_CarControllerV3>().canControl);
        Assert.Equal(2, Globals.LevelStars[1]);
        Assert.Equal(0, Globals.LevelStars[2]);
        // After winning level index 1 with two stars, entry 1 holds 2, the next entry holds 0 and
        // the one after still holds -1.
        Assert.Contains("\"LevelStars\": [\n    0,\n    2,\n    0,\n    -1", SaveFile.Replace("\r", ""));
        Engine.Run(1);
        Assert.Equal(58, rm.TimeLeft);
        Engine.Run(3);
        // The time bonus is 10 per second left and the star bonus is 200 per star: 580 + 400 =
        // 980, added to the 1000 cash for 1980.
        Assert.Equal("Time Left :  10 x 58 = 580\nStars : 2 x 200 = 400\nTotal =980\nCash in Bank =  1980", rm.Result.text);
        // The fill is 2 of 3 stars.
        Assert.Equal(2f / 3, rm.StarsFill.fillAmount, 3);
        Assert.Contains("\"PlayerCash\": 1980", SaveFile);

        rm.GameWin();
        rm.GameOver();
        Engine.Run(5);
        Assert.Equal(1980, Globals.PlayerCash);
        // The second GameWin and the GameOver after a win change neither cash nor the game-over
        // panel.
        Assert.Equal("", rm.GameOverResultPanel.text);

        Start(0);
        rm.GameWin();
        // Winning level 0 with no stars must not overwrite the 2 stars already saved for level 1.
        Assert.Equal(2, Globals.LevelStars[1]);
    }

    [Fact]
    public void CrashShowsAMessageAndTakesTheMalus()
    {
        Start();
        rm.GameOver();
        Assert.Contains(rm.GameOverText.text, rm.GameOverTextes);
        Assert.False(Find<RCC_CarControllerV3>().canControl);
        Engine.Run(4);
        // The crash malus here takes the full 1000, which leaves 0 in the bank and in the save
        // file.
        Assert.Equal("Previous Cash : =1000\nCrash Malus = -1000\nCash in Bank =  0", rm.GameOverResultPanel.text);
        Assert.Contains("\"PlayerCash\": 0", SaveFile);
        Engine.Run(3);
        Assert.Equal(1, rm.GameLooseEndPanel.alpha);
    }

    [Fact]
    public void MenuPausesRestartsWithAdsOnEvenLevelsAndGoesHome()
    {
        Advertisement.Initialize("game", true);
        Start(1);
        rm.PauseGame();
        Assert.Equal(0.0001f, Time.timeScale);
        rm.UnPauseGame();
        Assert.Equal(1, Time.timeScale);

        rm.RestartLevel();
        Engine.Frame();
        // Restarting level index 1 shows no video ad. NextLevel moves to index 2, which does show
        // one.
        Assert.DoesNotContain("Unity Ads video", log.ToString());
        Assert.False(rm);
        Find<Roof_LevelManager>().NextLevel();
        Engine.Run(0.04f);
        Assert.Contains("Unity Ads video", log.ToString());
        Assert.Equal("Level 3 / 45", Find<Roof_LevelManager>().LevelInfos.text);

        Engine.PressKey(KeyCode.G);
        Engine.Frame();
        Assert.Contains("Debug.Break", log.ToString());
        rm = Find<Roof_LevelManager>();
        // A click at this screen point reloads Roof, so the old manager is destroyed while Roof
        // stays the active scene.
        Engine.Click(1220, 680);
        Engine.Frame();
        Assert.False(rm);
        Assert.Equal("Roof", SceneManager.GetActiveScene().name);

        Find<Roof_LevelManager>().PauseGame();
        Find<Roof_LevelManager>().GoHome();
        Engine.Frame();
        // GoHome called while paused restores a time scale of 1 before Home loads.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }
}
