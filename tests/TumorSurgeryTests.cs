/*
 * Walks the tumor surgery through its numbered steps, held in objectToolCount, and checks that
 * each tool acts only on its own step and then advances it. Scene builds the manager with sound,
 * fade and ads objects, wires every unset GameObject field through Wire, and sets the starting
 * step. Tool adds a tool at a fixed home point with its colliders off. Drop begins a drag and
 * touches a target, and Home checks that the tool is back at its stationary parent and home point.
 * Timings are traced with Engine.Run slices placed just before and after each change.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TumorSurgeryTests : GameTest
{
    TumorSurgeryManager m;
    SoundController snd;
    Image fade;

    /// <summary>
    /// Fields named here are created inactive so that tests can see the manager or a tool turn them
    /// on. All other wired fields start active.
    /// </summary>
    static readonly string[] Off = { "headSewColliderGO", "microscopePanelGO", "popUpDone", "timerParent", "hint1OfCottonTool",
        "hint2OfCottonTool", "finishParticle", "finishParticles", "sewingGO", "khaalTray" };

    // Each unset public GameObject field gets an object named after it, with an Image.
    static T Wire<T>(T c) where T : Component
    {
        // Type.GetFields returns public fields only, so private fields are never wired, and fields
        // already set keep their value.
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType == typeof(GameObject) && f.GetValue(c) == null)
            {
                var go = Make(f.Name, active: !Off.Contains(f.Name));
                go.AddComponent<Image>();
                f.SetValue(c, go);
            }
        return c;
    }

    void Scene(int step = 1)
    {
        MainCamera();
        // Effects are switched on so that sound lines such as _doneEffect reach the log.
        MyUtils.SetBool(MyConstants.SFX_KEY_SOUND, true);
        snd = Scenes.Sound();
        fade = Scenes.FadeImage();
        Scenes.With<AdsController>("AdsController");
        m = Wire(Scenes.With<TumorSurgeryManager>("TumorSurgeryManager"));
        // The twelve bar items start half transparent with their pulse off. The item for the
        // current step is expected to pulse and become opaque.
        m.bottomBarItems = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            m.bottomBarItems[i] = Make("Item" + i);
            m.bottomBarItems[i].AddComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            m.bottomBarItems[i].AddComponent<TweenScale>().enabled = false;
        }
        m.stitchesGO = new[] { Make("Stitch0"), Make("Stitch1"), Make("Stitch2") };
        m.bugCollectTrayGO.AddComponent<BugCollectTray>();
        // Bar 1 starts lowered at -300 so that its rise to 0 at the start can be seen.
        m.bar1.transform.localPosition = new Vector3(0, -300, 0);
        // objectToolCount is the step number, and each test starts on the step its tool belongs
        // to.
        m.objectToolCount = step;
    }

    static T Tool<T>(string name, string tag = null) where T : MonoBehaviour, new()
    {
        var go = Make(name, tag);
        go.AddComponent<Image>();
        // Both colliders start off, so a test can tell whether a drag turned one on.
        go.AddComponent<BoxCollider2D>().enabled = false;
        go.AddComponent<CircleCollider2D>().enabled = false;
        // (300, -400) is the home point that Home checks.
        go.transform.localPosition = new Vector3(300, -400, 0);
        return Wire(go.AddComponent<T>());
    }

    static void Drop(MonoBehaviour tool, GameObject target)
    {
        ((dynamic)tool).ObjectBeginDrag();
        Engine.Touch(tool.gameObject, target);
    }

    static void At(float x, float y, GameObject go)
    {
        Assert.Equal(x, go.transform.localPosition.x, 2);
        Assert.Equal(y, go.transform.localPosition.y, 2);
    }

    static void Home(MonoBehaviour tool)
    {
        // stationaryParent is read through dynamic the same way. A tool at home is parented there
        // and sits back at (300, -400).
        Assert.Same(((GameObject)((dynamic)tool).stationaryParent).transform, tool.transform.parent);
        At(300, -400, tool.gameObject);
    }

    static TumorMarkerTool Marker(out Image mark, out GameObject target)
    {
        var marker = Tool<TumorMarkerTool>("MarkerTool");
        mark = marker.markerMarkGO.GetComponent<Image>();
        // The mark starts empty so that the tracing progress can be read from fillAmount.
        mark.fillAmount = 0;
        target = Target("2MarkerCollider");
        return marker;
    }

    TweenScale Pulse(int i) => m.bottomBarItems[i].GetComponent<TweenScale>();
    static int Count(string line) => Engine.Log.Count(l => l == line);
    static string Sprite(MonoBehaviour tool) => tool.GetComponent<Image>().sprite?.name;

    [Fact]
    public void J26_StartAndMarker_PulsesTool1_RaisesBar1_TracesInThreeTaps_ThenStep2()
    {
        Scene();
        var marker = Marker(out Image mark, out GameObject target);
        Engine.Run(0.02f);
        // The step 1 bar item pulses at once. By 1.82 s bar 1 has risen to 0 while bars 2 and 3
        // stay at -300.
        Assert.True(Pulse(1).enabled);
        Engine.Run(1.8f);
        At(0, 0, m.bar1);
        At(0, -300, m.bar2);
        At(0, -300, m.bar3);

        Input.mousePosition = new Vector3(10, 150, 0);
        // A dropped marker snaps to (0, 192) and its target is destroyed.
        Drop(marker, target);
        Engine.Run(0.02f);
        Assert.False(target);
        At(0, 192, marker.gameObject);
        // Fill checked after the wait following each tap: 0.16 after the second, 0.80 after the
        // third and 1 after the fourth.
        marker.ObjectPointerDown();
        Engine.Run(0.5f);
        marker.ObjectPointerDown();
        Engine.Run(1.6f);
        Assert.Equal(0.16f, mark.fillAmount);
        marker.ObjectPointerDown();
        Engine.Run(3.8f);
        Assert.Equal(0.80f, mark.fillAmount);
        marker.ObjectPointerDown();
        Engine.Run(1.3f);
        Assert.Equal(1f, mark.fillAmount);
        // The step stays at 1 when the mark is full and moves to 2 with the done sound within the
        // next 2 s. The marker is home 1 s later.
        Assert.Equal(1, m.objectToolCount);
        Engine.Run(2.0f);
        Assert.Equal(2, m.objectToolCount);
        Assert.True(Logged("AudioSource _doneEffect: play"));
        Engine.Run(1.0f);
        Home(marker);
    }

    [Fact]
    public void J26_Keys_SAndDStopAndRestartThePulse_ANextStep()
    {
        Scene();
        Engine.Run(1.1f);
        Transform item = m.bottomBarItems[1].transform;
        // D starts the pulse, reaching scale 1.1 after 0.18 s. S stops it and the item settles
        // back to 1. D starts it again.
        Input.PressKey(KeyCode.D);
        Engine.Run(0.18f);
        Assert.Equal(1.1f, item.localScale.x, 3);
        Input.PressKey(KeyCode.S);
        Engine.Run(2.42f);
        Assert.Equal(1f, item.localScale.x, 3);
        Input.PressKey(KeyCode.D);
        Engine.Run(0.18f);
        Assert.Equal(1.1f, item.localScale.x, 3);

        // A moves to the next step: the pulse passes from item 1 to item 2, which becomes fully
        // opaque.
        Input.PressKey(KeyCode.A);
        Engine.Run(0.02f);
        Assert.Equal(2, m.objectToolCount);
        Assert.False(Pulse(1).enabled);
        Assert.True(Pulse(2).enabled);
        Assert.Equal(1f, m.bottomBarItems[2].GetComponent<Image>().color.a);
    }

    [Fact]
    public void J26_Marker_TapsBeforeTheDropIgnored_ReleaseSendsItHomeOnlyBeforeTheDrop()
    {
        Scene();
        var marker = Marker(out Image mark, out GameObject target);
        Engine.Run(0.02f);
        // Taps before a drop are ignored: after 2.2 s the mark is still empty.
        marker.ObjectBeginDrag();
        marker.ObjectPointerDown();
        Engine.Run(2.2f);
        Assert.Equal(0f, mark.fillAmount);
        // Releasing before a drop turns the collider off and sends the marker home within 0.42 s.
        // Releasing after a drop leaves it on moveableParent at the target point.
        marker.ObjectPointerUp();
        Assert.False(marker.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(0.42f);
        Home(marker);

        Drop(marker, target);
        marker.ObjectPointerUp();
        Engine.Run(0.42f);
        Assert.Same(marker.moveableParent.transform, marker.transform.parent);
        At(0, 192, marker.gameObject);
    }

    [Fact]
    public void Tools_DragOnlyOnTheirOwnStep()
    {
        // Step 3 belongs to none of these tools, so none of them turns its box collider on when
        // dragged.
        Scene(3);
        MonoBehaviour[] tools =
        {
            Tool<TumorMarkerTool>("MarkerTool"), Tool<TumorKnifeTool>("KnifeTool"), Tool<TumorTweezerBar2>("TweezerToolBar2"),
            Tool<BloodClotRemoverTool>("CottonTool"), Tool<TumorLaserTool>("LaserTool"), Tool<TumorTweezerBar3>("TweezerToolBar3"),
            Tool<TumorSewTool>("SewTool"),
        };
        Engine.Run(0.02f);
        foreach (var tool in tools)
        {
            ((dynamic)tool).ObjectBeginDrag();
            Assert.False(tool.GetComponent<BoxCollider2D>().enabled, tool.name);
        }
    }

    [Fact]
    public void J27_Knife_ThreeTapsFillMarkAndTray_ThenStep3()
    {
        Scene(2);
        var knife = Tool<TumorKnifeTool>("KnifeTool");
        var mark = knife.markerMarkGO.GetComponent<Image>();
        var tray = knife.katrayGO.GetComponent<Image>();
        mark.fillAmount = tray.fillAmount = 0;
        var target = Target("2KnifeCollider");
        Engine.Run(0.02f);
        // The knife follows the marker's pattern and fills the tray along with the mark: 0.16,
        // then 0.8, then both at 1.
        Drop(knife, target);
        At(0, 192, knife.gameObject);
        knife.ObjectPointerDown();
        Engine.Run(2.0f);
        Assert.Equal(0.16f, tray.fillAmount);
        knife.ObjectPointerDown();
        Engine.Run(3.8f);
        Assert.Equal(0.8f, tray.fillAmount);
        knife.ObjectPointerDown();
        Engine.Run(1.3f);
        Assert.Equal(1f, mark.fillAmount);
        Assert.Equal(1f, tray.fillAmount);
        // Step 3 comes within 2 s of the fills and hides the joystick. The knife is home 1 s
        // later.
        Engine.Run(2.0f);
        Assert.Equal(3, m.objectToolCount);
        Assert.False(knife.joystick.activeSelf);
        Engine.Run(1.0f);
        Home(knife);
    }

    [Fact]
    public void J28_Microscope_PanelShowsThenHides_Bar3Up_Step4_InsectTraySlidesIn()
    {
        Scene(3);
        // The tray starts at x 600 so that its slide to 0 can be seen.
        m.bugCollectTrayGO.transform.localPosition = new Vector3(600, 0, 0);
        Engine.Run(2.1f);
        // The fade starts at once. The panel appears between 0.98 and 1.02 s, when the fade is
        // fully opaque.
        m.EnableMicroscope();
        Assert.True(fade.enabled);
        Engine.Run(0.98f);
        Assert.False(m.microscopePanelGO.activeSelf);
        Engine.Run(0.04f);
        Assert.True(m.microscopePanelGO.activeSelf);
        Assert.Equal(1f, fade.color.a, 3);

        Engine.Run(2.0f);
        snd._laser.Play();
        // Hiding the microscope stops the laser sound at once. The panel goes and step 4 is set at
        // about 1 s. Within 1.8 s more, bar 3 is up at 0 and bar 1 is back at -300.
        m.DisableMicroscope();
        Assert.False(snd._laser.isPlaying);
        Engine.Run(0.98f);
        Assert.True(m.microscopePanelGO.activeSelf);
        Engine.Run(0.04f);
        Assert.False(m.microscopePanelGO.activeSelf);
        Assert.Equal(4, m.objectToolCount);
        Engine.Run(1.8f);
        At(0, 0, m.bar3);
        At(0, -300, m.bar1);

        // The tray slides in to x 0 within about 2 s.
        m.BugCollectTrayIn();
        Engine.Run(2.02f);
        At(0, 0, m.bugCollectTrayGO);
    }

    [Fact]
    public void J29_Insects_TakenOneAtATime_UnloadedOnTheTray_ThenCottonHintsAndStep5()
    {
        Scene(4);
        var tw = Tool<TumorTweezerBar2>("TweezerToolBar2");
        GameObject i1 = Target("Insect1"), i2 = Target("Insect2"), tray = Target("BugCollectTray");
        Engine.Run(0.02f);
        // Touching the tray with nothing carried shows no particle.
        Drop(tw, tray);
        Assert.False(tw.finishParticle.activeSelf);
        // Only one insect is carried at a time. The first is destroyed and the tweezer becomes
        // "Bug1" with the insect sprite, while the second insect touched stays.
        Engine.Touch(tw.gameObject, i1);
        Engine.Touch(tw.gameObject, i2);
        Engine.Run(0.02f);
        Assert.False(i1);
        Assert.True(i2);
        Assert.Equal("Bug1", tw.name);
        Assert.Equal("Tumor_gameplay/insect_tweezer", Sprite(tw));
        Assert.True(Logged("AudioSource _catchingBugs: play"));

        // Unloading shows the particle and plays the done sound. 2 s later the particle is gone
        // and the name is restored, but the step stays 4 because an insect remains.
        Engine.Touch(tw.gameObject, tray);
        Assert.True(tw.finishParticle.activeSelf);
        Assert.True(Logged("AudioSource _doneEffect: play"));
        Engine.Run(2.0f);
        Assert.False(tw.finishParticle.activeSelf);
        Assert.Equal("TweezerToolBar2", tw.name);
        Assert.Equal(4, m.objectToolCount);
        Assert.False(tw.hint1OfCottonTool.activeSelf);

        // After the second insect, step 5 comes about 2 s after unloading, with both cotton hints
        // shown. The tweezer is home 1 s later.
        Drop(tw, i2);
        Engine.Touch(tw.gameObject, tray);
        Engine.Run(2.02f);
        Assert.Equal(5, m.objectToolCount);
        Assert.True(tw.hint1OfCottonTool.activeSelf);
        Assert.True(tw.hint2OfCottonTool.activeSelf);
        Engine.Run(1.0f);
        Home(tw);
    }

    BloodClot Clot(string name)
    {
        var clot = Target("BloodClot", name);
        clot.AddComponent<Image>();
        return Wire(clot.AddComponent<BloodClot>());
    }

    static void Swab(BloodClotRemoverTool cotton, BloodClot clot, int times)
    {
        // Each pass is a separate touch of the clot.
        for (int i = 0; i < times; i++) Engine.Touch(cotton.gameObject, clot.gameObject);
    }

    [Fact]
    public void J30_BloodClots_EleventhSwabFadesAClot_BothGoneReturnsTheToolAndStep6()
    {
        Scene(5);
        var cotton = Tool<BloodClotRemoverTool>("CottonTool", "CottonTool");
        BloodClot a = Clot("ClotA"), b = Clot("ClotB");
        Engine.Run(0.02f);
        cotton.ObjectBeginDrag();
        // Ten swabs play ten sounds and keep the hint. Of the two swabs that follow, only the
        // eleventh plays a sound, and it hides the hint.
        Swab(cotton, a, 10);
        Assert.Equal(10, Count("AudioSource _cottonSingle: play"));
        Assert.True(a.hint.activeSelf);
        Swab(cotton, a, 2);
        Assert.Equal(11, Count("AudioSource _cottonSingle: play"));
        Assert.False(a.hint.activeSelf);
        // The clot fades to alpha 0 over about 1.32 s and shows its particles. With one clot left,
        // the step stays 5.
        Engine.Run(1.32f);
        Assert.Equal(0f, a.GetComponent<Image>().color.a, 3);
        Assert.True(a.finishParticles.activeSelf);
        Assert.Equal(5, m.objectToolCount);

        // When the second clot also fades, step 6 is set. About 2 s later the cotton is home and
        // both clots are destroyed.
        Swab(cotton, b, 11);
        Engine.Run(1.32f);
        Assert.Equal(6, m.objectToolCount);
        Engine.Run(2.02f);
        Home(cotton);
        Assert.False(a);
        Assert.False(b);
    }

    [Fact]
    public void J30_BloodClots_BothFinishedTogether_AdvanceOneStepOnly()
    {
        Scene(5);
        var cotton = Tool<BloodClotRemoverTool>("CottonTool", "CottonTool");
        BloodClot a = Clot("ClotA"), b = Clot("ClotB");
        Engine.Run(0.02f);
        cotton.ObjectBeginDrag();
        // Finishing both clots back to back still advances only one step, to 6.
        Swab(cotton, a, 11);
        Swab(cotton, b, 11);
        Engine.Run(2.0f);
        Assert.Equal(6, m.objectToolCount);
    }

    [Fact]
    public void J31_Laser_FlickersWithSoundWhileOnTheTumor_ReleaseSendsItHome_ToolProcessedStep7()
    {
        Scene(6);
        var laser = Tool<TumorLaserTool>("LaserTool");
        var tumor = Target("TumorCollider");
        Engine.Run(0.02f);
        // While the laser is on the tumor, its sound plays and its sprite alternates between two
        // frames, both of which appear within six slices.
        Drop(laser, tumor);
        Assert.True(snd._laser.isPlaying);
        var seen = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 6; i++)
        {
            Engine.Run(0.02f);
            seen.Add(Sprite(laser));
        }
        Assert.Equal(new[] { "Tumor_gameplay/laser_1", "Tumor_gameplay/laser_2" }, seen.OrderBy(s => s));
        // Leaving the tumor stops the sound and the sprite stops changing.
        Engine.Part(laser.gameObject, tumor);
        Assert.False(snd._laser.isPlaying);
        Engine.Run(0.1f);
        string still = Sprite(laser);
        Engine.Run(0.2f);
        Assert.Equal(still, Sprite(laser));

        Engine.Touch(laser.gameObject, tumor);
        Engine.Run(0.02f);
        // Releasing on the tumor sends the laser home with the tray sprite but does not advance
        // the step.
        laser.ObjectPointerUp();
        Engine.Run(0.42f);
        Home(laser);
        Assert.Equal("Tumor_gameplay/Tray_tool/laser", Sprite(laser));
        Assert.Equal(6, m.objectToolCount);

        Drop(laser, tumor);
        // ToolProcessed advances to 7, plays the done sound and keeps the laser silent. The laser
        // returns home with the tray sprite within about 2 s.
        laser.ToolProcessed();
        Assert.Equal(7, m.objectToolCount);
        Assert.True(Logged("AudioSource _doneEffect: play"));
        Assert.False(snd._laser.isPlaying);
        Engine.Run(2.02f);
        Home(laser);
        Assert.Equal("Tumor_gameplay/Tray_tool/laser", Sprite(laser));
    }

    [Fact]
    public void J32_FlapBack_PickedFromTheTray_SettlesOnTheHead_SewColliderThenStep10()
    {
        Scene(9);
        // Step 9 starts with the flap hidden. The tray is given its tag, a trigger collider and
        // its tray component.
        m.khaalGO.SetActive(false);
        var tw = Tool<TumorTweezerBar3>("TweezerToolBar3", "TweezerToolBar3");
        var tray = tw.khaalCollectTrayGO;
        tray.tag = "KhaalCollectTray";
        tray.AddComponent<BoxCollider2D>().isTrigger = true;
        var flapTray = Wire(tray.AddComponent<TumorKhaalCollectTray>());
        flapTray.khaalTray.SetActive(true);
        var head = Target("KhaalCollider");
        Engine.Run(0.02f);
        // Dropping on the head with nothing picked leaves the flap hidden.
        Drop(tw, head);
        Assert.False(m.khaalGO.activeSelf);
        // Touching the tray picks up the flap: the tweezer sprite changes, the skin sound plays
        // and the flap leaves the tray.
        Engine.Touch(tw.gameObject, tray);
        Assert.Equal("BrainSurgery/tweezer-1", Sprite(tw));
        Assert.True(Logged("AudioSource _skin: play"));
        Assert.False(flapTray.khaalTray.activeSelf);

        // Placing the flap on the head shows it, and it has grown to 1.15 by 0.2 s. Step 10 comes
        // by about 1.02 s, the sew collider appears in the next slice, and the tray has moved out
        // to x 830.
        Engine.Touch(tw.gameObject, head);
        Assert.True(m.khaalGO.activeSelf);
        Engine.Run(0.2f);
        Assert.Equal(1.15f, m.khaalGO.transform.localScale.x, 3);
        Engine.Run(0.82f);
        Assert.Equal(10, m.objectToolCount);
        Assert.False(m.headSewColliderGO.activeSelf);
        Engine.Run(0.06f);
        Assert.True(m.headSewColliderGO.activeSelf);
        At(830, 0, tray);
        Engine.Run(1.0f);
        Home(tw);
    }

    [Fact]
    public void J32_KhaalCollectTray_TweezerToolShowsTheFlapAndSlidesOutAfterTwoSeconds()
    {
        // A TweezerTool touch shows the flap. The tray stays at x 0 for about 2 s and is out at
        // 830 about 1 s later.
        var tray = Target("KhaalCollectTray");
        var flapTray = Wire(tray.AddComponent<TumorKhaalCollectTray>());
        var tweezer = Target("TweezerTool");
        Engine.Run(0.02f);
        Engine.Touch(tweezer, tray);
        Assert.True(flapTray.khaalTray.activeSelf);
        Engine.Run(1.98f);
        At(0, 0, tray);
        Engine.Run(1.04f);
        At(830, 0, tray);
    }

    [Fact]
    public void J33_Sewing_SixteenStitches_Step11_StitchesRemoved_DonePopupAndAd_PopUpButtonLoadsSelection()
    {
        Scene(10);
        var sew = Tool<TumorSewTool>("SewTool", "SewTool");
        // Sixteen targets start with their images off, one for each stitch.
        var targets = Enumerable.Range(0, 16).Select(i =>
        {
            var t = Target("SewCollider", "Sew" + i);
            t.AddComponent<Image>().enabled = false;
            return Wire(t.AddComponent<SewCollider>());
        }).ToArray();
        Engine.Run(0.02f);
        for (int i = 0; i < 16; i++)
        {
            // Each drop shows the sewing, turns on that target's image and hides its hint. A drag
            // during the stitch does not turn the collider on, and 1.72 s passes between drops.
            Drop(sew, targets[i].gameObject);
            Assert.True(sew.sewingGO.activeSelf);
            Assert.True(targets[i].GetComponent<Image>().enabled);
            Assert.False(targets[i].hintGO.activeSelf);
            sew.ObjectBeginDrag();
            Assert.False(sew.GetComponent<BoxCollider2D>().enabled);
            if (i < 15) Engine.Run(1.72f);
        }
        // The sixteenth stitch sets step 11, and the timer shows 1.72 s later.
        Assert.Equal(11, m.objectToolCount);
        Assert.False(m.timerParent.activeSelf);
        Engine.Run(1.72f);
        Assert.True(m.timerParent.activeSelf);
        // The stitches go one at a time: the first by 6 s later, the second 0.2 s after that and
        // the third 0.4 s after that. By 2 s more the done popup is shown, placement 4 is asked
        // for and the timer sits at x -506.
        Engine.Run(6.0f);
        Assert.False(m.stitchesGO[0].activeSelf);
        Assert.True(m.stitchesGO[1].activeSelf);
        Engine.Run(0.2f);
        Assert.False(m.stitchesGO[1].activeSelf);
        Engine.Run(0.4f);
        Assert.False(m.stitchesGO[2].activeSelf);
        Assert.False(m.popUpDone.activeSelf);
        Engine.Run(2.0f);
        At(-506, 0, m.timer);
        Assert.True(m.popUpDone.activeSelf);
        Assert.True(Logged("ConsoliAds: interstitial placement 4"));

        // The popup button loads SelectionScreen and sets Exit.stopAtLoading.
        m.PopUpButton();
        Engine.Run(0.02f);
        Assert.Equal("SelectionScreen", SceneManager.GetActiveScene().name);
        Assert.True(Exit.stopAtLoading);
    }
}
