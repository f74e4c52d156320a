/*
 * Runs a timed Unity surgery scene. Start caches scene components and sprites, starts the pulse on
 * the first highlighted tool and slides bar1 in. Tool progress is an index into bottomBarItems
 * that NextTool advances, and the A, S and D keys can also advance it or toggle the pulse loop.
 * Most steps start a coroutine that chains waits and iTween moves or scales: the khaal sprite
 * swaps, the microscope panel, the bar swaps and the stitch removal. Stitch removal ends in
 * GamePlayEnd, which shows the done popup and an ad, and PopUpButton then loads the selection
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TumorSurgeryManager : MonoBehaviour
{
    //-----------------------------
    private AdsController _adsController;
    private SoundController _soundController;
    private TumorSurgeryManager _tumorSurgeryManager;
    //-----------------------------
    public GameObject khaalGO;
    /// <summary>
    /// Image whose sprite FoldedKhaal and UnFoldedKhaal swap between the two sprites that Start
    /// loads from Resources.
    /// </summary>
    private Image imgOfKhaal;
    private Sprite spriteOfFoldedKhaal;
    private Sprite spriteOfUnfoldedKhaal;
    //-----------------------------
    public GameObject bar1, bar2, bar3;
    public GameObject headSewColliderGO;
    /// <summary>
    /// While true, ToolPopAnimE waits one frame per pass instead of pulsing, and NextTool sets it
    /// back to false.
    /// </summary>
    public bool anyToolSelected = false;
    //-------------------------------------
    public GameObject microscopePanelGO;
    public GameObject[] bottomBarItems;
    private Fade _fade;
    /// <summary>
    /// TweenScale on the currently highlighted slot. StartToolPopAnim and StopToolPopAnim toggle
    /// whichever component this holds, so Start must have assigned it first.
    /// </summary>
    private TweenScale _tweenScaleOfTool;
    /// <summary>
    /// Index of the highlighted slot in bottomBarItems, which NextTool and ToolPopAnimE use
    /// directly. It must stay below bottomBarItems.Length or the array lookup throws.
    /// </summary>
    public int objectToolCount = 1;
    private Image imgOfTool;
    //----------------------
    public GameObject bugCollectTrayGO;
    private BugCollectTray _bugCollectTray;
    //----------------
    public GameObject popUpDone;
    //--------------------------
    public GameObject[] stitchesGO;
    public GameObject timer;
    public GameObject timerParent;
    //-------------------------------

    //------------------------------------------------------------------------------------------------
    private void Start()
    {
        // FindObjectOfType runs only once here, so each of these components must already exist in
        // the scene when Start runs.
        _adsController = FindObjectOfType<AdsController>();
        _soundController = FindObjectOfType<SoundController>();
        _tumorSurgeryManager = FindObjectOfType<TumorSurgeryManager>();

        _fade = FindObjectOfType<Fade>();

        imgOfKhaal = khaalGO.GetComponent<Image>();
        spriteOfFoldedKhaal = Resources.Load<Sprite>("BrainSurgery/khaal");
        spriteOfUnfoldedKhaal = Resources.Load<Sprite>("BrainSurgery/khaaal");

        // With the default count of 1, slot 1 starts pulsing and the first NextTool moves the
        // highlight to slot 2.
        _tweenScaleOfTool = bottomBarItems[objectToolCount].GetComponent<TweenScale>();

        _tweenScaleOfTool.enabled = true;
        Bar1();

        _bugCollectTray = bugCollectTrayGO.GetComponent<BugCollectTray>();
    }
    //------------------------------------------------------------------------------------------------
    private void Update()
    {
        // A, S and D are keyboard shortcuts for NextTool and for setting anyToolSelected while
        // starting or stopping the pop loop.
        if (Input.GetKeyDown(KeyCode.A))
        {
            NextTool();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            anyToolSelected = true;
            StopCoroutine(ToolPopAnimE());
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            anyToolSelected = false;
            StartCoroutine(ToolPopAnimE());
        }
    }
    //------------------------------------------------------------------------------------------------
    public void MicroscopePanel()
    {
        microscopePanelGO.SetActive(true);
    }
    // ----------------
    public void FoldedKhaal()
    {
        StartCoroutine(FoldedKhaalAnimE());
    }
    public void UnFoldedKhaal()
    {
        imgOfKhaal.sprite = spriteOfUnfoldedKhaal;
    }
    /// <summary>
    /// Waits 1 s, swaps in the folded sprite, then bumps the local scale to 1.1 and back to 1.0 at
    /// 0.06 s per step, about 1.12 s in all.
    /// </summary>
    IEnumerator FoldedKhaalAnimE()
    {
        yield return new WaitForSeconds(1f);
        imgOfKhaal.sprite = spriteOfFoldedKhaal;
        iTween.ScaleTo(khaalGO.gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "time", 0.06f, "islocal", true));
        yield return new WaitForSeconds(0.06f);
        iTween.ScaleTo(khaalGO.gameObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.06f, "islocal", true));
    }
    public void KhaalCollectedByTweezer()
    {
        khaalGO.SetActive(false);
    }
    public void KhaalAttachToHead()
    {
        StartCoroutine(KhaalAttachToHeadE());
    }
    /// <summary>
    /// Unlike the fold bump, this settles at a local scale of 1.15 rather than 1.0, and it turns on
    /// headSewColliderGO about 1.06 s after the khaal reappears.
    /// </summary>
    IEnumerator KhaalAttachToHeadE()
    {
            khaalGO.SetActive(true);
            iTween.ScaleTo(khaalGO.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.06f, "islocal", true));
            yield return new WaitForSeconds(0.06f);
            iTween.ScaleTo(khaalGO.gameObject, iTween.Hash("scale", new Vector3(1.15f, 1.15f, 1.15f), "time", 0.06f, "islocal", true));

            yield return new WaitForSeconds(1f);

            headSewColliderGO.SetActive(true);
    }
    //------------------------------------------------------------------------------------------------
    public void NextTool()
    {
        // Moving the count from 1 to 2 disables TweenScale on slot 1, enables it on slot 2 and
        // sets slot 2's image to opaque white. The field is reassigned last, so it ends up holding
        // the new slot's tween.
        anyToolSelected = false;
        objectToolCount++;
        Debug.Log("I am running ,my count " + objectToolCount);
        _tweenScaleOfTool = bottomBarItems[objectToolCount - 1].GetComponent<TweenScale>();
        _tweenScaleOfTool.enabled = false;
        _tweenScaleOfTool = bottomBarItems[objectToolCount].GetComponent<TweenScale>();
        _tweenScaleOfTool.enabled = true;
        imgOfTool = bottomBarItems[objectToolCount].GetComponent<Image>();
        imgOfTool.color = new Color(1, 1, 1, 1);
    }
    public void StartToolPopAnim()
    {
        _tweenScaleOfTool.enabled = true;
    }
    public void StopToolPopAnim()
    {
        _tweenScaleOfTool.enabled = false;
    }
    /// <summary>
    /// Loops with no exit of its own. Each unselected pass pulses the slot twice at 0.15 s per step
    /// and then rests 2 s, about 2.45 s per cycle. The slot is read again at every step, so a
    /// NextTool in mid-cycle moves the remaining pulses to the new slot.
    /// </summary>
    IEnumerator ToolPopAnimE()
    {
        while (true)
        {
            if (anyToolSelected == false)
            {
                iTween.ScaleTo(bottomBarItems[objectToolCount].gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "time", 0.15f, "islocal", true));
                yield return new WaitForSeconds(0.15f);
                iTween.ScaleTo(bottomBarItems[objectToolCount].gameObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.15f, "islocal", true));
                yield return new WaitForSeconds(0.15f);
                iTween.ScaleTo(bottomBarItems[objectToolCount].gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "time", 0.15f, "islocal", true));
                yield return new WaitForSeconds(0.15f);
                iTween.ScaleTo(bottomBarItems[objectToolCount].gameObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.15f, "islocal", true));
                yield return new WaitForSeconds(2f);
            }
            else
            {
                yield return null;
            }
        }
    }
    //------------------------------------------------------------------------------------------------
    public void Bar1()
    {
        StartCoroutine(Bar1AnimE());
    }
    /// <summary>
    /// Bar2AnimE and Bar3AnimE below follow the same pattern. After 0.1 s the other two bars slide
    /// to local y -300 over 0.7 s, finishing at 0.8 s. At 1.1 s the chosen bar starts sliding to
    /// the local origin and arrives at 1.8 s.
    /// </summary>
    IEnumerator Bar1AnimE()
    {
        yield return new WaitForSeconds(.1f);
        iTween.MoveTo(bar2.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", .7f, "islocal", true));
        iTween.MoveTo(bar3.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", .7f, "islocal", true));
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(bar1.gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", .7f, "islocal", true));
    }
    //-------------------
    public void Bar2()
    {
        StartCoroutine(Bar2AnimE());
    }
    IEnumerator Bar2AnimE()
    {
        yield return new WaitForSeconds(.1f);
        iTween.MoveTo(bar1.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", .7f, "islocal", true));
        iTween.MoveTo(bar3.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", .7f, "islocal", true));
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(bar2.gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", .7f, "islocal", true));
    }
    //-------------------
    public void Bar3()
    {
        StartCoroutine(Bar3AnimE());
    }
    IEnumerator Bar3AnimE()
    {
        yield return new WaitForSeconds(.1f);
        iTween.MoveTo(bar1.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", .7f, "islocal", true));
        iTween.MoveTo(bar2.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", .7f, "islocal", true));
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(bar3.gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", .7f, "islocal", true));
    }
    //------------------------------------------------------------------------------------------------
    public void EnableMicroscope()
    {
        // The panel is switched after a 1 s delay, while the fade that started alongside it is
        // running.
        _fade.FadeInFadeOut();
        StartCoroutine(EnableMicroscopeE());
    }
    public void DisableMicroscope()
    {
        // The laser sound stops at once, before the fade and before the 1 s delay.
        _soundController.StopLaserSound();
        _fade.FadeInFadeOut();
        StartCoroutine(DisableMicroscopeE());
    }
    IEnumerator EnableMicroscopeE()
    {
        yield return new WaitForSeconds(1f);
        microscopePanelGO.SetActive(true);
    }
    /// <summary>
    /// After hiding the panel, this swaps to bar3 and advances the tool through the instance that
    /// Start found with FindObjectOfType.
    /// </summary>
    IEnumerator DisableMicroscopeE()
    {
        yield return new WaitForSeconds(1f);
        microscopePanelGO.SetActive(false);
        Bar3();
        _tumorSurgeryManager.NextTool();
    }
    //------------------------------------------------------------------------------------------------
    public void BugCollectTrayIn()
    {
        _bugCollectTray.MoveIn();
    }
    //------------------------------------------------------------------------------------------------
    public void GamePlayEnd()
    {
        Debug.Log("gamePlay End");
        StartCoroutine(GamePlayEndE());
    }
    /// <summary>
    /// The popup and the ad call both come 2 s after GamePlayEnd is called.
    /// </summary>
    IEnumerator GamePlayEndE()
    {
        yield return new WaitForSeconds(2f);
        popUpDone.SetActive(true);
        _adsController.SHOW_UNITY();
    }
    //------------------
    public void PopUpButton()
    {
        // The static flag is set and the analytics session ends before LoadScene, because the
        // scene change follows immediately.
        Exit.stopAtLoading = true;
        FlurryAnalyticsCheck.EndSessionFlurry();
        SceneManager.LoadScene("SelectionScreen");
    }
    //------------------------------------------------------------------------------------------------
    public void StitchesRemove()
    {
        StartCoroutine(StitchesRemoveE());
    }

    /// <summary>
    /// Timeline: the timer parent shows, then after 6 s the timer slides to local x -506 over 1 s
    /// while the stitches hide 0.2 s apart, each with a skin sound. With 10 stitches the loop takes
    /// 2 s, so GamePlayEnd runs at about 8 s and the popup appears at about 10 s. With an empty
    /// array, GamePlayEnd runs right as the slide begins.
    /// </summary>
    IEnumerator StitchesRemoveE()
    {
        timerParent.SetActive(true);
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(5f);
        iTween.MoveTo(timer.gameObject, iTween.Hash("position", new Vector3(-506, 0f, 0f), "time", 1f, "islocal", true));

        for (int i = 0; i < stitchesGO.Length; i++)
        {
            stitchesGO[i].SetActive(false);
            _soundController.PlaySkinSound();
            yield return new WaitForSeconds(0.2f);
        }
        GamePlayEnd();
    }
}
