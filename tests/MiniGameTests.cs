/*
 * Exercises the two mini games. In the pipes game a tablet is steered by joystick axes under a
 * following camera against a countdown. In the catch game a bucket moves between three lanes under
 * falling items. The helpers build objects with the colliders and rigid bodies that the contact
 * checks need. Key and Swipe feed fake input and then run the clock long enough for a lane move to
 * finish. Results are read from positions, colors, timer text, saved unlock flags and the active
 * scene name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MiniGameTests : GameTest
{
    // Stands for the prefabs' copies: each records itself when it wakes.
    class Drop : MonoBehaviour
    {
        /// <summary>
        /// The list is static, so it gathers copies from every object. The originals also record
        /// themselves when they wake, so a test must clear the list after creating them.
        /// </summary>
        public static readonly List<GameObject> All = new List<GameObject>();
        void Awake() => All.Add(gameObject);
    }

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// The box collider and rigid body give the object a body that Engine.Touch and Engine.Part can
    /// use.
    /// </summary>
    static GameObject Solid(string name, string tag = null)
    {
        GameObject go = Make(name, tag);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Rigidbody2D>();
        return go;
    }

    static GameObject NewTablet(float y = 0)
    {
        GameObject t = Solid("Tablet");
        t.AddComponent<SpriteRenderer>();
        // With Speed 10 a full axis moves the tablet 10 units per second. For example, axes of 0.5
        // and 1 give a velocity of (5, 10).
        t.AddComponent<Tablet>().Speed = 10;
        t.transform.position = new Vector3(0, y, 0);
        return t;
    }

    static MiniGame2Manager Catch(out Text timer, out GameObject popup)
    {
        // The game-over popup starts inactive so that a test can see it appear.
        var m = Scenes.With<MiniGame2Manager>("MiniGame2Manager");
        timer = m.timeLeftTxt = Scenes.With<Text>("TimeLeft");
        popup = m.gameOverPopUp = Make("GameOverPopUp", active: false);
        return m;
    }

    static GameObject NewBucket()
    {
        GameObject b = Solid("Bucket");
        // The bucket starts in the middle lane, at x 0. The lanes are 2.5 apart.
        b.transform.position = new Vector3(0, -4, 0);
        b.AddComponent<Bucket>();
        return b;
    }

    /// <summary>
    /// The default 0.3 s wait lets one lane move finish.
    /// </summary>
    static void Key(KeyCode key, float wait = 0.3f)
    {
        Input.PressKey(key);
        Engine.Run(wait);
    }

    /// <summary>
    /// The sign of the x change picks the lane direction. A swipe that starts and ends at the same
    /// x does not move the bucket.
    /// </summary>
    static void Swipe(float from, float to)
    {
        Input.mousePosition = new Vector3(from, 0, 0);
        Input.PressMouseButton(0);
        Engine.Run(0.02f);
        Input.mousePosition = new Vector3(to, 0, 0);
        Input.ReleaseMouseButton(0);
        Engine.Run(0.3f);
    }

    [Fact]
    public void J34_Pipes_JoystickSteersTabletCameraFollowsYBetween0And20AndPassing26_5UnlocksJames()
    {
        // The tablet starts at y -2 so that the camera's lower limit of 0 is checked.
        GameObject tablet = NewTablet(-2);
        Camera cam = MainCamera();
        cam.gameObject.AddComponent<SmoothCamera2D>().target = tablet.transform;
        Input.SetAxis("Horizontal", 0.5f);
        Input.SetAxis("Vertical", 1);

        Engine.Run(0.1f);
        Assert.Equal(new Vector2(5, 10), tablet.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(0, cam.transform.position.y);
        // 1.2 s of driving from (0, -2) gives x = 5 × 1.2 = 6 and y = -2 + 10 × 1.2 = 10. The
        // camera then sits at y 10 and keeps z at -10.
        Engine.Run(1.1f);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Engine.Run(1);
        Assert.Equal(6, tablet.transform.position.x, 3);
        Assert.Equal(10, tablet.transform.position.y, 3);
        Assert.Equal(new Vector3(0, 10, -10).ToString(), cam.transform.position.ToString());

        Input.SetAxis("Vertical", 1);
        // Another 1.4 s takes the tablet to about 24, above the camera's limit near 20. The camera
        // holds its y once the input stops.
        Engine.Run(1.4f);
        Input.SetAxis("Vertical", 0);
        float held = cam.transform.position.y;
        Engine.Run(0.5f);
        Assert.InRange(held, 18, 20.2f);
        Assert.Equal(held, cam.transform.position.y);

        // 0.24 s more reaches 26.4, just short of 26.5, so James is still locked. The next slice
        // crosses the line, saves the unlock and returns to SelectionScreen.
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.24f);
        Assert.False(MyUtils.GetBool(MyConstants.JAMES));
        Assert.Equal(26.4f, tablet.transform.position.y, 3);
        Engine.Run(0.04f);
        Assert.True(MyUtils.GetBool(MyConstants.JAMES));
        Assert.Equal("SelectionScreen", Scene);
    }

    [Fact]
    public void J34_Pipes_PipeTurnsTabletRedAsTriggerOrSolidAndLeavingWhite()
    {
        GameObject tablet = NewTablet(), wall = Solid("Wall");
        var sr = tablet.GetComponent<SpriteRenderer>();
        Engine.Run(0.02f);
        // The check runs once for a trigger target and once for a solid body tagged PipeCollider.
        // Both turn the tablet red on contact and white again on leaving. The untagged wall leaves
        // it white.
        foreach (GameObject pipe in new[] { Target("PipeCollider"), Solid("Pipe", "PipeCollider") })
        {
            Engine.Touch(tablet, pipe);
            Assert.Equal(new Color(1, 0, 0), sr.color);
            Engine.Part(tablet, pipe);
            Assert.Equal(new Color(1, 1, 1), sr.color);
        }
        Engine.Touch(tablet, wall);
        Assert.Equal(new Color(1, 1, 1), sr.color);
    }

    [Fact]
    public void J34_Pipes_TimerCountsDownFrom3_00AndReloadsMiniGame1AtZero()
    {
        var m = Scenes.With<MiniGame1Manager>("MiniGame1Manager");
        m.timeLeftTxt = Scenes.With<Text>("TimeLeft");
        // The timer reads 3:00 at the start and 2:59 one second later. At 180 s it still reads
        // 0:01, and the reload happens in the next slice.
        Engine.Run(0.02f);
        Assert.Equal("3:00", m.timeLeftTxt.text);
        Engine.Run(1);
        Assert.Equal("2:59", m.timeLeftTxt.text);
        Engine.Run(178.98f);
        Assert.Equal("0:01", m.timeLeftTxt.text);
        Assert.NotEqual("MiniGame-1", Scene);
        Engine.Run(0.02f);
        Assert.Equal("MiniGame-1", Scene);
    }

    [Fact]
    public void J34_Pipes_RestartLevelReloadsMiniGame1()
    {
        var m = Scenes.With<MiniGame1Manager>("MiniGame1Manager");
        m.timeLeftTxt = Scenes.With<Text>("TimeLeft");
        m.RestartLevel();
        Engine.Run(0.02f);
        Assert.Equal("MiniGame-1", Scene);
    }

    [Fact]
    public void J35_Catch_BucketChangesLaneByArrowsAndSwipeAndCatchesTargets()
    {
        Catch(out _, out _);
        GameObject bucket = NewBucket(), fruit = Solid("Fruit", "Mini2Target");
        // Each arrow press moves one lane. A swipe from 100 to 40 moves left, and the reverse
        // moves right.
        Key(KeyCode.RightArrow);
        Assert.Equal(2.5f, bucket.transform.position.x);
        Key(KeyCode.LeftArrow);
        Assert.Equal(0, bucket.transform.position.x);
        Swipe(100, 40);
        Assert.Equal(-2.5f, bucket.transform.position.x);
        Swipe(40, 100);
        Assert.Equal(0, bucket.transform.position.x);

        // Touching a Mini2Target object destroys it within a frame and keeps the bucket.
        Engine.Touch(bucket, fruit);
        Engine.Run(0.02f);
        Assert.False(fruit);
        Assert.True(bucket);
    }

    [Fact]
    public void J35_Catch_BucketOneStepAtATimeNeverPastOuterLanes()
    {
        Catch(out _, out _);
        GameObject bucket = NewBucket();
        // The second right press comes 0.1 s in, while the first move is still running, and is
        // dropped, so the bucket stops at 2.5.
        Key(KeyCode.RightArrow, 0.1f);
        Key(KeyCode.RightArrow);
        Assert.Equal(2.5f, bucket.transform.position.x);
        // At an outer lane, more input toward the edge does nothing, and a swipe from 50 to 50
        // does not move the bucket either.
        Key(KeyCode.RightArrow);
        Swipe(0, 50);
        Assert.Equal(2.5f, bucket.transform.position.x);
        Key(KeyCode.LeftArrow);
        Swipe(50, 50);
        Assert.Equal(0, bucket.transform.position.x);
        Key(KeyCode.LeftArrow);
        Key(KeyCode.LeftArrow);
        Swipe(50, 0);
        Assert.Equal(-2.5f, bucket.transform.position.x);
    }

    [Theory]
    [InlineData(1, "1:00", 60, false)]
    [InlineData(4, "1:30", 90, true)]
    public void J35_Catch_OutlastingTheTimerUnlocksSmithAndJulieForPatient4(int patient, string shown, float seconds, bool julie)
    {
        // Patient 1 gets 60 s, shown as 1:00, and patient 4 gets 90 s, shown as 1:30. For both,
        // Smith unlocks in the slice after 0:01, and Julie unlocks only for patient 4.
        MyUtils.SetInt(MyConstants.SELECTED_CHARACTER, patient);
        Catch(out Text timer, out _);
        Engine.Run(0.02f);
        Assert.Equal(shown, timer.text);
        Engine.Run(seconds - 0.02f);
        Assert.Equal("0:01", timer.text);
        Assert.False(MyUtils.GetBool(MyConstants.SMITH));
        Engine.Run(0.02f);
        Assert.True(MyUtils.GetBool(MyConstants.SMITH));
        Assert.Equal(julie, MyUtils.GetBool(MyConstants.JULIE));
        Assert.Equal("SelectionScreen", Scene);
    }

    [Fact]
    public void J35_Catch_NotTargetShowsGameOverHidesTimerRemovesBucketAndStopsTheCountdown()
    {
        MyUtils.SetInt(MyConstants.SELECTED_CHARACTER, 2);
        Catch(out Text timer, out GameObject popup);
        GameObject bucket = NewBucket(), bomb = Solid("Bomb", "Mini2NotTarget");
        Engine.Run(2);
        // Hitting a Mini2NotTarget object shows the popup, hides the timer text and destroys both
        // the bucket and the bomb. After another 60 s nothing has unlocked and the scene has not
        // changed, so the countdown no longer ends the game.
        Engine.Touch(bucket, bomb);
        Engine.Run(0.02f);
        Assert.True(popup.activeSelf);
        Assert.False(timer.enabled);
        Assert.False(bucket);
        Assert.False(bomb);
        Engine.Run(60);
        Assert.False(MyUtils.GetBool(MyConstants.SMITH));
        Assert.True(popup.activeSelf);
        Assert.NotEqual("SelectionScreen", Scene);
    }

    [Fact]
    public void J35_Catch_GameOverOkLoadsSelectionScreenRestartLevelMiniGame2()
    {
        MiniGame2Manager m = Catch(out _, out _);
        // GameOverOk leaves for SelectionScreen, and RestartLevel reloads MiniGame-2.
        m.GameOverOk();
        Engine.Run(0.02f);
        Assert.Equal("SelectionScreen", Scene);
        m.RestartLevel();
        Engine.Run(0.02f);
        Assert.Equal("MiniGame-2", Scene);
    }

    [Fact]
    public void J35_Catch_ItemSpawnerDropsARandomItemEvery0_8sInALane_KeyALane0()
    {
        GameObject[] items = { Make("Fruit", "Mini2Target"), Make("Bomb", "Mini2NotTarget") };
        foreach (GameObject item in items) item.AddComponent<Drop>();
        GameObject spawner = Make("ItemSpawner");
        spawner.transform.position = new Vector3(0, 6, 1);
        spawner.AddComponent<ItemSpawner>().items = items;
        Drop.All.Clear();

        // Drops come at once and then every 0.8 s: one by 0.8 s, two by 0.82 s and eight by 5.62
        // s, at 0, 0.8 and so on up to 5.6.
        Engine.Run(0.8f);
        Assert.Single(Drop.All);
        Engine.Run(0.02f);
        Assert.Equal(2, Drop.All.Count);
        Engine.Run(4.8f);
        Assert.Equal(8, Drop.All.Count);
        // Every copy spawns at the spawner's y and z. Over eight drops, x takes each of the three
        // lanes and both prefabs are used.
        Assert.All(Drop.All, d => Assert.Equal(6, d.transform.position.y));
        Assert.All(Drop.All, d => Assert.Equal(1, d.transform.position.z));
        Assert.Equal(new[] { -2.5f, 0, 2.5f }, Drop.All.Select(d => d.transform.position.x).Distinct().OrderBy(x => x));
        Assert.Equal(new[] { "Bomb(Clone)", "Fruit(Clone)" }, Drop.All.Select(d => d.name).Distinct().OrderBy(n => n));

        // Pressing A drops one extra item at once, in the middle lane.
        Key(KeyCode.A, 0.02f);
        Assert.Equal(9, Drop.All.Count);
        Assert.Equal(0, Drop.All[8].transform.position.x);
    }
}
