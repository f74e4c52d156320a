using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BrainSurgeryTests : GameTest
{
    // Records each circle the trimmer stamps (the first is the template).
    class Stamp : MonoBehaviour
    {
        /// <summary>
        /// Static, so entries would otherwise carry over from one test to the next; Trimmer clears
        /// it before the template circle gets its Stamp.
        /// </summary>
        internal static readonly List<Transform> All = new List<Transform>();
        void Awake() => All.Add(transform);
    }

    /// <summary>
    /// The tray slot most tools rest in; comparing a tool's localPosition with it shows that the
    /// tool went home.
    /// </summary>
    static readonly Vector3 Slot = new Vector3(200, -400);
    BrainSurgeryManager m;
    /// <summary>
    /// bar is the tray that resting tools sit under, and hand is the parent a held piece stays
    /// under (J19 checks this); head and segs exist only after Path().
    /// </summary>
    GameObject bar, hand, head;
    GameObject[] segs;
    MarkerKnifeManager mk;

    // The BrainSurgery scene's manager at a step, with the objects as the earlier steps leave them.
    void Scene(int step)
    {
        MainCamera();
        MyUtils.SetBool(MyConstants.SFX_KEY_SOUND, true);
        Scenes.Sound();
        Scenes.With<AdsController>("AdsController");
        Scenes.FadeImage();
        m = Scenes.With<BrainSurgeryManager>("BrainSurgeryManager");
        // Writing the step directly lets a test start at its step without playing the ones before,
        // so each field below gets only the objects that step needs.
        m.objectToolCount = step;
        m.foldedKhaalLocation = "BrainSurgery/folded";
        m.unFoldedKhaalLocation = "BrainSurgery/unfolded";
        m.khaalGO = Img("Khaal");
        m.headLaaliGO = Target("HeadLaali");
        // Blink shown and closed eyes hidden is the reverse of what the manager sets after the
        // injection (J15), so each swap can be seen.
        m.eyeBlinkGO = Make("EyeBlink", active: false);
        m.eyeCloseGO = Make("EyeClose");
        m.bar1 = Make("Bar1");
        // bar1 starts below, at y -300, so J13 can see the manager raise it to 0 while bar2 and
        // bar3 end at -300.
        m.bar1.transform.localPosition = new Vector3(0, -300);
        m.bar2 = Make("Bar2");
        m.bar3 = Make("Bar3");
        m.bottomBarItems = Enumerable.Range(0, 12).Select(i => Img("Item" + i)).ToArray();
        // Every pulse starts off; J13 shows the manager turning on only the item for the current
        // step (item 1 at step 1).
        foreach (GameObject item in m.bottomBarItems) item.AddComponent<TweenScale>().enabled = false;
        m.characterForHeadZoom = Make("Character");
        m.popUpDone = Make("PopUpDone", active: false);
        // The timer sits under a hidden parent; J25 expects the parent to show once the last
        // stitch is done.
        m.timerParent = Make("TimerParent", active: false);
        m.timer = Make("Timer", parent: m.timerParent);
        m.cutImage = Make("Cut");
        bar = Make("Tray");
        hand = Make("Moveable");
    }

    static GameObject Img(string name) => Scenes.With<Image>(name).gameObject;

    /// <summary>
    /// Counts the log lines a source writes when it plays, so a repeat touch that plays nothing
    /// leaves the count unchanged.
    /// </summary>
    static int Played(string source) => Engine.Log.Count(l => l == "AudioSource " + source + ": play");

    static Vector3 V(float x, float y) => new Vector3(x, y, 0);

    // A tool resting in its tray slot, tagged with its class name, with a trigger collider.
    T Tool<T>(string tag, Vector3 slot) where T : Component, new()
    {
        GameObject go = Make(tag, tag, bar);
        go.transform.localPosition = slot;
        go.AddComponent<Image>();
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        T tool = go.AddComponent<T>();
        // GetField finds only public fields, and ?. skips the set for a tool class that declares
        // no such field.
        typeof(T).GetField("moveableParent")?.SetValue(tool, hand);
        typeof(T).GetField("stationaryParent")?.SetValue(tool, bar);
        return tool;
    }

    /// <summary>
    /// dynamic calls the handler by name on whichever tool class is passed. The pointer is set
    /// first because the tool follows it, as J18's drag landing at (400, 20) shows.
    /// </summary>
    static void Pick(dynamic tool, float x = 0, float y = 0)
    {
        Input.mousePosition = V(x, y);
        tool.ObjectBeginDrag();
    }

    static void Drag(dynamic tool, float x, float y)
    {
        Input.mousePosition = V(x, y);
        tool.ObjectDrag();
    }

    TrimmerTool Trimmer(out GameObject[] patches)
    {
        var t = Tool<TrimmerTool>("TrimmerTool", Vector3.zero);
        t.gameObject.AddComponent<SpriteRenderer>();
        t.gameObject.AddComponent<TweenScale>().enabled = false;
        Stamp.All.Clear();
        // The template circle gets the Stamp before any clone exists, so it becomes entry 0 of
        // Stamp.All.
        t.circleGO = Make("Circle");
        t.circleGO.AddComponent<Stamp>();
        t.circleParent = Make("Circles");
        t.bgForMasking = Make("MaskBg");
        t.bottomGOForMasking = Make("MaskBottom");
        t.maskingParentGO = Make("Masking");
        t.hairParticle = Make("HairParticle", active: false);
        t.maskHairGO = Make("MaskHair");
        t.maskHairGO.AddComponent<SpriteRenderer>();
        // Three patches match a count of 3; the short J14 test touches only two, and nothing
        // fades.
        t.collidersCount = 3;
        patches = Enumerable.Range(0, 3).Select(i => Target("MaskCollider", "Patch" + i)).ToArray();
        foreach (GameObject p in patches) p.AddComponent<MaskColliders>();
        return t;
    }

    InjectionTool Injection()
    {
        var t = Tool<InjectionTool>("InjectionTool", Slot);
        t.moveableInjection = Make("MoveableInjection", active: false);
        t.stationaryInjecion = Make("StationaryInjection");
        t.syrumGO = Img("Syrum");
        t.injectionHandle = Make("Handle");
        t.finishParticle = Make("InjectionParticle", active: false);
        return t;
    }

    T Steered<T>(string tag) where T : Component, new()
    {
        T t = Tool<T>(tag, Slot);
        // These tools are steered by Rigidbody2D velocity, so the box collider is made solid. With
        // Speed 100, an axis of 0.5 becomes a velocity of 50 in Steer.
        t.GetComponent<BoxCollider2D>().isTrigger = false;
        t.gameObject.AddComponent<Rigidbody2D>();
        var circle = t.gameObject.AddComponent<CircleCollider2D>();
        circle.isTrigger = true;
        circle.enabled = false;
        t.gameObject.AddComponent<Animator>();
        dynamic d = t;
        d.Speed = 100f;
        d.childMarkerGO = Make(tag + "Art", parent: t.gameObject, active: false);
        d.joystick = Make(tag + "Joystick");
        return t;
    }

    // The head, the 37 path segments and their manager, with both tools.
    void Path()
    {
        mk = Scenes.With<MarkerKnifeManager>("MarkerKnifeManager");
        mk.markerTool = Steered<MarkerTool>("MarkerTool").gameObject;
        mk.knifeTool = Steered<KnifeTool>("KnifeTool").gameObject;
        mk.markerMarkGO = Img("MarkerMark");
        mk.knifeMarkGO = Img("KnifeMark");
        mk.katrayGO = Img("Katray");
        // An Image from Img starts full (J15's untouched syringe reads 1), so both marks and the
        // tray are emptied here.
        foreach (GameObject go in new[] { mk.markerMarkGO, mk.knifeMarkGO, mk.katrayGO }) go.GetComponent<Image>().fillAmount = 0;
        head = Make("Head", "MarkerKnifeCollider");
        head.AddComponent<BoxCollider2D>();
        // Thirty-seven segments, each reporting crossings to the same manager.
        segs = Enumerable.Range(0, 37).Select(i => Target("Untagged", "Segment" + i)).ToArray();
        foreach (GameObject s in segs) s.AddComponent<MarkerKnifeCollider>().markerKnifeManagerGO = mk.gameObject;
    }

    void Cross(GameObject tool, int from, int to)
    {
        // Touches segments from through to - 1 in order, so Cross(go, 16, 26) crosses ten of them.
        for (int i = from; i < to; i++) Engine.Touch(tool, segs[i]);
    }

    // Places the tool on the head, steers it, taps it and crosses 34 segments (fill 0.85).
    void Steer(dynamic tool, Image mark)
    {
        GameObject go = tool.gameObject;
        Transform art = ((GameObject)tool.childMarkerGO).transform;
        var anim = go.GetComponent<Animator>();
        Pick(tool, -100, 10);
        // Touching the head locks the tool at (-157, 0), not at the pointer position (-100, 10).
        Engine.Touch(go, head);
        Assert.Equal(V(-157, 0), go.transform.localPosition);
        Assert.True(art.gameObject.activeSelf);
        Input.SetAxis("Horizontal", 0.5f);
        Input.SetAxis("Vertical", -0.25f);
        Engine.Run(0.1f);
        // Axes (0.5, -0.25) times Speed 100 give a velocity of (50, -25), so 0.1 s moves x by 50 ×
        // 0.1 = 5, from -157 to -152.
        Assert.Equal(new Vector2(50, -25), go.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(-152, go.transform.localPosition.x, 3);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Engine.Run(0.02f);
        // Two quick taps set only Tap1. After 2 s the next tap sets Tap2 and clears Tap1.
        tool.ObjectPointerDown();
        tool.ObjectPointerDown();
        Assert.True(anim.GetBool("Tap1") && !anim.GetBool("Tap2"));
        Engine.Run(2f);
        tool.ObjectPointerDown();
        Assert.True(anim.GetBool("Tap2") && !anim.GetBool("Tap1"));
        // Crossing segment 0 twice counts once. At 0.025 per segment, 34 segments give 34 × 0.025
        // = 0.85.
        Cross(go, 0, 1);
        Cross(go, 0, 1);
        Assert.Equal(0.025f, mark.fillAmount, 4);
        // After each run of crossings that ends at upTo[k] (16, 26, 34), the tool's art must have
        // turned to turns[k] degrees about z.
        float[] turns = { 109, 0, 41 };
        int[] upTo = { 16, 26, 34 };
        for (int k = 0; k < 3; k++)
        {
            // The first run starts at 1 because segment 0 was already crossed above.
            Cross(go, k == 0 ? 1 : upTo[k - 1], upTo[k]);
            Engine.Run(0.25f);
            Assert.Equal(turns[k], art.localRotation.eulerAngles.z, 3);
        }
        Assert.Equal(0.85f, mark.fillAmount, 3);
    }

    KhaalCollectTray Trays()
    {
        var skull = Target("SkullCollectTray").AddComponent<SkullCollectTray>();
        // Both trays wait off to the side at x 830; J18 and J23 expect the game to slide them to 0
        // when their step needs them.
        skull.transform.localPosition = V(830, 0);
        skull.bloodCollider = Make("Blood", active: false);
        skull.hintForBlood = Make("BloodHint", active: false);
        var tray = Target("KhaalCollectTray").AddComponent<KhaalCollectTray>();
        tray.transform.localPosition = V(830, 0);
        tray.khaalTray = Make("KhaalInTray", active: false);
        tray.skullCollectTrayGO = skull.gameObject;
        return tray;
    }

    BloodCollider Blood()
    {
        var b = Target("BloodCollider").AddComponent<BloodCollider>();
        b.bloodGO = Img("BloodImage");
        b.finishParticle = Make("BloodParticle", active: false);
        b.cottonTool = Tool<CottonTool>("CottonTool", Slot).gameObject;
        b.steelCapGO = Make("SteelCap", active: false);
        b.bloodHint = Make("BloodHint");
        return b;
    }

    /// <summary>
    /// At step 1, checked a frame in: the flap shows unfolded, only item 1 pulses, and the eyes are
    /// open.
    /// </summary>
    [Fact]
    public void J13_SceneStart_ShowsUnfoldedFlapPulsesToolOpensEyesSlidesBarsAndZoomsOnZX()
    {
        Scene(1);
        Engine.Run(0.02f);
        Assert.Equal("BrainSurgery/unfolded", m.khaalGO.GetComponent<Image>().sprite.name);
        Assert.True(m.bottomBarItems[1].GetComponent<TweenScale>().enabled);
        Assert.False(m.bottomBarItems[2].GetComponent<TweenScale>().enabled);
        Assert.True(m.eyeBlinkGO.activeSelf);
        Assert.False(m.eyeCloseGO.activeSelf);
        // By about 1.9 s bar1 has risen from -300 to 0, while bar2 and bar3 sit at -300.
        Engine.Run(1.9f);
        Assert.Equal(V(0, 0), m.bar1.transform.localPosition);
        Assert.Equal(V(0, -300), m.bar2.transform.localPosition);
        Assert.Equal(V(0, -300), m.bar3.transform.localPosition);
        Transform head = m.characterForHeadZoom.transform;
        // A key counts for one frame only. Z zooms the head to scale 1.8 at (83, -254) within
        // about 1 s, and X then restores scale 1 at the origin.
        Input.PressKey(KeyCode.Z);
        Engine.Run(1.05f);
        Assert.Equal(new Vector3(1.8f, 1.8f, 1.8f), head.localScale);
        Assert.Equal(V(83, -254), head.localPosition);
        Input.PressKey(KeyCode.X);
        Engine.Run(1.05f);
        Assert.Equal(new Vector3(1, 1, 1), head.localScale);
        Assert.Equal(V(0, 0), head.localPosition);
    }

    [Fact]
    public void J14_Shaving_StampsCirclesCountsPatchesAndOnReleaseFadesTheHairAndHidesTheMask()
    {
        Scene(1);
        TrimmerTool t = Trimmer(out GameObject[] patches);
        GameObject image = Target("MaskImage");
        Engine.Run(2.1f);
        // Mouse down, then a touch on the mask image, starts the hair particle and plays the
        // trimmer sound once.
        t.OnMouseDown();
        Engine.Touch(t.gameObject, image);
        Assert.True(t.hairParticle.activeSelf);
        Assert.Equal(1, Played("_hairTrimmer"));
        for (int i = 0; i < 3; i++)
        {
            // Each patch gets two drags at one pointer position (x 0, 10 or 20, y 5) before the
            // tool touches it.
            Input.mousePosition = V(10 * i, 5);
            t.OnMouseDrag();
            t.OnMouseDrag();
            Engine.Touch(t.gameObject, patches[i]);
        }
        // Destroy is queued, so a frame must run before the touched patches read false.
        Engine.Run(0.02f);
        Assert.All(patches, p => Assert.False((bool)p));
        // The template plus three stamps, one for each pointer position. The last stamp sits at
        // the last x, 20, with y 5.7 against the pointer's 5.
        Assert.Equal(4, Stamp.All.Count);
        Assert.Equal(20f, Stamp.All[3].position.x);
        Assert.Equal(5.7f, Stamp.All[3].position.y, 4);
        Assert.Same(t.circleParent.transform, Stamp.All[3].parent);
        // After release the trimmer is back at (0, 0) within 0.3 s and the hair has faded by 1.2
        // s. The masking objects are hidden only about 1.1 s later, once the fade image is up.
        t.OnMouseUp();
        Engine.Run(0.3f);
        Assert.Equal(Vector3.zero, t.transform.localPosition);
        Engine.Run(0.9f);
        Assert.True(t.maskHairGO.GetComponent<SpriteRenderer>().color.a < 0.01f);
        Assert.True(t.maskingParentGO.activeSelf);
        Engine.Run(1.1f);
        Image fade = Object.FindObjectOfType<Fade>().GetComponent<Image>();
        Assert.True(fade.enabled && fade.color.a > 0.9f);
        Assert.False(t.bgForMasking.activeSelf || t.bottomGOForMasking.activeSelf || t.maskingParentGO.activeSelf);
        Assert.Equal(1, Played("_doneEffect"));
    }

    [Fact]
    public void J14_Shaving_ReleaseShortOfTheCountFadesNothing()
    {
        Scene(1);
        TrimmerTool t = Trimmer(out GameObject[] patches);
        Engine.Run(0.02f);
        t.OnMouseDown();
        // Two of three patches: even after 3 s, release fades nothing and logs no "Trimmed".
        Engine.Touch(t.gameObject, patches[0]);
        Engine.Touch(t.gameObject, patches[1]);
        t.OnMouseUp();
        Engine.Run(3f);
        Assert.Equal(1f, t.maskHairGO.GetComponent<SpriteRenderer>().color.a);
        Assert.True(t.bgForMasking.activeSelf && t.maskingParentGO.activeSelf);
        Assert.False(Logged("Trimmed"));
    }

    [Fact]
    public void J15_Injection_LocksOnHeadEmptiesInTenStepsClosesEyesReturnsAndStepTwo()
    {
        Scene(1);
        InjectionTool t = Injection();
        Engine.Run(0.02f);
        // Picking shows the moving syringe art.
        Pick(t, -60, -90);
        Assert.True(t.moveableInjection.activeSelf);
        Engine.Touch(t.gameObject, m.headLaaliGO);
        // The tool locks on the head at (-57, -87), three units from the pointer (-60, -90).
        Assert.Equal(V(-57, -87), t.transform.localPosition);
        t.ObjectPointerDown();
        Assert.Equal(1, Played("_injection"));
        // Within 1.8 s the syringe is empty, the handle is at y 60 and the eyes are closed, yet
        // the step is still 1.
        Engine.Run(1.8f);
        Assert.Equal(0f, t.syrumGO.GetComponent<Image>().fillAmount, 4);
        Assert.Equal(60f, t.injectionHandle.transform.localPosition.y, 3);
        Assert.True(m.eyeCloseGO.activeSelf && !m.eyeBlinkGO.activeSelf);
        Assert.True(t.finishParticle.activeSelf);
        Assert.Equal(1, m.objectToolCount);
        // Within 4 more seconds step 2 begins, and the tool is back under the tray in its slot
        // with its resting art shown.
        Engine.Run(4f);
        Assert.Equal(2, m.objectToolCount);
        Assert.Same(bar.transform, t.transform.parent);
        Assert.Equal(Slot, t.transform.localPosition);
        Assert.True(t.stationaryInjecion.activeSelf && !t.moveableInjection.activeSelf);
    }

    [Fact]
    public void J15_Injection_TapBeforeItLocksDoesNothing()
    {
        Scene(1);
        InjectionTool t = Injection();
        Engine.Run(0.02f);
        Pick(t, -60, -90);
        // Without a head touch, the tap plays no injection sound and drains nothing, even after 6
        // s.
        t.ObjectPointerDown();
        Engine.Run(6f);
        Assert.Equal(0, Played("_injection"));
        Assert.Equal(1f, t.syrumGO.GetComponent<Image>().fillAmount);
        Assert.Equal(1, m.objectToolCount);
    }

    [Fact]
    public void J15_Injection_IgnoresDragsAtAnotherStep()
    {
        Scene(2);
        InjectionTool t = Injection();
        Engine.Run(0.02f);
        // At step 2 the injection is not due, so the drag leaves it in its slot.
        Pick(t, 5, 5);
        Drag(t, 9, 9);
        Assert.Equal(Slot, t.transform.localPosition);
    }

    [Fact]
    public void J16_Marker_SteeredAlongThePathFillsTheMarkTurnsAndReturnsAtStepThree()
    {
        Scene(2);
        Path();
        Engine.Run(0.02f);
        var marker = mk.markerTool.GetComponent<MarkerTool>();
        Image mark = mk.markerMarkGO.GetComponent<Image>();
        Steer(marker, mark);
        // The last three segments (34 to 36) take the fill to 1. The knife mark stays empty and
        // the joystick hides at once.
        Cross(marker.gameObject, 34, 37);
        Assert.Equal(1f, mark.fillAmount);
        Assert.Equal(0f, mk.knifeMarkGO.GetComponent<Image>().fillAmount);
        Assert.False(marker.joystick.activeSelf);
        // Step 3 begins after about 1 s, and the marker is home about a second later.
        Engine.Run(1.05f);
        Assert.Equal(3, m.objectToolCount);
        Engine.Run(1f);
        Assert.Same(bar.transform, marker.transform.parent);
        Assert.Equal(Slot, marker.transform.localPosition);
    }

    [Fact]
    public void J17_Knife_CutsThePathWithTheTrayReturnsAtStepFourAndFoldsTheFlap()
    {
        Scene(3);
        Path();
        Engine.Run(0.02f);
        var knife = mk.knifeTool.GetComponent<KnifeTool>();
        Image mark = mk.knifeMarkGO.GetComponent<Image>();
        Steer(knife, mark);
        // The tray fill follows the knife mark: 0.85 after the same 34 segments.
        Assert.Equal(0.85f, mk.katrayGO.GetComponent<Image>().fillAmount, 3);
        Cross(knife.gameObject, 34, 37);
        Assert.Equal(1f, mark.fillAmount);
        // The flap still shows unfolded when the cut completes, and turns to folded only as step 4
        // begins.
        Assert.Equal("BrainSurgery/unfolded", m.khaalGO.GetComponent<Image>().sprite.name);
        Engine.Run(1.05f);
        Assert.Equal(4, m.objectToolCount);
        Assert.Equal("BrainSurgery/folded", m.khaalGO.GetComponent<Image>().sprite.name);
        Engine.Run(1f);
        Assert.Equal(Slot, knife.transform.localPosition);
        Assert.Equal(new Vector3(1, 1, 1), m.khaalGO.transform.localScale);
    }

    [Fact]
    public void J16_J25_Tools_IgnoreDragsBeforeTheirStep()
    {
        Scene(1);
        Path();
        // Path() is needed because marker and knife come from its manager. At step 1 none of these
        // six is due, so every pick and drag must leave the tool in the tray at Slot.
        var tools = new Component[] { mk.markerTool.GetComponent<MarkerTool>(), mk.knifeTool.GetComponent<KnifeTool>(),
            Tool<CottonTool>("CottonTool", Slot), Tool<SteelCapTool>("SteelCapTool", Slot), Tool<ScrewTool>("ScrewTool", Slot),
            Tool<SewTool>("SewTool", Slot) };
        Engine.Run(0.02f);
        foreach (Component t in tools)
        {
            Pick(t, 5, 5);
            Drag(t, 9, 9);
            Assert.Same(bar.transform, t.transform.parent);
            Assert.Equal(Slot, t.transform.localPosition);
        }
    }

    [Fact]
    public void J18_Tweezer_LiftsTheFlapIntoTheTrayStepFiveThenTheSkullTrayAndZoom()
    {
        Scene(4);
        KhaalCollectTray tray = Trays();
        var t = Tool<TweezerTool>("TweezerTool", Slot);
        t.khaalCollectTrayGO = tray.gameObject;
        t.cutKnifeGO = Make("CutKnife");
        t.markerMarkGO = Make("MarkerMark");
        t.cut1GO = Make("Cut1");
        Engine.Run(0.02f);
        Image flap = m.khaalGO.GetComponent<Image>();
        // The sprite is cleared so that the later "unfolded" check can pass only if the tweezer
        // sets it again.
        flap.sprite = null;
        Pick(t);
        // Touching the head lifts the flap: the flap and head outline hide, and the tweezer shows
        // its holding sprite.
        Engine.Touch(t.gameObject, m.headLaaliGO);
        Assert.False(m.khaalGO.activeSelf || m.headLaaliGO.activeSelf);
        Assert.Equal("BrainSurgery/tweezer-1", t.GetComponent<Image>().sprite.name);
        // About 2 s later the flap tray has slid from x 830 to 0.
        Engine.Run(2.05f);
        Assert.Equal(Vector3.zero, tray.transform.localPosition);
        // The drag moves the tweezer to the pointer's world position.
        Drag(t, 400, 20);
        Assert.Equal(V(400, 20), t.transform.position);
        Engine.Touch(t.gameObject, tray.gameObject);
        Assert.True(tray.khaalTray.activeSelf);
        Engine.Run(1.05f);
        // Step 5 begins about 1 s after the drop, and the cut and marker marks are hidden.
        Assert.Equal(5, m.objectToolCount);
        Assert.Equal("BrainSurgery/unfolded", flap.sprite.name);
        Assert.False(t.cut1GO.activeSelf || t.cutKnifeGO.activeSelf || t.markerMarkGO.activeSelf);
        // After 3 s more: the tweezer is home, the flap tray is back at 830, the skull tray is in
        // at 0 and the head is zoomed to 1.8.
        Engine.Run(3f);
        Assert.Equal(Slot, t.transform.localPosition);
        Assert.Equal(V(830, 0), tray.transform.localPosition);
        Assert.Equal(Vector3.zero, tray.skullCollectTrayGO.transform.localPosition);
        Assert.Equal(new Vector3(1.8f, 1.8f, 1.8f), m.characterForHeadZoom.transform.localScale);
    }

    [Fact]
    public void J19_SkullPieces_SnapBackUnlessInTheTrayAndTheSeventeenthSendsTheTrayAwayShowsBloodAndBarTwo()
    {
        Scene(5);
        var skull = Trays().skullCollectTrayGO.GetComponent<SkullCollectTray>();
        // The skull tray in place and the head zoomed, as J18 leaves them.
        skull.transform.localPosition = Vector3.zero;
        m.characterForHeadZoom.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
        // Seventeen pieces, each in its own slot (i, 50), so a snap back to a slot can be told
        // apart.
        CrackSkull[] pieces = Enumerable.Range(0, 17).Select(i => Tool<CrackSkull>("CrackSkull", V(i, 50))).ToArray();
        Engine.Run(0.02f);
        // A piece released away from the tray returns to its slot within about 1 s.
        Pick(pieces[0], 100, 100);
        Assert.Equal(1, Played("_removeSkullStiches"));
        Drag(pieces[0], 120, 90);
        Assert.Equal(V(120, 90), pieces[0].transform.position);
        pieces[0].ObjectEndDrag();
        Engine.Run(1.05f);
        Assert.Equal(V(0, 50), pieces[0].transform.localPosition);
        // Sixteen pieces dropped in the tray: each is picked at (30, 40), touched to it and
        // released.
        for (int i = 0; i < 16; i++)
        {
            Pick(pieces[i], 30, 40);
            Engine.Touch(pieces[i].gameObject, skull.gameObject);
            pieces[i].ObjectEndDrag();
        }
        // Piece 0 touches the tray again. If repeats counted, this would be the seventeenth and
        // show the blood, which stays hidden.
        Engine.Touch(pieces[0].gameObject, skull.gameObject);
        Engine.Run(3.1f);
        // A piece dropped in the tray stays at (30, 40) under hand rather than going back to its
        // slot.
        Assert.Equal(V(30, 40), pieces[0].transform.position);
        Assert.Same(hand.transform, pieces[0].transform.parent);
        Assert.Equal(Vector3.zero, skull.transform.localPosition);
        Assert.False(skull.bloodCollider.activeSelf);
        // The seventeenth piece sends the tray back to x 830, shows the blood and its hint, ends
        // the zoom and swaps bar2 in for bar1.
        Pick(pieces[16]);
        Engine.Touch(pieces[16].gameObject, skull.gameObject);
        Engine.Run(3.1f);
        Assert.Equal(V(830, 0), skull.transform.localPosition);
        Assert.True(skull.bloodCollider.activeSelf && skull.hintForBlood.activeSelf);
        Assert.Equal(new Vector3(1, 1, 1), m.characterForHeadZoom.transform.localScale);
        Assert.Equal(V(0, 0), m.bar2.transform.localPosition);
        Assert.Equal(V(0, -300), m.bar1.transform.localPosition);
    }

    [Fact]
    public void J20_Cotton_ElevenTouchesFadeAndHideTheBloodAndTheCottonReturnsLockedAtStepSix()
    {
        Scene(5);
        BloodCollider b = Blood();
        var c = b.cottonTool.GetComponent<CottonTool>();
        Engine.Run(0.02f);
        Pick(c);
        // Ten touches bring the blood's alpha to 0.5 and play ten sounds, but the blood, the hint
        // and step 5 remain.
        for (int i = 0; i < 10; i++) Engine.Touch(c.gameObject, b.gameObject);
        Assert.Equal(0.5f, b.bloodGO.GetComponent<Image>().color.a, 3);
        Assert.Equal(10, Played("_cottonSingle"));
        Assert.True(b.bloodGO.activeSelf && b.bloodHint.activeSelf);
        Assert.Equal(5, m.objectToolCount);
        // The eleventh touch hides the blood and hint, starts the particle and gives step 6 at
        // once.
        Engine.Touch(c.gameObject, b.gameObject);
        Assert.False(b.bloodGO.activeSelf || b.bloodHint.activeSelf);
        Assert.True(b.finishParticle.activeSelf);
        Assert.Equal(6, m.objectToolCount);
        Engine.Run(2.05f);
        Assert.Equal(Slot, c.transform.localPosition);
        // Back in its slot the cotton is locked: a further touch plays no sound, so the count
        // stays at 11.
        Engine.Touch(c.gameObject, b.gameObject);
        Assert.Equal(11, Played("_cottonSingle"));
    }

    [Fact]
    public void J21_SteelCap_OntoTheBloodShowsTheCapWithAPopAndStepSeven()
    {
        Scene(6);
        BloodCollider b = Blood();
        // The cap has its own slot, (50, -400), so its return is checked against a place no other
        // tool uses.
        var cap = Tool<SteelCapTool>("SteelCapTool", V(50, -400));
        Engine.Run(0.02f);
        Pick(cap);
        // The touch gives step 7 at once, plays one sound and hides the tool's image.
        Engine.Touch(cap.gameObject, b.gameObject);
        Assert.Equal(7, m.objectToolCount);
        Assert.Equal(1, Played("_puttingSkullBack"));
        Assert.False(cap.GetComponent<Image>().enabled);
        // At 0.16 s the cap shows enlarged past 1.1. It settles to 1 within 2 s more, by when the
        // tool is back and shown again.
        Engine.Run(0.16f);
        Assert.True(b.steelCapGO.activeSelf);
        Assert.True(b.steelCapGO.transform.localScale.x > 1.1f);
        Engine.Run(2f);
        Assert.Equal(new Vector3(1, 1, 1), b.steelCapGO.transform.localScale);
        Assert.Equal(V(50, -400), cap.transform.localPosition);
        Assert.True(cap.GetComponent<Image>().enabled);
        Assert.Equal(1, Played("_doneEffect"));
    }

    [Fact]
    public void J22_Screws_EachScrewShowsOnceAndTheSixthGivesStepEightAndTheDriverHint()
    {
        Scene(7);
        var t = Tool<ScrewTool>("ScrewTool", Slot);
        t.hintForScrewDriver = Make("DriverHint", active: false);
        GameObject[] screws = Enumerable.Range(0, 6).Select(i => Target("ScrewCollider", "Screw" + i)).ToArray();
        foreach (GameObject s in screws)
        {
            // Screw images start hidden; a touch must show them.
            s.AddComponent<Image>().enabled = false;
            s.AddComponent<Screw>();
        }
        Engine.Run(0.02f);
        Pick(t);
        // Picking the tool at step 7 stops item 7's pulse.
        Assert.False(m.bottomBarItems[7].GetComponent<TweenScale>().enabled);
        Engine.Touch(t.gameObject, screws[0]);
        Assert.True(screws[0].GetComponent<Image>().enabled);
        Assert.False(t.GetComponent<Image>().enabled);
        Engine.Run(2.05f);
        Assert.Equal(Slot, t.transform.localPosition);
        Assert.True(t.GetComponent<Image>().enabled);
        // Touching screw 0 again plays nothing, so there is one _screws play so far.
        Pick(t);
        Engine.Touch(t.gameObject, screws[0]);
        Assert.Equal(1, Played("_screws"));
        // The step stays 7 through screws 1 to 5. Showing the sixth screw gives step 8 and the
        // driver hint.
        for (int i = 1; i < 6; i++)
        {
            Assert.Equal(7, m.objectToolCount);
            Pick(t);
            Engine.Touch(t.gameObject, screws[i]);
        }
        Assert.Equal(6, Played("_screws"));
        Assert.True(screws.All(s => s.GetComponent<Image>().enabled));
        Assert.Equal(8, m.objectToolCount);
        Assert.True(t.hintForScrewDriver.activeSelf);
    }

    [Fact]
    public void J23_Screwdriver_DrillsEachScrewInPlaceAndTheSixthGivesStepNineTheFlapTrayAndAttachArea()
    {
        Scene(8);
        KhaalCollectTray tray = Trays();
        var t = Tool<ScrewDriverTool>("ScrewDriverTool", Slot);
        t.khaalCollectTrayGO = tray.gameObject;
        t.headKhaalAttachGO = Make("HeadKhaalAttach", active: false);
        ScrewDriverCollider[] cols = Enumerable.Range(1, 6)
            .Select(i => Target("ScrewDriverCollider", "ScrewDriverCollider" + i).AddComponent<ScrewDriverCollider>()).ToArray();
        foreach (ScrewDriverCollider c in cols)
        {
            c.screwGO = Make("Screw");
            var spin = c.screwGO.AddComponent<TweenRotation>();
            spin.enabled = false;
            // A duration of 10 outlasts the test's 3.25 s wait, so the spin cannot run its full
            // course before the check.
            spin.duration = 10;
            spin.to = new Vector3(0, 0, -300);
            c.hint = Make("Hint");
        }
        // Where the driver is expected to stand at each screw, in order.
        Vector3[] spots = { V(85, -45), V(61.13f, -165.69f), V(-91, -265), V(-110, -257.99f), V(-125.7f, -126.3f), V(6, -13) };
        Engine.Run(0.02f);
        for (int i = 0; i < 6; i++)
        {
            var spin = cols[i].screwGO.GetComponent<TweenRotation>();
            Pick(t);
            Engine.Touch(t.gameObject, cols[i].gameObject);
            // Each screw is touched twice but drills once, so the drill count is i + 1.
            Engine.Touch(t.gameObject, cols[i].gameObject);
            Assert.Equal(i + 1, Played("_screwDrill"));
            Assert.Equal(spots[i], t.transform.localPosition);
            Assert.True(spin.enabled);
            Assert.False(cols[i].hint.activeSelf);
            // Mid-drill the driver is rescaled and the screw turned. About 3.25 s after the touch
            // the spin is off.
            Engine.Run(1.5f);
            Assert.NotEqual(new Vector3(1, 1, 1), t.transform.localScale);
            Assert.NotEqual(0f, cols[i].screwGO.transform.localRotation.eulerAngles.z);
            Engine.Run(1.75f);
            Assert.False(spin.enabled);
            if (i < 5)
            {
                // On its way back the driver passes over the next screw without counting it.
                Engine.Touch(t.gameObject, cols[i + 1].gameObject);
                Assert.True(cols[i + 1].hint.activeSelf);
            }
            Assert.Equal(i < 5 ? 8 : 9, m.objectToolCount);
        }
        // After the sixth screw the driver goes home, the flap tray comes in and the flap and the
        // attach area show.
        Engine.Run(1.05f);
        Assert.Equal(Slot, t.transform.localPosition);
        Assert.Equal(Vector3.zero, tray.transform.localPosition);
        Assert.True(tray.khaalTray.activeSelf && t.headKhaalAttachGO.activeSelf);
    }

    [Fact]
    public void J24_FlapBack_TweezerTakesTheFlapFromTheTrayPutsItOnTheHeadStepTenAndBarThree()
    {
        Scene(9);
        KhaalCollectTray tray = Trays();
        // The tray in and holding the flap, with the head's flap hidden, as J23 leaves them.
        tray.transform.localPosition = Vector3.zero;
        tray.khaalTray.SetActive(true);
        m.khaalGO.SetActive(false);
        GameObject attach = Target("HeadKhaalAttach");
        attach.AddComponent<HeadKhaalAttach>();
        var t = Tool<TweezerToolBar2>("TweezerToolBar2", Slot);
        t.khaalCollectTrayGO = tray.gameObject;
        t.khaalGO = m.khaalGO;
        t.headSewKhaal = Make("HeadSewKhaal", active: false);
        Engine.Run(0.02f);
        Pick(t);
        // Touching the attach area before taking the flap does nothing.
        Engine.Touch(t.gameObject, attach);
        Assert.False(t.headSewKhaal.activeSelf);
        // Touching the tray takes the flap out of it and shows the holding sprite.
        Engine.Touch(t.gameObject, tray.gameObject);
        Assert.False(tray.khaalTray.activeSelf);
        Assert.Equal("BrainSurgery/tweezer-1", t.GetComponent<Image>().sprite.name);
        Engine.Run(1.05f);
        Assert.Equal(V(830, 0), tray.transform.localPosition);
        Drag(t, 50, 60);
        Assert.Equal(V(50, 60), t.transform.position);
        // Bringing the flap to the attach area shows the sewn flap at once.
        Engine.Touch(t.gameObject, attach);
        Assert.True(t.headSewKhaal.activeSelf);
        // Within 0.3 s the head's flap is back at scale 1. Step 10 follows about 0.75 s later.
        Engine.Run(0.3f);
        Assert.True(m.khaalGO.activeSelf);
        Assert.Equal(new Vector3(1, 1, 1), m.khaalGO.transform.localScale);
        Assert.Equal(9, m.objectToolCount);
        Engine.Run(0.75f);
        Assert.Equal(10, m.objectToolCount);
        // The tweezer is home, and bar3 replaces bars 1 and 2.
        Engine.Run(1.9f);
        Assert.Equal(Slot, t.transform.localPosition);
        Assert.Equal(V(0, 0), m.bar3.transform.localPosition);
        Assert.Equal(V(0, -300), m.bar1.transform.localPosition);
        Assert.Equal(V(0, -300), m.bar2.transform.localPosition);
        // Step 10 is not the tweezer's, so the drag leaves it in its slot.
        Pick(t, 9, 9);
        Drag(t, 9, 9);
        Assert.Equal(Slot, t.transform.localPosition);
    }

    [Fact]
    public void J25_Sewing_ThirteenStitchesThenTimerStitchRemovalDonePopupAdAndSelectionScreen()
    {
        Scene(10);
        var t = Tool<SewTool>("SewTool", Slot);
        t.sewingGO = Make("Sewing", active: false);
        GameObject hint = Make("SewHint");
        GameObject[] stitches = Enumerable.Range(0, 13).Select(i => Target("SewCollider", "Stitch" + i)).ToArray();
        foreach (GameObject s in stitches)
        {
            s.transform.localPosition = V(0, 20);
            s.AddComponent<Image>().enabled = false;
            s.AddComponent<SewCollider>().hintGO = hint;
        }
        m.stitchesGO = stitches;
        Engine.Run(0.02f);
        // The eyes are closed, as the injection left them, so the end can show them reopened.
        m.eyeBlinkGO.SetActive(false);
        m.eyeCloseGO.SetActive(true);
        for (int i = 0; i < 13; i++)
        {
            // Each stitch: picking and touching shows it, shows the sewing art and parks the tool
            // at (-25, -50). The art is gone within about 1.5 s. Step 11 comes with the
            // thirteenth.
            Pick(t);
            Engine.Touch(t.gameObject, stitches[i]);
            Assert.True(stitches[i].GetComponent<Image>().enabled);
            Assert.True(t.sewingGO.activeSelf && !hint.activeSelf);
            Assert.Equal(V(-25, -50), t.transform.localPosition);
            Engine.Run(1.55f);
            Assert.False(t.sewingGO.activeSelf);
            Assert.Equal(i < 12 ? 10 : 11, m.objectToolCount);
        }
        Assert.True(m.timerParent.activeSelf);
        // Twenty-six whooshes, two for each of the 13 stitches.
        Assert.Equal(26, Played("_popupWoosh"));
        // Six seconds on, only the first stitch is gone and _skin has played once, so stitches
        // come out one at a time.
        Engine.Run(6f);
        Assert.False(stitches[0].activeSelf);
        Assert.True(stitches[1].activeSelf);
        Assert.Equal(1, Played("_skin"));
        Engine.Run(1f);
        Assert.Equal(V(-506, 0), m.timer.transform.localPosition);
        // About 11.25 s after the last stitch (6 + 1 + 4.25), all 13 are out with 13 plays, and
        // the eyes are open. The popup is not yet shown.
        Engine.Run(4.25f);
        Assert.True(stitches.All(s => !s.activeSelf));
        Assert.Equal(13, Played("_skin"));
        Assert.True(m.eyeBlinkGO.activeSelf && !m.eyeCloseGO.activeSelf);
        Assert.False(m.popUpDone.activeSelf);
        // The popup shows about 2 s later, and the interstitial request for placement 4 is logged.
        Engine.Run(2f);
        Assert.True(m.popUpDone.activeSelf);
        Assert.True(Logged("ConsoliAds: interstitial placement 4"));
        // A scene load takes effect at the end of a frame, so a short run must pass before the
        // active scene reads SelectionScreen.
        m.PopUpButton();
        Engine.Run(0.02f);
        Assert.Equal("SelectionScreen", SceneManager.GetActiveScene().name);
        Assert.True(Exit.stopAtLoading);
    }
}
