/*
 * Drives a draggable UI marker tool that, once dropped on its target, traces a three-stage path on
 * presses while filling a mark image, then returns itself to its tray. Dragging only works while
 * the shared TumorSurgeryManager reports an objectToolCount of 1, and a release before any hit
 * sends the tool back and calls StartToolPopAnim. A trigger with the 2MarkerCollider-tagged object
 * locks movement and enables pressing. pressCount then picks which of MovePoint1, MovePoint2 or
 * MovePoint3 the next press starts. canPress stays false while a stage runs, and the last stage
 * ends in MoveBack, which calls NextTool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TumorMarkerTool : MonoBehaviour
{
    SoundController _soundController;
    TumorSurgeryManager _tumorSurgeryManager;
    public GameObject moveableParent;
    public GameObject stationaryParent;

    Image imgOfTool;
    Sprite spriteOfMovableTool;
    Sprite spriteOfStationaryTool;

    /// <summary>
    /// Local position captured in Start; every return tween, on pointer-up and in MoveBackE,
    /// targets it, so the tray spot is wherever the tool sits when the scene starts.
    /// </summary>
    Vector3 stationartyPos;

    RectTransform _rectTransform;
    BoxCollider2D _boxCollider2D;
    CircleCollider2D _circleCollider2D;
    Rigidbody2D _rigidbody2D;

    public float Speed;

    Vector2 moveRectSize = new Vector2(86, 153);
    Vector2 stationaryRectSize = new Vector2(54, 372);

    float movex;
    float movey;

    /// <summary>
    /// Gate for ObjectPointerDown: false until the trigger hit sets it, cleared when a stage
    /// starts, and set again only at the end of MovePoint1 and MovePoint2.
    /// </summary>
    bool canPress;
    /// <summary>
    /// Selects the next stage: 0 starts MovePoint1, 1 starts MovePoint2 and 2 starts MovePoint3; it
    /// is not advanced past 2.
    /// </summary>
    int pressCount;

    /// <summary>
    /// Image whose fillAmount the stages raise step by step, from 0.03 at the first waypoint up to
    /// 1 at the last.
    /// </summary>
    Image imgOfMarkerMark;
    public GameObject markerMarkGO;

    /// <summary>
    /// Duration of each waypoint tween in seconds, set to 0.3 in Start.
    /// </summary>
    float time;
    /// <summary>
    /// Pause between waypoints, 0.1 s shorter than time (0.3 - 0.1 = 0.2), so each move begins
    /// before the previous tween's duration has run out.
    /// </summary>
    float waitTime;

    float fillAmount;

    /// <summary>
    /// Cleared once the tool lands on the target; after that the drag and pointer-up handlers do
    /// nothing, so the tool stays put while the stages play.
    /// </summary>
    bool canMove = true;

    // Use this for initialization
    void Start()
    {
        _soundController = FindObjectOfType<SoundController>();
        _tumorSurgeryManager = FindObjectOfType<TumorSurgeryManager>();

        imgOfTool = GetComponent<Image>();
        spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/marker");
        spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-marker");

        _rectTransform = GetComponent<RectTransform>();

        stationartyPos = transform.localPosition;



        _boxCollider2D = GetComponent<BoxCollider2D>();
        _circleCollider2D = GetComponent<CircleCollider2D>();
        _rigidbody2D = GetComponent<Rigidbody2D>();

        // markerMarkGO has to be assigned in the inspector, because Start reads its Image here.
        imgOfMarkerMark = markerMarkGO.GetComponent<Image>();

        time = 0.3f;

        waitTime = time - 0.1f;

    }

    private void FixedUpdate()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Each branch clears canPress before starting its coroutine, so a second press cannot start an
    /// overlapping stage, and each plays the tap sound. The third branch leaves pressCount at 2,
    /// and because MovePoint3 never sets canPress again, later presses are ignored.
    /// </summary>
    public void ObjectPointerDown()
    {
        if (canPress)
        {
            if (pressCount == 0)
            {
                canPress = false;
                pressCount = 1;
                StartCoroutine(MovePoint1());

                _soundController.PlayButtonTapSound();

            }

            else if (pressCount == 1)
            {
                canPress = false;
                pressCount = 2;
                StartCoroutine(MovePoint2());
                _soundController.PlayButtonTapSound();

            }
            else if (pressCount == 2)
            {
                canPress = false;

                StartCoroutine(MovePoint3());
                _soundController.PlayButtonTapSound();
            }

        }




    }




    /// <summary>
    /// First stage: waits 1 s, then visits five waypoints starting at (0, 192), the point the
    /// trigger snapped to, and raises the fill from 0.03 to 0.16. At 0.2 s per step this takes
    /// about 1 + 5 × 0.2 = 2 s before presses are accepted again.
    /// </summary>
    IEnumerator MovePoint1()
    {
        yield return new WaitForSeconds(1f);

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 192, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.03f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(55, 142, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.06f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(95, 123, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.09f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(150, 108, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.13f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(223, 122, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.16f;

        canPress = true;

    }

    /// <summary>
    /// Second and longest stage: after 1 s it visits fourteen waypoints, taking the fill from 0.17
    /// to 0.80 in steps of mostly 0.05 over about 1 + 14 × 0.2 = 3.8 s. It ends at (-229, 110),
    /// which is where MovePoint3 starts.
    /// </summary>
    IEnumerator MovePoint2()
    {
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(223, 112, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.17f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(223, -3, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.21f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(210, -88, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.26f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(175, -147, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.31f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(113, -188, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.36f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(33, -211, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.41f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-36, -211, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.46f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-105, -194, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.51f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-160, -152, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.56f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-190, -119, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.61f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-212, -74, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.66f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-228, -8, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.71f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-231, 42, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.76f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-229, 110, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.80f;

        canPress = true;


    }

    /// <summary>
    /// Final stage: a short 0.1 s delay, then six waypoints from (-229, 110) to (-3, 204) with the
    /// fill climbing to 1, a 1 s hold, and MoveBack.
    /// </summary>
    IEnumerator MovePoint3()
    {
        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-229, 110, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.81f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-163, 122, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.84f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-112, 135, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.88f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-66, 154, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.92f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-31, 173, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.96f;

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-3, 204, 0), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 1f;

        yield return new WaitForSeconds(1f);


        MoveBack();
    }

    /// <summary>
    /// A release with canMove still true means the tool never reached the target. It is reparented
    /// to the tray, tweened back in 0.4 s with its centred pivot and tray sprite restored, and its
    /// collider is disabled so it cannot trigger from the tray.
    /// </summary>
    public void ObjectPointerUp()
    {
        if (canMove)
        {
            transform.parent = stationaryParent.transform;

            _rectTransform.pivot = new Vector2(0.5f, 0.5f);

            iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 0.4f, "islocal", true));

            imgOfTool.sprite = spriteOfStationaryTool;
            imgOfTool.SetNativeSize();

            _boxCollider2D.enabled = false;

            _tumorSurgeryManager.StartToolPopAnim();
        }
    }


    /// <summary>
    /// Picks the tool up only when the manager's objectToolCount is 1. The tool moves under
    /// moveableParent, jumps to the pointer, and enables the box collider so OnTriggerEnter2D can
    /// detect the target.
    /// </summary>
    public void ObjectBeginDrag()
    {
        if (canMove)
        {
            if (_tumorSurgeryManager.objectToolCount == 1)
            {
                transform.parent = moveableParent.transform;

                // The z of 10 sets how far in front of the camera the screen point is placed when
                // it is converted to world space.
                transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

                imgOfTool.sprite = spriteOfMovableTool;
                imgOfTool.SetNativeSize();

                // Top-centre pivot, so that end of the tool, rather than its middle, sits at the
                // pointer while dragging.
                _rectTransform.pivot = new Vector2(0.5f, 1);

                _boxCollider2D.enabled = true;
                _tumorSurgeryManager.StopToolPopAnim();
            }
        }

    }

    public void ObjectDrag()
    {
        if (canMove)
        {
            if (_tumorSurgeryManager.objectToolCount == 1)
            {
                transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            }
        }
    }

    public void ObjectEndDrag()
    {
    }




    /// <summary>
    /// On the 2MarkerCollider target the tool snaps to (0, 192), where MovePoint1 begins, and
    /// destroys the target so it cannot fire again. It then switches from dragging to press mode.
    /// The canMove check makes any contact after the first one do nothing.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "2MarkerCollider")
        {
if (canMove) {
			Debug.Log("Collided");

            transform.localPosition = new Vector3(0, 192, 0);
            Destroy(other.gameObject);
            _boxCollider2D.enabled = false;
            canMove = false;
            canPress = true;
		}
        }
    }

    public void MoveBack()
    {
        StartCoroutine(MoveBackE());
    }



    /// <summary>
    /// Both colliders go off first, so nothing triggers during the 1 s pause. Rotation and position
    /// are then tweened back while the tool is reparented to the tray and given its tray sprite.
    /// NextTool and the done sound follow at once, without waiting for the 1 s move to finish.
    /// </summary>
    IEnumerator MoveBackE()
    {
        _boxCollider2D.enabled = false;
        _circleCollider2D.enabled = false;
        

        yield return new WaitForSeconds(1f);

        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", 0.2f, "islocal", true));

        iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time",1, "islocal", true));

        transform.parent = stationaryParent.transform;

        _rectTransform.pivot = new Vector2(0.5f, 0.5f);

        imgOfTool.sprite = spriteOfStationaryTool;
        imgOfTool.SetNativeSize();
        _tumorSurgeryManager.NextTool();
        _soundController.PlayDoneEffectSound();
        
    }



}
