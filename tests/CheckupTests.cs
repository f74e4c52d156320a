/*
 * Drives the checkup scene through its five steps: oxygen mask, thermometer, blood pressure cuff,
 * stethoscope, then the X-ray top. m.processedTool holds the current step. Build assembles the
 * scene objects by hand, and Add fills every public GameObject field by reflection. StartAt runs
 * one frame, then jumps to a later step. Drag and DragOnto simulate a pointer drag through the
 * tool's own begin and drag methods, then report a touch with a tagged trigger. Tests advance time
 * with Engine.Run and check positions, readings, faces, pulses and logged sounds.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CheckupTests : GameTest
{
    CheckupScreenManager m;
    SetExpression face;
    MachineTop top;
    OxygenMaskTool mask;
    ThermometerTool thermo;
    BpTool bp;
    StethoTool stetho;
    QuadHeartbeatAnimation quad;
    Image fade;
    /// <summary>
    /// moveable is the parent a tool is placed under while it is dragged, and bar is the parent it
    /// returns to; J08 and J11 check both.
    /// </summary>
    GameObject moveable, bar;

    // The CheckupScreen scene for a patient; toolsGO 1..4 are the tools, 5 the X-ray top.
    void Build(int patient)
    {
        MyUtils.SetInt(MyConstants.SELECTED_CHARACTER, patient);
        MyUtils.SetBool(MyConstants.SFX_KEY_SOUND, true);
        MainCamera();
        Scenes.Sound();
        fade = Scenes.FadeImage();
        face = Add<SetExpression>(Make("Face"));
        moveable = Make("Moveable");
        bar = Make("BottomBar");
        // Slot 0 is created but gets no tool component; slots 1 to 4 are the tools and 5 the X-ray
        // top.
        var tools = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            tools[i] = Make("Tool" + i, parent: bar);
            // x = 150 * i - 400 spaces the slots 150 apart, so slot 1 sits at -250 and slot 5 at
            // 350, all at y -450.
            tools[i].transform.localPosition = new Vector3(150 * i - 400, -450, 0);
            // Starts disabled, so Pulsing reports true only once the manager turns the pulse on.
            tools[i].AddComponent<TweenScale>().enabled = false;
        }
        // Added after moveable and bar exist, so Add can hand both parents to the manager and the
        // tools.
        m = Add<CheckupScreenManager>(Make("CheckupScreenManager"));
        m.toolsGO = tools;
        mask = Tool<OxygenMaskTool>(tools[1]);
        thermo = Tool<ThermometerTool>(tools[2]);
        bp = Tool<BpTool>(tools[3]);
        stetho = Tool<StethoTool>(tools[4]);
        top = Tool<MachineTop>(tools[5]);
        // Unlike the other tools, whose colliders Tool leaves off, the top starts with its
        // collider on.
        top.GetComponent<BoxCollider2D>().enabled = true;
        Add<MachineOfOxygenMaskTool>(mask.oxygenMachine).machineValueTxt = Scenes.With<Text>("Reading", mask.oxygenMachine);
        Add<MachineOfThermometer>(thermo.machineOfThermometer).txtValue = Scenes.With<Text>("Reading", thermo.machineOfThermometer);
        bp.bpNiddle = Make("Needle", parent: bp.bpMachine);
        // The needle starts at 180 degrees; J10 expects (540 - 30 * tap) % 360, so tap 1 gives 150
        // and tap 8 gives 300.
        bp.bpNiddle.transform.localRotation = Quaternion.Euler(0, 0, 180);
        quad = Add<QuadHeartbeatAnimation>(Make("Quad", parent: stetho.machineOfStethoTool));
        // A Renderer is needed because J11 reads its material's texture offset.
        quad.gameObject.AddComponent<Renderer>();
    }

    // Wires each GameObject field as the scene does: the two parents, else a hidden object.
    T Add<T>(GameObject go) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        // Names other than the two parents get a new inactive object named after the field, so
        // Face later reports names such as "pain" and "smile".
        foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            f.SetValue(c, f.Name == "moveableParent" ? moveable : f.Name == "stationaryParent" ? bar : Make(f.Name, active: false));
        return c;
    }

    /// <summary>
    /// Gives the object an Image and a disabled BoxCollider2D before adding and wiring T.
    /// </summary>
    T Tool<T>(GameObject go) where T : Component, new()
    {
        go.AddComponent<Image>();
        go.AddComponent<BoxCollider2D>().enabled = false;
        return Add<T>(go);
    }

    // Starts the scene and sets the step as the earlier steps leave it.
    void StartAt(int patient, int step)
    {
        Build(patient);
        // One 0.02-second frame lets the manager start at step 1 before the step is overwritten.
        Engine.Run(0.02f);
        m.processedTool = step;
    }

    /// <summary>
    /// Goes through dynamic so any tool with these two methods can be dragged. The pointer starts
    /// at (10, 10) and ends at (x, y), where a movable tool is expected to land.
    /// </summary>
    static void Drag(MonoBehaviour tool, float x = 30, float y = 40)
    {
        Input.mousePosition = new Vector3(10, 10, 0);
        ((dynamic)tool).ObjectBeginDrag();
        Input.mousePosition = new Vector3(x, y, 0);
        ((dynamic)tool).ObjectDrag();
    }

    /// <summary>
    /// The target exists before the drag, so the touch that follows can find it. It is returned so
    /// callers can inspect its collider.
    /// </summary>
    static GameObject DragOnto(MonoBehaviour tool, string tag)
    {
        GameObject target = Target(tag);
        Drag(tool);
        Engine.Touch(tool.gameObject, target);
        return target;
    }

    /// <summary>
    /// Comma-joins the names of the active expression objects in eyeBlink, pain, smile order; an
    /// empty string means no face is shown.
    /// </summary>
    string Face() => string.Join(",", new[] { face.eyeBlink, face.pain, face.smile }.Where(g => g.activeSelf).Select(g => g.name));

    bool Pulsing(int tool) => m.toolsGO[tool].GetComponent<TweenScale>().enabled;

    static void At(Vector3 p, float x, float y)
    {
        // Compared to two decimal places.
        Assert.Equal(x, p.x, 2);
        Assert.Equal(y, p.y, 2);
    }

    /// <summary>
    /// Counts only exact log lines.
    /// </summary>
    static int Count(string line) => Engine.Log.Count(l => l == line);

    [Fact]
    public void J08_OxygenMask_LocksOnFaceRunsMachineAndReturnsAfterThirteenSeconds()
    {
        Build(2);
        Engine.Run(0.02f);
        Assert.True(m.character2.activeSelf);
        Assert.False(m.character1.activeSelf || m.character3.activeSelf || m.character4.activeSelf);
        Assert.True(Pulsing(1));
        Vector3 home = mask.transform.localPosition;

        // Dropping the mask starts the particles and the machine, shows pain and turns the spot's
        // collider off.
        GameObject spot = DragOnto(mask, "OxygenMaskCollider");
        Assert.True(mask.oxygenParticle.activeSelf && mask.oxygenMachine.activeSelf);
        Assert.Equal("pain", Face());
        Assert.False(spot.GetComponent<BoxCollider2D>().enabled);
        Engine.Run(0.4f);
        At(mask.transform.localPosition, -20, 378);

        var machine = mask.oxygenMachine.GetComponent<MachineOfOxygenMaskTool>();
        Engine.Run(1.6f);
        Assert.InRange(int.Parse(machine.machineValueTxt.text), 1, 81);
        Engine.Run(6f);
        Assert.InRange(int.Parse(machine.machineValueTxt.text), 80, 91);
        // Samples 20 frames (0.4 s); the red light must be seen both on and off.
        var light = Enumerable.Range(0, 20).Select(_ => { Engine.Run(0.02f); return machine.redLightGO.activeSelf; }).ToList();
        Assert.Contains(true, light);
        Assert.Contains(false, light);

        // 0.4 + 1.6 + 6 + 0.4 + 4.58 = 12.98 s after the drop, the step is still 1; the next
        // frame, at 13.0 s, moves it to 2.
        Engine.Run(4.58f);
        Assert.Equal(1, m.processedTool);
        Engine.Run(0.02f);
        Assert.Equal(2, m.processedTool);
        Assert.Same(bar.transform, mask.transform.parent);
        At(mask.transform.localPosition, home.x, home.y);
        Assert.False(mask.oxygenMachine.activeSelf);
        Assert.Equal("smile", Face());
        Assert.True(Pulsing(2));
    }

    [Fact]
    public void J08_Rules_OnlyTheCurrentToolDragsAndAnEarlyReleaseSendsTheMaskHome()
    {
        StartAt(1, 1);
        // None of these is the current tool, so a drag leaves each in place with its collider off.
        foreach (MonoBehaviour tool in new MonoBehaviour[] { thermo, bp, stetho })
        {
            Vector3 at = tool.transform.position;
            Drag(tool);
            At(tool.transform.position, at.x, at.y);
            Assert.False(tool.GetComponent<BoxCollider2D>().enabled);
        }

        Vector3 home = mask.transform.localPosition;
        Drag(mask);
        At(mask.transform.position, 30, 40);
        Assert.False(Pulsing(1));
        // Releasing away from the target sends the mask home within 0.4 s and restarts its pulse.
        mask.ObjectPointerUp();
        Engine.Run(0.4f);
        Assert.Same(bar.transform, mask.transform.parent);
        At(mask.transform.localPosition, home.x, home.y);
        Assert.False(mask.GetComponent<BoxCollider2D>().enabled || mask.hintGO.activeSelf);
        Assert.True(Pulsing(1));

        // Once the step is past 1, the mask no longer follows the pointer.
        m.processedTool = 2;
        Drag(mask);
        At(mask.transform.localPosition, home.x, home.y);
    }

    [Theory]
    [InlineData(1, "smile")]
    [InlineData(5, "pain")]
    public void J09_Thermometer_ReadingCountsFromFiftyToTargetAndSetsTheFace(int seed, string expected)
    {
        StartAt(3, 2);
        // Seeded after StartAt, so the target reading depends only on the seed: seed 1 gives a
        // reading below 100, seed 5 one of 100 or more.
        UnityEngine.Random.InitState(seed);
        DragOnto(thermo, "ThermometerCollider");
        GameObject machine = thermo.machineOfThermometer;
        Assert.True(machine.activeSelf);
        Assert.Equal("eyeBlink", Face());

        Text reading = machine.GetComponent<MachineOfThermometer>().txtValue;
        Engine.Run(0.12f);
        Assert.Equal("51", reading.text);
        float peak = 0;
        // 344 frames take 6.88 s, ending 7.0 s after the drop. The machine's scale must peak at
        // 1.2 and settle back to 1.
        for (int i = 0; i < 344; i++)
        {
            Engine.Run(0.02f);
            peak = Math.Max(peak, machine.transform.localScale.x);
        }
        int value = int.Parse(reading.text);
        Assert.InRange(value, 98, 103);
        Assert.Equal(1.2f, peak, 2);
        Assert.Equal(1f, machine.transform.localScale.x, 2);
        Assert.Equal(value < 100 ? "smile" : "pain", Face());
        Assert.Equal(expected, Face());

        // 7.0 + 3.98 = 10.98 s keeps step 2; the frame at 11.0 s advances it.
        Engine.Run(3.98f);
        Assert.Equal(2, m.processedTool);
        Engine.Run(0.02f);
        Assert.Equal(3, m.processedTool);
    }

    [Fact]
    public void J10_BloodPressure_EightTapsTurnTheNeedleThenTheCuffReturns()
    {
        StartAt(1, 3);
        Vector3 home = bp.transform.localPosition;
        DragOnto(bp, "BpToolCollider");
        Assert.True(bp.bpMachine.activeSelf);
        Engine.Run(0.4f);
        At(bp.transform.localPosition, -40, 78);

        // Each tap is a press, one second of time, then a release. It turns the needle 30 degrees
        // and plays the check sound once, with no face shown.
        for (int tap = 1; tap <= 8; tap++)
        {
            bp.ObjectPointerDown();
            Engine.Run(1f);
            Assert.Equal((540 - 30 * tap) % 360, bp.bpNiddle.transform.localRotation.eulerAngles.z, 2);
            Assert.Equal(tap, Count("AudioSource _BPcheckSound: play"));
            Assert.Equal("", Face());
            bp.ObjectPointerUp();
        }
        Assert.Equal("pain", Face());
        // After the eighth tap shows pain, 5.45 s brings the cuff home and moves the machine to x
        // = -800, hidden.
        Engine.Run(5.45f);
        Assert.Equal(4, m.processedTool);
        Assert.Same(bar.transform, bp.transform.parent);
        At(bp.transform.localPosition, home.x, home.y);
        Assert.Equal(-800, bp.bpMachine.transform.localPosition.x, 2);
        Assert.False(bp.bpMachine.activeSelf);
    }

    [Fact]
    public void J10_Rules_TapsBeforeTheCuffIsOnDoNothing()
    {
        StartAt(1, 3);
        // With the cuff not yet on, presses neither play the sound nor count.
        for (int tap = 0; tap < 8; tap++)
        {
            bp.ObjectPointerDown();
            bp.ObjectPointerUp();
        }
        Assert.Equal(0, Count("AudioSource _BPcheckSound: play"));

        DragOnto(bp, "BpToolCollider");
        bp.ObjectPointerDown();
        bp.ObjectPointerUp();
        Engine.Run(6f);
        // A single tap after the drop turns the needle only to 150, and the step stays at 3
        // because fewer than eight taps were made.
        Assert.Equal(150, bp.bpNiddle.transform.localRotation.eulerAngles.z, 2);
        Assert.Equal(3, m.processedTool);
    }

    [Fact]
    public void J11_Stethoscope_HeartbeatScrollsThenFlashesResultAndXrayOpens()
    {
        StartAt(4, 4);
        DragOnto(stetho, "StethoToolCollider");
        Assert.True(stetho.machineOfStethoTool.activeSelf);
        Engine.Run(2f);
        // The heartbeat texture scrolls left at half a unit per second of engine time.
        Assert.Equal(-0.5f * Time.time, quad.GetComponent<Renderer>().material.mainTextureOffset.x, 3);
        Engine.Run(2.98f);
        Assert.False(quad.srOfNormalResult.activeSelf);

        int flips = 0;
        bool shown = false;
        // Over 50 frames (1 s), the normal-result sprite toggles seven times and ends shown; after
        // that the scrolling stops.
        for (int i = 0; i < 50; i++)
        {
            Engine.Run(0.02f);
            if (quad.srOfNormalResult.activeSelf != shown) flips++;
            shown = quad.srOfNormalResult.activeSelf;
        }
        Assert.Equal(7, flips);
        Assert.True(shown);
        float offset = quad.GetComponent<Renderer>().material.mainTextureOffset.x;
        Engine.Run(1f);
        Assert.Equal(offset, quad.GetComponent<Renderer>().material.mainTextureOffset.x);

        // 4.98 + 1 + 1 + 2.2 = 9.18 s still holds step 4; the frame at 9.2 s opens step 5, with
        // the X-ray hint shown and slot 5 pulsing.
        Engine.Run(2.2f);
        Assert.Equal(4, m.processedTool);
        Assert.False(m.hintForXray.activeSelf);
        Engine.Run(0.02f);
        Assert.Equal(5, m.processedTool);
        Assert.True(m.hintForXray.activeSelf && Pulsing(5));
        Drag(top, 70, 80);
        Assert.Same(moveable.transform, top.transform.parent);
        At(top.transform.position, 70, 80);
    }

    [Fact]
    public void J12_Rules_MachineTopDoesNotMoveBeforeStepFive()
    {
        // At step 4 the top ignores drags and stays under bar.
        StartAt(1, 4);
        Vector3 at = top.transform.position;
        Drag(top);
        Assert.Same(bar.transform, top.transform.parent);
        At(top.transform.position, at.x, at.y);
    }

    [Fact]
    public void J12_Xray_RedThenGreenThenResultAndFinishLoadsEachPatientsSurgery()
    {
        string[] surgery = { "BrainSurgeryDiana", "BrainSurgerySmith", "TumorSurgeryJames", "TumorSurgeryJulie" };
        for (int patient = 1; patient <= 4; patient++)
        {
            // Each patient needs a fresh engine, because the scene is rebuilt within one test.
            Engine.Reset();
            StartAt(patient, 5);
            // StartAt only sets the step, so the state that step 5 leaves (canMove, hint, smile)
            // is set by hand.
            top.canMove = true;
            m.hintForXray.SetActive(true);
            face.smile.SetActive(true);
            DragOnto(top, "HeadMachineCollider");
            Assert.False(m.hintForXray.activeSelf);
            Assert.Equal("", Face());
            Assert.True(top.redLight.activeSelf);
            // The green light and the popup appear at 6.0 s after the drop, not at 5.98 s.
            Engine.Run(5.98f);
            Assert.False(top.greenLight.activeSelf || m.xRayPopup.activeSelf);
            Engine.Run(0.02f);
            Assert.True(top.greenLight.activeSelf && m.xRayPopup.activeSelf);
            Assert.False(top.redLight.activeSelf);
            Assert.True(Logged("AudioSource _doneEffect: play"));

            // Fading starts at once; the alpha nears 1 by 0.98 s, and the patient's surgery scene
            // loads at 1.0 s.
            m.FinihGamePlay();
            Assert.True(fade.enabled);
            Engine.Run(0.98f);
            Assert.True(fade.color.a > 0.95f);
            Assert.NotEqual(surgery[patient - 1], SceneManager.GetActiveScene().name);
            Engine.Run(0.02f);
            Assert.Equal(surgery[patient - 1], SceneManager.GetActiveScene().name);
        }
    }
}
