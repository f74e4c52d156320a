/*
 * Runs the knife stage of a tumor surgery scene: the knife is dragged from its tray onto a target
 * collider, then tapped three times to trace a cut path before it returns to the tray. Dragging
 * works only while the shared TumorSurgeryManager reports objectToolCount 2, and releasing early
 * sends the knife back to the tray. When the knife enters the target trigger, dragging locks and
 * tapping unlocks. Each tap starts one waypoint coroutine that tweens the knife and raises the
 * fillAmount of two images in step. The last coroutine ends in MoveBackE, which parks the knife
 * and calls NextTool on the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TumorKnifeTool : MonoBehaviour
{
    SoundController _soundController;
    TumorSurgeryManager _tumorSurgeryManager;

    public GameObject moveableParent;
    public GameObject stationaryParent;

    bool marker;
    /// <summary>
    /// True while the knife can be dragged; cleared once the knife reaches its target, after which
    /// the drag and release handlers do nothing.
    /// </summary>
    bool canMove = true;

    Image imgOfTool;
    Sprite spriteOfMovableTool;
    Sprite spriteOfStationaryTool;

    Vector2 moveRectSize = new Vector2(27f, 324f);
    Vector2 stationaryRectSize = new Vector2(64f, 148f);

    /// <summary>
    /// Local position inside the tray parent, captured in Start; every return tween aims at it, so
    /// it only makes sense once the knife is parented back to stationaryParent.
    /// </summary>
    Vector3 stationartyPos;
    RectTransform _rectTransform;
    BoxCollider2D _boxCollider2D;
    CircleCollider2D _circleCollider2D;
    Rigidbody2D _rigidbody2D;

    public float Speed;
    float movex;
    float movey;
    public GameObject joystick;
    bool canReactByJoystick;
    /// <summary>
    /// Gate for taps: set true by the trigger, false while a waypoint coroutine runs, and true
    /// again when MovePoint1 or MovePoint2 finishes.
    /// </summary>
    bool canPress;
    /// <summary>
    /// Which tap stage comes next: 0 runs MovePoint1, 1 runs MovePoint2, 2 runs MovePoint3.
    /// </summary>
    int pressCount;

    Image imgOfMarkerMark;
    public GameObject markerMarkGO;
    Image imgOfKatray;
    public GameObject katrayGO;

    float time;
    float waitTime;
    float fillAmount;
    // Use this for initialization
    void Start()
    {
        _soundController = FindObjectOfType<SoundController>();
        _tumorSurgeryManager = FindObjectOfType<TumorSurgeryManager>();
        imgOfTool = GetComponent<Image>();

        spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/knife");
        spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-knife");
        _rectTransform = GetComponent<RectTransform>();
        stationartyPos = transform.localPosition;
        _boxCollider2D = GetComponent<BoxCollider2D>();
        _circleCollider2D = GetComponent<CircleCollider2D>();
        _rigidbody2D = GetComponent<Rigidbody2D>();

        imgOfMarkerMark = markerMarkGO.GetComponent<Image>();
        imgOfKatray = katrayGO.GetComponent<Image>();

        // Each waypoint tween lasts 0.3 s but the coroutines wait only waitTime (0.2 s), so the
        // next fill step and tween begin before the previous tween has finished.
        time = .3f;
        waitTime = time - 0.1f;
    }

    void FixedUpdate()
    {
        
    }

    void Update()
    {
        
    }


    /// <summary>
    /// Taps are ignored until the trigger sets canPress. Each accepted tap clears canPress at once,
    /// so a second tap cannot start another path while one is still running.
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
                // pressCount stays at 2 here; MovePoint3 ends in MoveBack instead of setting
                // canPress again.
                canPress = false;
                StartCoroutine(MovePoint3());
                _soundController.PlayButtonTapSound();
            }
        }
    }

    /// <summary>
    /// First cut stage: it waits 1 s, then visits five waypoints, raising both fills to 0.16. With
    /// waitTime 0.2 that is 1 + 5 × 0.2 = 2 s before taps open again. The first waypoint (0, 192)
    /// is where the trigger already placed the knife.
    /// </summary>
    IEnumerator MovePoint1()
    {
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0f, 192f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        // Both images get the same fill at every step, so the mark and the katray image advance
        // together.
        imgOfMarkerMark.fillAmount = 0.03f;
        imgOfKatray.fillAmount = 0.03f;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(55f, 142f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.06f;
        imgOfKatray.fillAmount = 0.06f;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(95f, 123f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.09f;
        imgOfKatray.fillAmount = 0.09f;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(150f, 108f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.13f;
        imgOfKatray.fillAmount = 0.13f;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(223f, 122f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.16f;
        imgOfKatray.fillAmount = 0.16f;
        // Re-enables tapping so the second press can start MovePoint2.
        canPress = true;
	}

    /// <summary>
    /// Second stage: it starts from (223, 112), next to where MovePoint1 ended, and passes 14
    /// waypoints, raising both fills from 0.17 to 0.8. That takes about 1 + 14 × 0.2 = 3.8 s.
    /// </summary>
    IEnumerator MovePoint2()
    {
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(223f, 112f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.17f;
        // Copying the marker's fill keeps the two images equal without repeating each literal.
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(223f, -3f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.21f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(210f, -88f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.26f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(175f, -147f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.31f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(113f, -188f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.36f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(33f, -211f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.41f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-36f, -211f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.46f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-105f, -194f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.51f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-160f, -152f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.56f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-190f, -119f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.61f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-212f, -74f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.66f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-228f, -8f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.71f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-231f, 42f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.76f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-229f, 110f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.8f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        canPress = true;
	}

    /// <summary>
    /// Final stage: only a 0.1 s lead-in, because the first target (-229, 110) is where MovePoint2
    /// left the knife. Six steps bring both fills to 1, and after a 1 s pause MoveBack runs, about
    /// 2.3 s in all.
    /// </summary>
    IEnumerator MovePoint3()
    {
        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-229f, 110f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.81f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-163f, 122f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.84f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-112f, 135f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.88f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-66f, 154f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.92f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-31f, 173f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 0.96f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-3f, 204f, 0f), "time", time, "islocal", true));
        yield return new WaitForSeconds(waitTime);
        imgOfMarkerMark.fillAmount = 1f;
        imgOfKatray.fillAmount = imgOfMarkerMark.fillAmount;
        yield return new WaitForSeconds(1f);
        MoveBack();
    }

    /// <summary>
    /// Releasing before the knife reaches the target snaps it back to the tray with the tray sprite
    /// and restarts the manager's pop animation. Once canMove is false, release does nothing.
    /// </summary>
    public void ObjectPointerUp()
    {
        if (canMove)
        {
            transform.parent = stationaryParent.transform;
            // The pivot is reset before the tween because the drag pivot (0.5, 0.9) would offset
            // where the tray sprite lands.
            _rectTransform.pivot = new Vector2(.5f, .5f);
            iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", .4f, "islocal", true));
            imgOfTool.sprite = spriteOfStationaryTool;
            imgOfTool.SetNativeSize();
            // The box collider is off in the tray, so a resting knife cannot fire the target
            // trigger.
            _boxCollider2D.enabled = false;
            _tumorSurgeryManager.StartToolPopAnim();
        }
    }

    /// <summary>
    /// Only acts when the manager's objectToolCount is 2, so the knife can be picked up only in its
    /// turn.
    /// </summary>
    public void ObjectBeginDrag()
    {
        if (canMove && _tumorSurgeryManager.objectToolCount == 2)
        {
            transform.parent = moveableParent.transform;
            // The z of 10 is the depth passed to ScreenToWorldPoint, which sets where the knife
            // sits under the pointer.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            imgOfTool.sprite = spriteOfMovableTool;
            imgOfTool.SetNativeSize();
            // A pivot near the top puts the pointer near the upper end of the drag sprite.
            _rectTransform.pivot = new Vector2(.5f, .9f);
            // The box collider is only on while dragging, and that is what lets OnTriggerEnter2D
            // detect the target.
            _boxCollider2D.enabled = true;
            _tumorSurgeryManager.StopToolPopAnim();
        }
    }

    public void ObjectDrag()
    {
        if (canMove && _tumorSurgeryManager.objectToolCount == 2)
        {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
        }
    }

    public void ObjectEndDrag()
    {
    }

    /// <summary>
    /// The canMove check makes this fire once. The knife snaps to (0, 192), which is MovePoint1's
    /// first waypoint, switches from the box collider to the circle collider, and locks dragging
    /// while it unlocks tapping.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "2KnifeCollider" && canMove)
        {
            transform.localPosition = new Vector3(0f, 192f, 0f);
            _boxCollider2D.enabled = false;
            _circleCollider2D.enabled = true;
            canMove = false;
            canPress = true;
            _soundController.PlayButtonTapSound();
        }
    }

    public void MoveBack()
    {
        StartCoroutine(MoveBackE());
    }

    /// <summary>
    /// It turns off the joystick and both colliders first, so nothing reacts during the 1 s pause.
    /// Then it starts a 0.2 s rotation reset and a 1 s local move to stationartyPos.
    /// </summary>
    IEnumerator MoveBackE()
    {
        joystick.SetActive(false);
        _boxCollider2D.enabled = false;
        _circleCollider2D.enabled = false;
        yield return new WaitForSeconds(1f);
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.2f, "islocal", true));
        iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));

        // It reparents to the tray and restores the tray pivot and sprite. The move tween is
        // local, so its target is read in this parent's space.
        transform.parent = stationaryParent.transform;
        _rectTransform.pivot = new Vector2(.5f, .5f);
        imgOfTool.sprite = spriteOfStationaryTool;
        imgOfTool.SetNativeSize();
        canReactByJoystick = false;
        // Hands control to the manager for the next tool and plays the completion sound.
        _tumorSurgeryManager.NextTool();
        _soundController.PlayDoneEffectSound();
    }
}
