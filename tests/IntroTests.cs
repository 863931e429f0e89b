/*
 * Runs the Intro scene through a first launch and a later launch, checking the save file and the
 * Home scene it moves to. The second test saves changed cash, calls Engine.Reset and opens Intro
 * again on Android, so the asserted values can only come from the saved file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class IntroTests : World
{
    [Fact]
    public void FirstStartWritesNewSaveThenOpensHomeWithItsCash()
    {
        // Mobile is set first, so the later Keyboard assertion shows that Intro replaced it on the
        // default platform.
        RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        Open("Intro");
        Assert.Contains("\"NbGameLaunched\": 0", SaveFile);
        Assert.Contains("\"PlayerCash\": 1000", SaveFile);
        Engine.Run(4);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(RCC_Settings.ControllerType.Keyboard, RCC_Settings.Instance.controllerType);
        // Home groups thousands with a space, so 1000 shows as "1 000" and 4321 as "4 321".
        Assert.Equal("1 000", TextOf("HomeCashTxt").Trim());
        Engine.Run(2);
        Assert.Equal(1f, Globals.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void LaterStartOnAndroidLoadsSaveCountsLaunchAndPicksTouch()
    {
        Open("Intro");
        Globals.PlayerCash = 4321;
        Globals.SaveProgress();
        // Between the two Opens, Engine.Reset makes the second launch read NbGameLaunched 0 from
        // the file and save it as 1.
        Engine.Reset();
        Application.platform = RuntimePlatform.Android;
        Open("Intro");
        Engine.Run(4);
        Assert.Contains("\"NbGameLaunched\": 1", SaveFile);
        Assert.Equal("4 321", TextOf("HomeCashTxt").Trim());
        Assert.Equal(RCC_Settings.ControllerType.Mobile, RCC_Settings.Instance.controllerType);
    }
}
