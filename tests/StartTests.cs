/*
 * Checks the splash scene on two kinds of launch. On a first launch it saves the default unlocks,
 * the sound settings and the selected patient, then switches to Mainmenu with a SoundController
 * still present. On a later launch it keeps the unlocks already saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void J01_SplashOnFreshInstall_SetsDefaultsAndLoadsMainmenuAfterThreeAndAHalfSeconds()
    {
        Engine.BuildScenes = new[] { "Splash", "Mainmenu" };
        Scenes.Splash();

        // The defaults are Diana unlocked, Smith and James locked, music and effects on, and
        // patient 1. The menu loads between 3.5 and 3.54 s.
        Engine.Run(3.5f);
        Assert.True(MyUtils.GetBool(MyConstants.DIANA));
        Assert.False(MyUtils.GetBool(MyConstants.SMITH));
        Assert.False(MyUtils.GetBool(MyConstants.JAMES));
        Assert.True(MyUtils.GetBool(MyConstants.KEY_SOUND));
        Assert.True(MyUtils.GetBool(MyConstants.SFX_KEY_SOUND));
        Assert.Equal(1, MyUtils.GetInt(MyConstants.SELECTED_CHARACTER));
        Assert.NotEqual("Mainmenu", SceneManager.GetActiveScene().name);

        Engine.Run(0.04f);
        Assert.Equal("Mainmenu", SceneManager.GetActiveScene().name);
        Assert.NotNull(Object.FindObjectOfType<SoundController>());
    }

    [Fact]
    public void J01_LaterLaunch_KeepsThePatientsTheMiniGamesUnlocked()
    {
        Scenes.With<SplashManager>("SplashManager");
        Engine.Run(0.02f);
        MyUtils.SetBool(MyConstants.JAMES, true);
        MyUtils.SetBool(MyConstants.SMITH, true);

        // The flags set between the two splashes must survive Engine.Reset, and the second splash
        // must leave them true.
        Engine.Reset();
        Scenes.With<SplashManager>("SplashManager");
        Engine.Run(0.02f);
        Assert.True(MyUtils.GetBool(MyConstants.JAMES));
        Assert.True(MyUtils.GetBool(MyConstants.SMITH));
    }
}
