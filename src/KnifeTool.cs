/*
 * Drives the knife through a cycle of drag, placement, joystick steering and return to the tray.
 * It can be dragged only while the surgery manager's objectToolCount is 3. If it is released
 * before contact, it slides back to the tray spot recorded in Start. A collision with an object
 * tagged MarkerKnifeCollider locks it in place, shows the child marker and hands movement to the
 * joystick in FixedUpdate. MarkerKnifeManager then calls the Rotate methods as the knife fill
 * grows, and calls MoveBack near the end, which sends the knife home and asks the manager for the
 * next tool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KnifeTool : MonoBehaviour
{
    SoundController _soundController;
    BrainSurgeryManager _brainSurgeryManager;
    public GameObject moveableParent;
    public GameObject stationaryParent;

    
    /// <summary>
    /// Cleared on contact. After that the drag and pointer-up handlers do nothing, so the knife
    /// can't be picked up again or snapped back by hand.
    /// </summary>
    bool canMove = true;

    /// <summary>
    /// Set together with canReactByJoystick on contact, and FixedUpdate needs both before it drives
    /// the rigidbody.
    /// </summary>
    bool marker;

    Image imgOfTool;
    Sprite spriteOfMovableTool;
    Sprite spriteOfStationaryTool;

    /// <summary>
    /// Local position under stationaryParent, captured in Start. Both return paths tween to it in
    /// local space, so it only means the tray spot while the knife is parented there.
    /// </summary>
    Vector3 stationartyPos;

    Vector2 moveRectSize = new Vector2(27, 324);
    Vector2 stationaryRectSize = new Vector2(64, 148);

    RectTransform _rectTransform;
    BoxCollider2D _boxCollider2D;
    CircleCollider2D _circleCollider2D;
    Rigidbody2D _rigidbody2D;
    public float Speed;
    float movex, movey;

    public GameObject joystick;
    /// <summary>
    /// Turned on at contact and off in MoveBackE, which bounds the window in which joystick input
    /// moves the knife.
    /// </summary>
    bool canReactByJoystick;

    public GameObject childMarkerGO;
    Animator _anim;
    /// <summary>
    /// Tap stage: 0 until contact, 1 when ready for the first tap, 2 after it and 3 after the
    /// second, after which taps match neither branch.
    /// </summary>
    int pressedCount;

    /// <summary>
    /// Blocks taps while an animation plays. WaitE clears it after the first tap, but it stays set
    /// after the second.
    /// </summary>
    bool isAnimationRunning;

    bool isRotate1, isRotate2, isRotate3;

    // Start is called before the first frame update
    void Start()
    {
        _soundController = FindObjectOfType<SoundController>();
        _brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();

        imgOfTool = GetComponent<Image>();
        // Sprites are swapped between the tray look and the held look, and SetNativeSize after
        // each swap resizes the RectTransform to the new sprite.
        spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/knife");
        spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-knife");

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

        // These CnControls axes replace the Input values read just above, so only they reach the
        // velocity.
        movex = CnControls.CnInputManager.GetAxis("Horizontal");
        movey = CnControls.CnInputManager.GetAxis("Vertical");

        // Velocity is axis times Speed. For example, a horizontal axis of .5 with Speed 200 gives
        // 100 units per second to the right, and axes at rest stop the knife.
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
        // The first tap after contact starts Tap1, and WaitE holds off further taps for two
        // seconds.
        if (pressedCount == 1 && !isAnimationRunning)
        {
            pressedCount = 2;
            _anim.SetBool("Tap1", true);

            isAnimationRunning = true;

            StartCoroutine(WaitE());
        }
        else if (pressedCount == 2 && !isAnimationRunning)
        {
            // The second tap switches to Tap2. WaitAnimationEndE then disables the Animator, and
            // with pressedCount at 3, later taps change nothing.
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

        // The Animator is disabled before the bools are cleared, so the cleared values take effect
        // only when OnCollisionEnter2D enables it again.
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
        // Only before contact. After placement the knife goes home through MoveBack instead.
        if (canMove)
        {
            transform.parent = stationaryParent.transform;

            _rectTransform.pivot = new Vector2(.5f, .5f);
            // Slides back to the tray spot over .4s in local space, which relies on the reparent
            // above having happened first.
            iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", .4f, "islocal", true));

            imgOfTool.sprite = spriteOfStationaryTool;
            imgOfTool.SetNativeSize();

            _boxCollider2D.enabled = false;

            _brainSurgeryManager.anyToolSelected = false;
            // Releasing the tool frees the selection and restarts the tool pop animation that
            // ObjectBeginDrag stopped.
            _brainSurgeryManager.StartToolPopAnim();

            imgOfTool.enabled = true;
            childMarkerGO.SetActive(false);
        }
    }

    public void ObjectBeginDrag()
    {
        // objectToolCount decides which tool responds: the knife only at 3, the marker at 2.
        if(canMove && _brainSurgeryManager.objectToolCount == 3)
        {
            transform.parent = moveableParent.transform;
            // Converts the pointer's screen position to world space at depth 10 from the camera,
            // so the knife appears under the pointer.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));


            imgOfTool.sprite = spriteOfMovableTool;
            imgOfTool.SetNativeSize();

            // The pivot is set near the top edge, so the knife's position tracks that point. The
            // box collider is enabled only while the knife is held, so contact can happen only
            // during a drag.
            _rectTransform.pivot = new Vector2(.5f, .9f);
            _boxCollider2D.enabled = true;

            _brainSurgeryManager.anyToolSelected = true;

            _brainSurgeryManager.StopToolPopAnim();

        }
    }

    public void ObjectDrag()
    {
        if (canMove && _brainSurgeryManager.objectToolCount == 3)
        {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
            
        }
    }

    public void ObjectEndDrag()
    {
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Fires at most once, because canMove is cleared inside. The knife snaps to local x -157
        // of its current parent and switches from the box collider to the circle collider for
        // steering.
        if(other.gameObject.tag == "MarkerKnifeCollider" && canMove)
        {
            _soundController.PlayPopupWooshSound();
            transform.localPosition = new Vector3(-157f, 0f, 0f);
            _boxCollider2D.enabled = false;
            _circleCollider2D.enabled = true;

            canMove = false;
            marker = true;

            canReactByJoystick = true;

            imgOfTool.enabled = false;
            childMarkerGO.SetActive(true);
            // Arms the two-tap animation sequence in ObjectPointerDown.
            pressedCount = 1;

            _anim.enabled = true;

        }
    }

    public void Rotate1()
    {

        if(!isRotate1)
        {
            
            isRotate1 = true;
        }
         
        // Turns the child marker to z 109 over .2s on every call, while Rotate2 and Rotate3 turn
        // it to 0 and 41 at most once each.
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
    /// Hides the marker and the joystick and disables both colliders at once, then waits one second
    /// before tweening rotation to zero and position home over one second.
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


        // Runs on each MoveBack call, so the manager advances once per call.
        _brainSurgeryManager.NextTool();
        _soundController.PlayDoneEffectSound();

    }
}
