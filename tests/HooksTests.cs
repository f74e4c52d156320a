/*
 * Exercises the scene-wide helpers: SoundController's music and effect switches and its key
 * shortcuts, AdsController's survival across loads and its placement numbers, exampleScript's
 * store, ad and service hooks, and the splash, blink, expression, fade, loading and particle
 * components. Each test builds only the objects a component needs and advances time with
 * Engine.Run. It then checks the engine's log of calls, or sprite and enabled state. CallAll uses
 * reflection so that every Play or Stop method is covered without naming each one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HooksTests : GameTest
{
    /// <summary>
    /// Calls, with no arguments, each public method declared on SoundController whose name starts
    /// with the prefix, except PlayBgMusic.
    /// </summary>
    static void CallAll(SoundController sound, string prefix)
    {
        foreach (MethodInfo m in typeof(SoundController).GetMethods().Where(m => m.DeclaringType == typeof(SoundController) && m.Name.StartsWith(prefix) && m.Name != "PlayBgMusic"))
            m.Invoke(sound, null);
    }

    [Fact]
    public void J36_Sound_MusicOnlyWithKeySound_EachEffectPlaysItsSourceOnlyWithSfxKey()
    {
        SoundController sound = Scenes.Sound();
        // Music does not start before EnableBgMusic has set KEY_SOUND; once DisableBgMusic clears
        // it, PlayBgMusic stays silent again.
        sound.PlayBgMusic();
        Assert.False(sound._bgMusic.isPlaying);
        sound.EnableBgMusic();
        Assert.True(MyUtils.GetBool(MyConstants.KEY_SOUND) && sound._bgMusic.isPlaying);
        sound.DisableBgMusic();
        sound.PlayBgMusic();
        Assert.False(MyUtils.GetBool(MyConstants.KEY_SOUND) || sound._bgMusic.isPlaying);

        // Cleared so that only effect calls are checked; with effects off, no Play method logs
        // anything.
        Engine.Log.Clear();
        CallAll(sound, "Play");
        Assert.Empty(Engine.Log);
        sound.EnableSFXsound();
        CallAll(sound, "Play");
        // Every public field other than _bgMusic is an effect source. Comparing the sorted lists
        // means each source is played exactly once.
        IEnumerable<string> sources = typeof(SoundController).GetFields().Select(f => f.Name).Where(n => n != "_bgMusic");
        Assert.Equal(sources.Select(n => "AudioSource " + n + ": play").OrderBy(n => n), Engine.Log.OrderBy(n => n));
    }

    [Fact]
    public void J36_KeysSOffDOnATap_StopsStopWithEffectsOff()
    {
        SoundController sound = Scenes.Sound();
        MyUtils.SetBool(MyConstants.SFX_KEY_SOUND, true);
        sound.EnableBgMusic();
        CallAll(sound, "Play");
        Engine.Run(0.02f);
        Engine.Log.Clear();
        // S turns effects off, D turns them on, and A leaves the setting as it was each time.
        foreach (var (key, effects) in new[] { (KeyCode.S, false), (KeyCode.A, false), (KeyCode.D, true), (KeyCode.A, true) })
        {
            Input.PressKey(key);
            Engine.Run(0.02f);
            Assert.Equal(effects, MyUtils.GetBool(MyConstants.SFX_KEY_SOUND));
        }
        // Across all four presses, exactly one tap sound is logged.
        Assert.Equal(new[] { "AudioSource _BtnButtonTap: play" }, Engine.Log);

        sound.DisableSFXsound();
        sound.DisableBgMusic();
        CallAll(sound, "Stop");
        Assert.DoesNotContain(new[] { sound._bgMusic, sound._hairTrimmer, sound._laser, sound._oxygenMask, sound._shower }, s => s.isPlaying);
    }

    [Fact]
    public void J37_AdsController_SurvivesSceneLoads_ShowsEachPlacement()
    {
        Scenes.With<AdsController>("AdsController");
        Engine.Run(0.02f);
        // The controller must outlive the load, and the static instance must be the object found
        // afterwards.
        SceneManager.LoadScene("Mainmenu");
        Engine.Run(0.02f);
        AdsController ads = AdsController._AdsController;
        Assert.Same(Object.FindObjectOfType<AdsController>(), ads);
        Assert.NotNull(ads);

        Engine.Log.Clear();
        ads.MAIN_MENU(); ads.LOADING_1(); ads.LOADING_2(); ads.ON_PAUSE(); ads.ON_SUCCESS(); ads.ON_FAIL();
        ads.REWARDED_VIDEO(); ads.ON_EXIT(); ads.SHOW_UNITY(); ads.SHOW_ADMOB_INTERSTITIAL();
        // The first eight calls use placements 0 to 7, and SHOW_UNITY and SHOW_ADMOB_INTERSTITIAL
        // reuse 4 and 2. Only placement 6 is a rewarded video.
        string[] expected = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 4, 2 }
            .Select(n => "ConsoliAds: " + (n == 6 ? "rewarded video" : "interstitial") + " placement " + n).ToArray();
        Assert.Equal(expected, Engine.Log);
    }

    [Fact]
    public void J38_StoreHooks_PurchaseCancelledByBilling_EachHookReachesItsStandIn()
    {
        exampleScript hooks = Scenes.With<exampleScript>("Hooks");
        // The handler is attached only once the first frame runs.
        Assert.Null(ConsoliAds.onRewardedVideoAdCompletedEvent);
        Engine.Run(0.02f);
        ConsoliAds.onRewardedVideoAdCompletedEvent();
        hooks.purchaseIAppItem();
        hooks.showBanner(); hooks.hideBanner(); hooks.showExitAd(); hooks.showRewardedVideo();
        hooks.showPauseAd(); hooks.showGamePlayAd(); hooks.showMainMenu(); hooks.logEvent();
        hooks.sendFeedbackEmail(); hooks.rateApp(); hooks.showAcievements(); hooks.showLeaderboard();
        const string Gss = "ConsoliGSSUtills: ";
        // Exact lines in exact order: one reward line, the cancelled purchase, then each hook's
        // output.
        Assert.Equal(new[] {
            "Rewarded Video Ad Shown...User shall be reawarded Here.",
            "Purchase Cancelled with SKU::com.example.game.coin_pack1",
            "Showing Banner.", Gss + "showBanner", "Hiding Banner.", Gss + "hideBanner",
            Gss + "showExitAd", Gss + "logScreen showExitAd", Gss + "showRewardedVideo",
            Gss + "showAd a3_MAIN_MENU_PAUSE", Gss + "showAd a2_LEVEL_END", Gss + "showAd a1_MAIN_MENU",
            Gss + "logScreen testScene", Gss + "sendFeedbackEmail", Gss + "openRateApp",
            "GooglePlayCenterWrapper: showAcievements", "GooglePlayCenterWrapper: showLeaderboard ''" }, Engine.Log);
        // The object is destroyed and recreated, and the event is raised again. A total of two
        // reward lines means that raise logged exactly once.
        Object.Destroy(hooks.gameObject);
        Scenes.With<exampleScript>("Hooks");
        Engine.Run(0.02f);
        ConsoliAds.onRewardedVideoAdCompletedEvent();
        Assert.Equal(2, Engine.Log.Count(l => l.StartsWith("Rewarded Video")));
    }

    [Fact]
    public void J39_AnimationManager_ShockFramesWithDoctorLightThenBlinks()
    {
        var title = Scenes.With<AnimationManager>("Title");
        Image character = Scenes.With<Image>("Character"), doctor = Scenes.With<Image>("Doctor"), light = Scenes.With<Image>("Light");
        (title.character, title.doctor, title.doctorLight) = (character.gameObject, doctor.gameObject, light.gameObject);
        // The first frame shows char_2 with the light on; 0.1 s later, char_3 shows with the light
        // off.
        Engine.Run(0.02f);
        Assert.Equal("Splash_Screen/char_2", character.sprite.name);
        Assert.True(light.enabled);
        Engine.Run(0.1f);
        Assert.Equal("Splash_Screen/char_3", character.sprite.name);
        Assert.False(light.enabled);

        var doctorWhileCalm = new HashSet<string>();
        // For 160 frames (3.2 s), the doctor's sprites are collected while char_1 shows. Otherwise
        // the light must be on exactly when char_2 shows.
        for (int frame = 0; frame < 160; frame++)
        {
            Engine.Run(0.02f);
            if (character.sprite.name == "Splash_Screen/char_1") doctorWhileCalm.Add(doctor.sprite.name);
            else Assert.Equal(character.sprite.name == "Splash_Screen/char_2", light.enabled);
        }
        Assert.Contains("Splash_Screen/doctor_eyeclose_1", doctorWhileCalm);
        Assert.Contains("Splash_Screen/doctor_eyeclose_2", doctorWhileCalm);
    }

    [Fact]
    public void J39_EyeBlinkCanvas_BlinksWithOneOrTwoSprites_RestartsWhenReenabled()
    {
        Sprite first = Resources.Load<Sprite>("eye1"), second = Resources.Load<Sprite>("eye2");
        var one = Scenes.With<EyeBlinkCanvas>("Blink");
        var two = Scenes.With<EyeBlinkCanvas>("BlinkTwo");
        (two.BlinkWithTwo, two.eyeBlinkSprite1, two.eyeBlinkSprite2) = (true, first, second);
        Image imageOne = one.gameObject.AddComponent<Image>(), imageTwo = two.gameObject.AddComponent<Image>();
        // Both images start hidden, so the first frame must enable them.
        imageOne.enabled = imageTwo.enabled = false;
        Engine.Run(0.02f);
        Assert.True(imageOne.enabled && imageTwo.enabled);
        Assert.Same(first, imageTwo.sprite);
        // At 0.12 s, the one-sprite blink has hidden its image while the two-sprite blink shows
        // its second sprite; by 0.22 s, that one is hidden too.
        Engine.Run(0.1f);
        Assert.False(imageOne.enabled);
        Assert.True(imageTwo.enabled);
        Assert.Same(second, imageTwo.sprite);
        Engine.Run(0.1f);
        Assert.False(imageTwo.enabled);

        // Deactivating and reactivating the object makes the image show again at once.
        foreach (Image image in new[] { imageOne, imageTwo })
        {
            image.gameObject.SetActive(false);
            image.gameObject.SetActive(true);
            Assert.True(image.enabled);
        }
    }

    [Fact]
    public void J39_SpriteRendererEyeBlink_ClosesHalfFullHalfAfterTwoSeconds()
    {
        var eye = Scenes.With<SpriteRendererEyeBlink>("Eye");
        (eye.eyeHalfOpenLocation, eye.eyeFullClosLocation) = ("eye_half", "eye_closed");
        SpriteRenderer renderer = eye.gameObject.AddComponent<SpriteRenderer>();
        renderer.enabled = false;
        // Still hidden at 2.1 s. At 2.14 s it shows half-closed, at 2.2 s closed, at 2.3 s
        // half-closed, and at 2.4 s it is hidden.
        Engine.Run(2.1f);
        Assert.False(renderer.enabled);
        Engine.Run(0.04f);
        Assert.True(renderer.enabled);
        Assert.Equal("eye_half", renderer.sprite.name);
        Engine.Run(0.06f);
        Assert.Equal("eye_closed", renderer.sprite.name);
        Engine.Run(0.1f);
        Assert.Equal("eye_half", renderer.sprite.name);
        Engine.Run(0.1f);
        Assert.False(renderer.enabled);
    }

    [Fact]
    public void J39_CharacterExpressionAnim_FramesOneToFiveAndBack()
    {
        // Created inactive so spriteLocation is set before the component is enabled.
        GameObject face = Make("Face", active: false);
        Image image = face.AddComponent<Image>();
        face.AddComponent<CharacterExpressionAnim>().spriteLocation = "Face/smile";
        face.SetActive(true);
        var shown = new List<string>();
        // Records each new sprite name over 75 frames (1.5 s); the frames run 1 to 5 and back to
        // 1.
        for (int frame = 0; frame < 75; frame++)
        {
            if (shown.Count == 0 || shown[^1] != image.sprite.name) shown.Add(image.sprite.name);
            Engine.Run(0.02f);
        }
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 4, 3, 2, 1 }.Select(n => "Face/smile" + n), shown);
    }

    [Fact]
    public void J39_Fade_ScreenLoadClearsAndDisables_FadeInFadeOutAndBoth()
    {
        Image image = Scenes.FadeImage();
        Fade fade = image.GetComponent<Fade>();
        // On scene start the alpha is 1, halves by about 1 s and reaches 0 by about 2 s, when the
        // image is disabled.
        Engine.Run(0.02f);
        Assert.Equal(1f, image.color.a);
        Engine.Run(1f);
        Assert.Equal(0.5f, image.color.a, 2);
        Engine.Run(1f);
        Assert.False(image.enabled);
        Assert.Equal(0f, image.color.a);

        // FadeInFadeOut enables the image at once, peaks at alpha 1 by 1.1 s and is hidden again
        // by 2.24 s.
        fade.FadeInFadeOut();
        Assert.True(image.enabled);
        Engine.Run(1.1f);
        Assert.Equal(1f, image.color.a);
        Engine.Run(0.6f);
        Assert.Equal(0.5f, image.color.a, 2);
        Engine.Run(0.54f);
        Assert.False(image.enabled);
        Assert.Equal(0f, image.color.a);

        // FadeIn reaches alpha 1 in 1 s; FadeOut takes 0.5 s to halve it and 1 s to clear it.
        fade.FadeIn();
        Assert.True(image.enabled);
        Engine.Run(1f);
        Assert.Equal(1f, image.color.a);
        fade.FadeOut();
        Engine.Run(0.5f);
        Assert.Equal(0.5f, image.color.a, 2);
        Engine.Run(0.5f);
        Assert.Equal(0f, image.color.a);
    }

    [Fact]
    public void J39_LoadingHidesAfterFiveSeconds_ParticlesSortOrderAndLayer()
    {
        GameObject loading = Make("Loading");
        loading.AddComponent<Loading>();
        GameObject layered = Make("Particles"), sorted = Make("Particles2");
        layered.AddComponent<ParticleSystem>();
        Renderer byLayer = layered.AddComponent<Renderer>(), bySort = sorted.AddComponent<Renderer>();
        layered.AddComponent<ParticleLayer>();
        Scenes.With<ParticleSortLayerScript>("Sorter").particle = sorted.AddComponent<ParticleSystem>();
        // At 5.0 s the loading object is still active; 0.04 s later it is hidden. ParticleLayer
        // sets sorting order 20, and the sorter moves its particle's renderer to the Foreground
        // layer.
        Engine.Run(5f);
        Assert.True(loading.activeSelf);
        Assert.Equal(20, byLayer.sortingOrder);
        Assert.Equal("Foreground", bySort.sortingLayerName);
        Engine.Run(0.04f);
        Assert.False(loading.activeSelf);
    }

    [Fact]
    public void J39_SetExpression_ShowsOneFaceAtATime()
    {
        var face = Scenes.With<SetExpression>("Face");
        // Each assignment wires a field and lists the object in one step.
        GameObject[] faces = { face.eyeBlink = Make("EyeBlink"), face.pain = Make("Pain"), face.smile = Make("Smile") };
        // Each show method leaves exactly its own object active; DisableAll then hides all three.
        foreach (var (show, shown) in new (System.Action, GameObject)[] { (face.EyeBlink, faces[0]), (face.Pain, faces[1]), (face.Smile, faces[2]) })
        {
            show();
            Assert.Equal(new[] { shown }, faces.Where(f => f.activeSelf));
        }
        face.DisableAll();
        Assert.DoesNotContain(faces, f => f.activeSelf);
    }
}
