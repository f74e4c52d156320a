/*
 * Drives the main menu and patient selection screens through simulated time and checks the sound,
 * ad and link log lines, the tweened positions and scales, the saved settings and which scene
 * becomes active. Each test first rebuilds with Hub the state Splash leaves, then builds a screen
 * through Scenes. It steps the clock with Engine.Run in small slices so that an assertion can fall
 * just before and just after a timed event. Taken narrows the shared Engine.Log to what a single
 * tap produced.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Tap is the exact log line of the button tap sound. Ad is a prefix that the placement number
    /// completes, so Ad + 0 ends in "placement 0".
    /// </summary>
    const string Tap = "AudioSource _BtnButtonTap: play", Ad = "ConsoliAds: interstitial placement ";

    static string Scene => SceneManager.GetActiveScene().name;

    // What Splash leaves: the saved sound settings and the persistent sound and ads objects, started.
    static SoundController Hub(bool music = true, bool effects = true)
    {
        // The settings are written before Scenes.Sound is called. The 0.02 s run lets the new
        // objects start before a screen is added.
        MyUtils.SetBool(MyConstants.KEY_SOUND, music);
        MyUtils.SetBool(MyConstants.SFX_KEY_SOUND, effects);
        SoundController sound = Scenes.Sound();
        Scenes.With<AdsController>("AdsController");
        Engine.Run(0.02f);
        return sound;
    }

    static string[] Taken(System.Action tap)
    {
        // Clearing first means the returned array holds only the lines the tap produced, in order,
        // so a test can compare it whole with Assert.Equal.
        Engine.Log.Clear();
        tap();
        return Engine.Log.ToArray();
    }

    static float Scale(GameObject go) => go.transform.localScale.x;

    [Fact]
    public void J02_MainMenu_MusicAdAndPulse_PlayLoadsSelectionScreenAfterLoadingAndFade()
    {
        Hub();
        MainmenuManager menu = Scenes.Mainmenu();
        Image fade = Object.FindObjectOfType<Fade>().GetComponent<Image>();
        // After 4.2 s the menu music and placement 0 have been logged while the play button is
        // still at scale 1. Another 0.1 s takes it past 1.05, so its pulse starts between those
        // two points.
        Engine.Run(4.2f);
        Assert.True(Logged("AudioSource _bgMusic: play"));
        Assert.True(Logged(Ad + 0));
        Assert.Equal(1f, Scale(menu.playBtn));
        Engine.Run(0.1f);
        Assert.True(Scale(menu.playBtn) > 1.05f);

        // Timeline after the click, traced by the runs below: the loading screen is shown by 1.64
        // s, placement 1 is logged between 1.64 and 1.68 s, the fade turns on between 4.14 and
        // 4.18 s and is almost opaque by 5.14 s, and SelectionScreen becomes active between 5.14
        // and 5.18 s.
        menu.PlayButtonClick();
        Assert.True(Exit.stopAtLoading);
        Assert.True(Logged(Tap));
        Engine.Run(1.64f);
        Assert.True(menu.loadingGO.activeSelf);
        Assert.False(Logged(Ad + 1));
        Engine.Run(0.04f);
        Assert.True(Logged(Ad + 1));
        Engine.Run(2.46f);
        Assert.False(fade.enabled);
        Engine.Run(0.04f);
        Assert.True(fade.enabled);
        Engine.Run(0.96f);
        Assert.True(fade.color.a > 0.9f);
        // One slice before SelectionScreen, the active scene name is still null.
        Assert.Null(Scene);
        Engine.Run(0.04f);
        Assert.Equal("SelectionScreen", Scene);
    }

    [Fact]
    public void J02_MusicOffPlaysNoMusic_EffectsOffPlayNoTapSound()
    {
        // With both settings off, the tap still requests the ad, but no line from any AudioSource
        // appears.
        Hub(music: false, effects: false);
        MainmenuManager menu = Scenes.Mainmenu();
        Engine.Run(0.02f);
        menu.PlayButtonClick();
        Assert.True(Logged(Ad + 0));
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("AudioSource"));
    }

    [Fact]
    public void J03_MainMenuLinks_OpenStoreAndPrivacyAddresses_RestartReloadsMainmenu()
    {
        Hub();
        MainmenuManager menu = Scenes.Mainmenu();
        Engine.Run(0.02f);
        // The rate and more-games links log the tap sound before opening the store page. The
        // privacy link opens its page with no tap sound.
        Assert.Equal(new[] { Tap, "OpenURL: https://play.google.com/store/apps/details?id=com.example.doctorgame" }, Taken(menu.RateUsBtn));
        Assert.Equal(new[] { Tap, "OpenURL: https://play.google.com/store/apps/developer?id=Example+Studio" }, Taken(menu.MoreGames));
        Assert.Equal(new[] { "OpenURL: http://studio.example/privacy.html" }, Taken(menu.PrivacyPolicy));
        menu.Restart();
        Engine.Run(0.02f);
        Assert.Equal("Mainmenu", Scene);
    }

    [Fact]
    public void J04_Settings_OpenSlidesHomeThenMusicAfterDelay_SecondClickBringsThemBack()
    {
        Hub();
        Scenes.Mainmenu();
        var settings = Object.FindObjectOfType<SettingButtonsScript>();
        Transform home = settings.homeBtn.transform, music = settings.musicBtn.transform;
        // All three buttons start at the same point, so each slide can be read off y: home moves
        // from 500 to 393 and music from 500 to 288.
        var at = new Vector3(300, 500, 0);
        home.localPosition = music.localPosition = settings.settingBtn.transform.localPosition = at;
        Button button = settings.settingBtn.GetComponent<Button>();
        Engine.Run(0.02f);

        // Traced: the button is locked at once, and music has not moved after 0.1 s. By 0.24 s
        // home is at 393 while music is still moving. By 0.44 s music is at 288, the button is
        // usable again and both TweenPosition components are gone.
        settings.settingBtnClick();
        Assert.False(button.interactable);
        Engine.Run(0.1f);
        Assert.Equal(500f, music.localPosition.y);
        Engine.Run(0.14f);
        Assert.Equal(393f, home.localPosition.y);
        Assert.True(music.localPosition.y > 288f);
        Assert.False(button.interactable);
        Engine.Run(0.2f);
        Assert.Equal(288f, music.localPosition.y);
        Assert.True(button.interactable);
        Assert.True(Logged("AudioSource _settingsButtonClicked: play"));
        Assert.Null(home.GetComponent<TweenPosition>());
        Assert.Null(music.GetComponent<TweenPosition>());

        // Closing also has a delay: music holds at 288 for the first 0.3 s. By 0.7 s both buttons
        // are back at the start point and the button is unlocked.
        settings.settingBtnClick();
        Engine.Run(0.3f);
        Assert.Equal(288f, music.localPosition.y);
        Engine.Run(0.4f);
        Assert.Equal(at, home.localPosition);
        Assert.Equal(at, music.localPosition);
        Assert.True(button.interactable);
    }

    [Fact]
    public void J04_MusicButtonTogglesMusicAndIcon_HomeButtonLoadsItsScene()
    {
        SoundController sound = Hub();
        Scenes.Mainmenu();
        var settings = Object.FindObjectOfType<SettingButtonsScript>();
        Image icon = settings.musicBtn.GetComponent<Image>();
        Engine.Run(0.02f);
        Assert.Equal("Mainmenu/music_on", icon.sprite.name);
        Assert.True(sound._bgMusic.isPlaying);

        // Each click flips the music, the saved KEY_SOUND flag and the icon sprite together, so
        // two clicks restore the starting state.
        settings.MusicBtnClick();
        Assert.False(sound._bgMusic.isPlaying);
        Assert.False(MyUtils.GetBool(MyConstants.KEY_SOUND));
        Assert.Equal("Mainmenu/music_off", icon.sprite.name);
        settings.MusicBtnClick();
        Assert.True(sound._bgMusic.isPlaying);
        Assert.True(MyUtils.GetBool(MyConstants.KEY_SOUND));
        Assert.Equal("Mainmenu/music_on", icon.sprite.name);

        // HomeButtonClick loads whatever scene name it is given.
        settings.HomeButtonClick("Mainmenu");
        Engine.Run(0.02f);
        Assert.Equal("Mainmenu", Scene);
    }

    [Fact]
    public void J05_PatientRow_SlidesNineHundredPerSwipeWithinBounds_IgnoresSwipesWhileMoving()
    {
        Hub();
        SelectionManager selection = Scenes.SelectionScreen();
        Transform row = selection.playerParent.transform;
        Engine.Run(0.02f);

        // A swipe slides the row 900 over about 1 s, and halfway it sits near -450. The Forward
        // and Backward sent while the row moves change nothing, so it ends at -900.
        selection.Forward();
        Engine.Run(0.5f);
        Assert.Equal(-450f, row.localPosition.x, 0);
        selection.Forward();
        selection.Backward();
        Engine.Run(0.5f);
        Assert.Equal(-900f, row.localPosition.x);
        // The row stays within 0 to -1800. A second Forward at -1800 keeps it there, and Backward
        // from -1800 goes to -900, then 0, then stays at 0.
        foreach (float x in new[] { -1800f, -1800f })
        {
            selection.Forward();
            Engine.Run(1f);
            Assert.Equal(x, row.localPosition.x);
        }
        foreach (float x in new[] { -900f, 0f, 0f })
        {
            selection.Backward();
            Engine.Run(1f);
            Assert.Equal(x, row.localPosition.x);
        }
    }

    [Fact]
    public void J06_UnlockedDiana_StoresPatientShowsLoadingAsksAdAndLoadsCheckup()
    {
        // Tapping the unlocked Diana stores patient 1, shows the loading screen and asks for
        // placement 2. CheckupScreen loads between 5.48 and 5.52 s.
        MyUtils.SetBool(MyConstants.DIANA, true);
        Hub();
        SelectionManager selection = Scenes.SelectionScreen();
        Engine.Run(0.02f);

        selection.Diana();
        Assert.Equal(1, MyUtils.GetInt(MyConstants.SELECTED_CHARACTER));
        Assert.True(selection.loadingGO.activeSelf);
        Assert.True(Logged(Ad + 2));
        Engine.Run(5.48f);
        Assert.Null(Scene);
        Engine.Run(0.04f);
        Assert.Equal("CheckupScreen", Scene);
    }

    [Fact]
    public void J06_LockedPatients_PopTheirMiniGamePopup_CrossShrinksIt_NoSceneLoads()
    {
        Hub();
        SelectionManager selection = Scenes.SelectionScreen();
        Image transBg = GameObject.Find("TransBg").GetComponent<Image>();
        GameObject[] popups = { selection.miniGame1, selection.miniGame2, selection.miniGame3 };
        Engine.Run(0.02f);
        // With no unlock flags set, the James and Smith badges are shown.
        Assert.True(selection.jamesMini.GetComponent<Image>().enabled && selection.smithMini.GetComponent<Image>().enabled);

        // The popups are not in patient order: Smith (2) opens miniGame2, James (3) miniGame1 and
        // Julie (4) miniGame3. The patient number is stored even though no scene loads.
        foreach (var (tap, popup, patient) in new (System.Action, GameObject, int)[] {
            (selection.Smith, selection.miniGame2, 2), (selection.James, selection.miniGame1, 3), (selection.Julie, selection.miniGame3, 4) })
        {
            tap();
            Engine.Run(0.5f);
            Assert.Equal(patient, MyUtils.GetInt(MyConstants.SELECTED_CHARACTER));
            Assert.True(transBg.enabled);
            Assert.Equal(1f, Scale(popup), 3);
            // Summing the other popups' scales checks that every one of them stays at 0 while this
            // one is open.
            Assert.Equal(0f, popups.Where(p => p != popup).Sum(Scale), 3);
            selection.CrossClicked(popup);
            Engine.Run(0.5f);
            Assert.Equal(0f, Scale(popup), 3);
            Assert.False(transBg.enabled);
        }
        // No loading screen appears, and 6 s later there is still no active scene name.
        Assert.False(selection.loadingGO.activeSelf);
        Engine.Run(6f);
        Assert.Null(Scene);
    }

    [Fact]
    public void J06_UnlockedJamesAndSmith_HideBadgesAtStart_JamesStoresThree()
    {
        MyUtils.SetBool(MyConstants.JAMES, true);
        MyUtils.SetBool(MyConstants.SMITH, true);
        Hub();
        SelectionManager selection = Scenes.SelectionScreen();
        Engine.Run(0.02f);
        // Once unlocked, James and Smith have their badges hidden from the start.
        Assert.False(selection.jamesMini.GetComponent<Image>().enabled);
        Assert.False(selection.smithMini.GetComponent<Image>().enabled);

        selection.James();
        Assert.Equal(3, MyUtils.GetInt(MyConstants.SELECTED_CHARACTER));
        Assert.True(selection.loadingGO.activeSelf);
    }

    [Fact]
    public void J07_MiniGameButtons_LoadMiniGame1OrMiniGame2()
    {
        Hub();
        // The third button also loads MiniGame-2 rather than a scene of its own.
        foreach (var (tap, scene) in new (System.Action<SelectionManager>, string)[] {
            (s => s.MiniGame1(), "MiniGame-1"), (s => s.MiniGame2(), "MiniGame-2"), (s => s.MiniGame3(), "MiniGame-2") })
        {
            // A new selection screen is built on each pass because the previous tap changed the
            // scene.
            SelectionManager selection = Scenes.SelectionScreen();
            Engine.Run(0.02f);
            Assert.Equal(new[] { Tap }, Taken(() => tap(selection)));
            Engine.Run(0.02f);
            Assert.Equal(scene, Scene);
        }
    }
}
