/*
 * Drives the marker through the same cycle as the knife: drag, placement, joystick steering and
 * return to the tray. It responds to dragging only while objectToolCount is 2. Releasing it before
 * contact tweens it back to the tray spot saved in Start. Contact with an object tagged
 * MarkerKnifeCollider fixes it in place, shows the child marker and lets FixedUpdate move it with
 * the joystick. MarkerKnifeManager calls Rotate1 to Rotate3 as the marker fill crosses its
 * thresholds and calls MoveBack when the fill passes .9, which returns the marker and moves the
 * manager to the next tool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MarkerTool : MonoBehaviour
{
    SoundController _soundController;
    BrainSurgeryManager _brainSurgeryManager;

    public GameObject moveableParent;
    public GameObject stationaryParent;


    /// <summary>
    /// Cleared on contact, which turns the pointer-up and drag handlers off for the rest of the
    /// cycle.
    /// </summary>
    bool canMove = true;

    /// <summary>
    /// FixedUpdate moves the rigidbody only while both this and canReactByJoystick are set, and
    /// both are set together on contact.
    /// </summary>
    bool marker;

    Image imgOfTool;
    Sprite spriteOfMovableTool;
    Sprite spriteOfStationaryTool;

    /// <summary>
    /// Tray position in local space under stationaryParent. Both returns tween to it after
    /// reparenting there.
    /// </summary>
    Vector3 stationartyPos;

    Vector2 moveRectSize = new Vector2(86, 153);
    Vector2 stationaryRectSize = new Vector2(54, 372);

    RectTransform _rectTransform;
    BoxCollider2D _boxCollider2D;
    CircleCollider2D _circleCollider2D;
    Rigidbody2D _rigidbody2D;
    public float Speed;
    float movex, movey;

    public GameObject joystick;
    /// <summary>
    /// On from contact until MoveBackE, the only span in which the joystick moves the marker.
    /// </summary>
    bool canReactByJoystick;

    public GameObject childMarkerGO;
    Animator _anim;
    /// <summary>
    /// 1 after contact, 2 after the first tap and 3 after the second. At 3, ObjectPointerDown
    /// matches no branch.
    /// </summary>
    int pressedCount;

    /// <summary>
    /// WaitE clears this two seconds after the first tap. After the second tap it stays set.
    /// </summary>
    bool isAnimationRunning;

    bool isRotate1, isRotate2, isRotate3;

    // Start is called before the first frame update
    void Start()
    {
        _soundController = FindObjectOfType<SoundController>();
        _brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();

        imgOfTool = GetComponent<Image>();
        // The held sprite and the tray sprite are swapped in place, and SetNativeSize then resizes
        // the rect to each sprite.
        spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/marker");
        spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-marker");

        _rectTransform = GetComponent<RectTransform>();
        stationartyPos = transform.localPosition;

        _boxCollider2D = GetComponent<BoxCollider2D>();
        _circleCollider2D = GetComponent<CircleCollider2D>();

        _rigidbody2D = GetComponent<Rigidbody2D>();

        _anim = GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        movex = Input.GetAxis("Horizontal");
        movey = Input.GetAxis("Vertical");

        // Overwrites the Input axes read above, so the velocity follows the CnControls joystick
        // axes.
        movex = CnControls.CnInputManager.GetAxis("Horizontal");
        movey = CnControls.CnInputManager.GetAxis("Vertical");

        // For example, with a vertical axis of -1 and Speed 150, the marker moves down at 150
        // units per second. With centred axes it holds still.
        if(marker && canReactByJoystick)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(movex * Speed, movey * Speed);
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void ObjectPointerDown()
    {
        // The first tap starts Tap1 and locks taps for two seconds.
        if (pressedCount == 1 && !isAnimationRunning)
        {

            pressedCount = 2;
            _anim.SetBool("Tap1", true);

            isAnimationRunning = true;

            StartCoroutine(WaitE());
        }
        else if(pressedCount == 2 && !isAnimationRunning)
        {
            // The second tap swaps Tap1 for Tap2, and two seconds later WaitAnimationEndE turns
            // the Animator off.
            pressedCount = 3;

            isAnimationRunning = true;

            _anim.SetBool("Tap1", false);
            _anim.SetBool("Tap2", true);

            StartCoroutine(WaitAnimationEndE());
        }
    }

    IEnumerator WaitAnimationEndE()
    {
        yield return new WaitForSeconds(2f);

        // The bools are reset after the Animator is disabled, so they apply only when the next
        // contact enables it.
        _anim.enabled = false;

        _anim.SetBool("Tap1", false);
        _anim.SetBool("Tap2", false);



    }

    IEnumerator WaitE()
    {
        yield return new WaitForSeconds(2f);
        isAnimationRunning = false;

    }



    public void ObjectPointerUp()
    {
        // Applies only before contact. A placed marker returns through MoveBack.
        if (canMove)
        {
            transform.parent = stationaryParent.transform;

            _rectTransform.pivot = new Vector2(.5f, .5f);
            // Tweens home over .4s in local coordinates, after the reparent above.
            iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", .4f, "islocal", true));

            imgOfTool.sprite = spriteOfStationaryTool;
            imgOfTool.SetNativeSize();
            _boxCollider2D.enabled = false;

            _brainSurgeryManager.anyToolSelected = false;

            // Undoes the selection made in ObjectBeginDrag and resumes the tool pop animation.
            _brainSurgeryManager.StartToolPopAnim();

            imgOfTool.enabled = true;
            childMarkerGO.SetActive(false);

        }
    }

    public void ObjectBeginDrag()
    {
        // Only at objectToolCount 2, the marker's turn. The knife waits for 3.
        if (canMove && _brainSurgeryManager.objectToolCount == 2)
        {
            transform.parent = moveableParent.transform;
            // Pointer position converted to world space at depth 10 from the camera.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));


            imgOfTool.sprite = spriteOfMovableTool ;
            imgOfTool.SetNativeSize();
            // The pivot sits at the top edge so the position refers to that end. The box collider
            // is enabled only while the marker is held, so contact needs a drag.
            _rectTransform.pivot = new Vector2(.5f, 1f);
            _boxCollider2D.enabled = true;
            _brainSurgeryManager.anyToolSelected = true;

            _brainSurgeryManager.StopToolPopAnim();

        }
    }

    public void ObjectDrag()
    {
        if (canMove && _brainSurgeryManager.objectToolCount == 2)
        {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
            

        }
    }

    public void ObjectEndDrag()
    {
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Runs once, since canMove is cleared here. It snaps the marker to local x -157 of its
        // current parent and trades the box collider for the circle collider used while steering.
        if(other.gameObject.tag == "MarkerKnifeCollider" && canMove)
        {
            _soundController.PlayPopupWooshSound();
            transform.localPosition = new Vector3(-157, 0f, 0f);
            _boxCollider2D.enabled = false;
            _circleCollider2D.enabled = true;

            canMove = false;
            marker = true;

            canReactByJoystick = true;

            imgOfTool.enabled = false;
            childMarkerGO.SetActive(true);
            // Enables the two-tap sequence handled in ObjectPointerDown.
            pressedCount = 1;


            _anim.enabled = true;
        }
    }

    public void Rotate1()
    {
        if (!isRotate1)
        {

            isRotate1 = true;
        }

        // Turns the child marker to z 109 over .2s on each call. Rotate2 and Rotate3 target 0 and
        // 41 once each.
        iTween.RotateTo(childMarkerGO.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 109f), "time", .2f, "islocal", true));
        _soundController.PlayPopupWooshSound();
    }
    public void Rotate2()
    {
        if (!isRotate2)
        {
            isRotate2 = true;

            iTween.RotateTo(childMarkerGO.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0f), "time", .2f, "islocal", true));
            _soundController.PlayPopupWooshSound();
        }
    }
    public void Rotate3()
    {
        if (!isRotate3)
        {
            isRotate3 = true;

            iTween.RotateTo(childMarkerGO.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 41f), "time", .2f, "islocal", true));
            _soundController.PlayPopupWooshSound();
        }
    }



    public void MoveBack()
    {
        StartCoroutine(MoveBackE());
    }

    /// <summary>
    /// Shows the tool image, hides the marker and the joystick and disables both colliders, then
    /// after one second tweens rotation to zero and position home over one second.
    /// </summary>
    IEnumerator MoveBackE()
    {
        imgOfTool.enabled = true;
        childMarkerGO.SetActive(false);
        joystick.SetActive(false);

        _boxCollider2D.enabled = false;
        _circleCollider2D.enabled = false;

        yield return new WaitForSeconds(1f);

        // Play anim with iTween
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", .2f, "islocal", true));
        iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));

        transform.parent = stationaryParent.transform;

        _rectTransform.pivot = new Vector2(.5f, .5f);

        imgOfTool.sprite = spriteOfStationaryTool;
        imgOfTool.SetNativeSize();

        canReactByJoystick = false;

        // Called once per MoveBack call, which is how the manager learns the marker step is done.
        _brainSurgeryManager.NextTool();
        _soundController.PlayDoneEffectSound();

    }
}
