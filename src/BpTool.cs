/*
 * Runs the Bp step of a checkup. The tool can be dragged out of its slot only while
 * CheckupScreenManager.processedTool is 3, and a release anywhere else sends it back. Entering a
 * trigger tagged BpToolCollider ends dragging, shows bpMachine and parks the tool at a spot chosen
 * by the selected character. From then on, each press turns the needle 30 degrees. After the
 * eighth release, MoveBackE plays the finish sequence, returns the tool and the machine, and calls
 * NextTool on the manager. Nothing in this class calls the public Object* methods; they are entry
 * points for pointer events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class BpTool : MonoBehaviour
{
    SoundController _soundController;
    CheckupScreenManager _checkupScreenManager;


    SetExpression _setExpression;

    public GameObject moveableParent;
    public GameObject stationaryParent;

    Image imgOfTool;
    Sprite spriteOfMovableTool;
    Sprite spriteOfStationaryTool;
    Sprite spriteOfPressedTool;

    Vector2 moveRectSize = new Vector2(289f, 233f);
    /// <summary>
    /// Applied whenever the tool goes back to its slot, both after a missed drop and in MoveBackE.
    /// </summary>
    Vector2 stationaryRectSize = new Vector2(162f, 137f);
    /// <summary>
    /// Local position captured in Start. Each return first re-parents the tool to stationaryParent,
    /// then tweens it back to this value as a local position.
    /// </summary>
    Vector3 stationartyPos;

    RectTransform _rectTransform;
    BoxCollider2D _boxCollider2D;

    public GameObject hintGO;

    public GameObject bpMachine;
    public GameObject bpNiddle;

    /// <summary>
    /// Counts presses after the tool is placed. ObjectPointerUp ends the step once the count passes
    /// 7, that is, on the eighth release.
    /// </summary>
    int pressedCount;

    /// <summary>
    /// Read once in Start and used only to pick the tool's resting spot in OnTriggerEnter2D.
    /// </summary>
    int character;

    public GameObject finishParticle;

    TweenScale _tweenScaleOfTool;

    /// <summary>
    /// Stays true until the tool enters the BpToolCollider trigger. This flag switches the pointer
    /// handlers from drag mode to press mode.
    /// </summary>
    bool canMove = true;

    /// <summary>
    /// Cleared after the last press, so further presses and releases do nothing while MoveBackE
    /// runs.
    /// </summary>
    bool canPressed=true;

    /// <summary>
    /// Absolute local z angle the needle is tweened to. It starts at 180 and drops 30 per press, so
    /// presses 1 to 8 give 150, 120 and so on down to -60.
    /// </summary>
    int niddleRotation = 180;

    // Use this for initialization
    void Start()
    {
        _tweenScaleOfTool = GetComponent<TweenScale>();
        _soundController = FindObjectOfType<SoundController>();
        _checkupScreenManager = FindObjectOfType<CheckupScreenManager>();

        _setExpression = FindObjectOfType<SetExpression>();
        // _setExpression is looked up again after three seconds, so MoveBackE uses whatever
        // SetExpression exists at that point rather than only the one found here.
        StartCoroutine(LateRefrenceAssignerE());


        character = MyUtils.GetInt(MyConstants.SELECTED_CHARACTER);
        imgOfTool = GetComponent<Image>();
        spriteOfMovableTool = Resources.Load<Sprite>("Checkup_screen/bp_1");
        spriteOfStationaryTool = Resources.Load<Sprite>("Checkup_screen/bottom_bar/bp_button");
       spriteOfPressedTool = Resources.Load<Sprite>("Checkup_screen/bp_2");
        _rectTransform = GetComponent<RectTransform>();
        _boxCollider2D = GetComponent<BoxCollider2D>();
        stationartyPos = transform.localPosition;
    }


    public void EnableTween()
    {
        _tweenScaleOfTool.enabled = true;
    }
    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator LateRefrenceAssignerE()
    {
        yield return new WaitForSeconds(3f);
        _setExpression = FindObjectOfType<SetExpression>();
    }


    public void ObjectPointerDown()
    {
        // Presses count only after the tool has been placed and before the finish sequence has
        // started.
        if (!canMove&&canPressed)
        {
            imgOfTool.sprite = spriteOfPressedTool;
            pressedCount++;
            Debug.Log(bpNiddle.transform.localRotation);
            niddleRotation -= 30; 
            iTween.RotateTo(bpNiddle.gameObject, iTween.Hash("rotation", new Vector3(0, 0, niddleRotation), "time", 1, "islocal", true));

            _soundController.PlayBP_CheckSound();
        }

    }

    public void ObjectPointerUp()
    {

        // A release while still in drag mode means the tool never reached the trigger, so it goes
        // back to its slot. The processedTool check keeps the tool inert during other steps.
        if (canMove && _checkupScreenManager.processedTool == 3)
        {
            // The tool is re-parented before the tween so that the islocal target is read in
            // stationaryParent's space.
            transform.parent = stationaryParent.transform;

            _rectTransform.pivot = new Vector2(0.5f, 0.5f);
            iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));

            imgOfTool.sprite = spriteOfStationaryTool;
            _rectTransform.sizeDelta = stationaryRectSize;
            _boxCollider2D.enabled = false;
            hintGO.SetActive(false);
            _tweenScaleOfTool.enabled = true;
        }


        else if (!canMove&&canPressed)
        {

            imgOfTool.sprite = spriteOfMovableTool;
          
            // pressedCount rises on pointer down and is checked on pointer up, so the release that
            // completes press 8 starts the finish.
            if (pressedCount > 7)
            {
                canPressed = false;
                Debug.Log("Done BP");
                StartCoroutine(MoveBackE());
            }
        }
    }

    public void ObjectBeginDrag()
    {

        if (canMove && _checkupScreenManager.processedTool==3)
        {
            transform.parent = moveableParent.transform;
            transform.position = (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)));

            imgOfTool.sprite = spriteOfMovableTool;
            _rectTransform.sizeDelta = moveRectSize;
            imgOfTool.SetNativeSize();
            // This pivot is off-centre, so the pointer holds the tool near its upper-left corner
            // instead of its centre.
            _rectTransform.pivot = new Vector2(0.11f, 0.8f);
            // The collider is on only while dragging, so only a dragged tool can reach the
            // BpToolCollider trigger.
            _boxCollider2D.enabled = true;
            hintGO.SetActive(true);

            _tweenScaleOfTool.enabled = false;


        }
    }

    public void ObjectDrag()
    {
        if (canMove && _checkupScreenManager.processedTool == 3)
        {
            
            transform.position = (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)));
        }

    }

    public void ObjectEndDrag()
    {

    }




    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "BpToolCollider")
        {
            canMove = false;
            hintGO.SetActive(false);
            bpMachine.SetActive(true);
            // Turning off the target's collider stops this block from running again on a later
            // entry.
            other.GetComponent<BoxCollider2D>().enabled = false;
            _soundController.PlayMedicineSound();
            // Character values 1, 2 and 3 each have their own local resting spot. Any other value
            // leaves the tool where it entered the trigger.
            if (character == 1)
            {
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-40, 78, 0), "time", .4, "islocal", true));
            }
            else if (character == 2)
            {
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-30, 126, 0), "time", .4, "islocal", true));
            }
            else if (character == 3)
            {
                iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-88, 78, 0), "time", .4, "islocal", true));
            }

           

        }
    }

    /// <summary>
    /// The finish takes about 5.45 s: 2 s of particles with the pain expression, a 0.3 s pause, a
    /// 0.15 s bounce of the machine to 1.2, a 1 s wait, the tool's return, then the machine slides
    /// out.
    /// </summary>
    IEnumerator MoveBackE()
    {
        _setExpression.Pain();
        finishParticle.SetActive(true);
        yield return new WaitForSeconds(2f);
        finishParticle.SetActive(false);
        yield return new WaitForSeconds(.3f);
        iTween.ScaleTo(bpMachine.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.15f, "islocal", true));
        yield return new WaitForSeconds(0.15f);
        iTween.ScaleTo(bpMachine.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.15f, "islocal", true));
        yield return new WaitForSeconds(1f);



        // The tool goes back the same way as after a missed drop, and its rotation is also reset
        // to zero.
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", 0.5f, "islocal", true));

        transform.parent = stationaryParent.transform;
        _rectTransform.pivot = new Vector2(0.5f, 0.5f);
        iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));

        imgOfTool.sprite = spriteOfStationaryTool;
        _rectTransform.sizeDelta = stationaryRectSize;
        _boxCollider2D.enabled = false;

        yield return new WaitForSeconds(1f);
        _soundController.PlayDoneEffectSound();
        // The machine slides to local x -800 over 1 s and is hidden only after that second has
        // passed.
        iTween.MoveTo(bpMachine.gameObject, iTween.Hash("position", new Vector3(-800, -20, 0), "time", 1, "islocal", true));

        yield return new WaitForSeconds(1f);
        bpMachine.SetActive(false);
        _tweenScaleOfTool.enabled = false;
        // Control passes to the manager only after the machine is hidden, as the very last step.
        _checkupScreenManager.NextTool();
    }
}
