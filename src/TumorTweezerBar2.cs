/*
 * Runs a draggable UI tweezer for the bug-catching step, driven entirely by pointer-event
 * callbacks and 2D trigger hits. While the manager's objectToolCount is 4, the player drags the
 * tool off its tray spot; touching an Insect1 or Insect2 trigger destroys that insect, shows a
 * tweezer-with-insect sprite, locks normal movement and renames the object Bug1 or Bug2. The
 * gameObject name serves as state: only a tweezer named TweezerToolBar2 picks up insects, and only
 * one named Bug1 or Bug2 reacts to the BugCollectTray. Dropping a bug on the tray plays a particle
 * burst and, after two seconds, returns the tool to its stored local position, finishing the step
 * once more than one bug has been caught.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TumorTweezerBar2 : MonoBehaviour {

    SoundController _soundController;
    TumorSurgeryManager _tumorSurgeryManager;

    public GameObject moveableParent;
    public GameObject stationaryParent;

    bool canMove = true;
    bool marker;

    Image imgOfTool;
    Sprite spriteOfMovableTool;
    Sprite spriteOfStationaryTool;

    Sprite spriteOfTweezerWithBug1;
    Sprite spriteOfTweezerWithBug2;

    Vector2 moveRectSize = new Vector2(321f, 290f);
    Vector2 stationaryRectSize = new Vector2(98f, 143f);
    /// <summary>
    /// Resting local position, captured in Start before any drag reparents the tool; both return
    /// tweens aim here.
    /// </summary>
    Vector3 stationartyPos;

    RectTransform _rectTransform;
    BoxCollider2D _boxCollider2D;

    bool isCollectedKhaal;
    bool khaalTransferedToTray;

    bool isCollectedBug;
    

    public GameObject finishParticle;
    /// <summary>
    /// Raised once per insect caught; MoveBackE checks it to decide whether the step is complete.
    /// </summary>
    int bugCount;

    public GameObject hint1OfCottonTool, hint2OfCottonTool;

    // Use this for initialization
    void Start () {
        _soundController = FindObjectOfType<SoundController>();
        _tumorSurgeryManager = FindObjectOfType<TumorSurgeryManager>();

        imgOfTool = GetComponent<Image>();
        spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/tweezer");
        spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-tweezer");
        spriteOfTweezerWithBug1 = Resources.Load<Sprite>("Tumor_gameplay/insect_tweezer");
        spriteOfTweezerWithBug2 = Resources.Load<Sprite>("Tumor_gameplay/insect_tweezer2");

        _rectTransform = GetComponent<RectTransform>();
        stationartyPos = transform.localPosition;

        _boxCollider2D = GetComponent<BoxCollider2D>();

    }

    void FixedUpdate()
    {

    }
	
	// Update is called once per frame
	void Update () {
    }

    public void ObjectPointerDown()
    {
    }

    public void ObjectPointerUp()
    {
        // Releasing an empty tool snaps it back to the tray in 0.4 seconds and turns its collider
        // off so it cannot trigger while resting. Releasing while holding a bug does nothing, so
        // the next drag continues toward the collect tray.
        if (canMove)
        {
            transform.parent = stationaryParent.transform;
            _rectTransform.pivot = new Vector2(.5f, .5f);
            iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", .4f, "islocal", true));
            imgOfTool.sprite = spriteOfStationaryTool;
            imgOfTool.SetNativeSize();
            _boxCollider2D.enabled = false;
            _tumorSurgeryManager.StartToolPopAnim();
        } else if (!canMove && isCollectedBug)
        {
        }
    }

    public void ObjectBeginDrag()
    {
        // Dragging starts only on this tool's turn (objectToolCount is 4); enabling the collider
        // here is what lets it touch insects.
        if (canMove && _tumorSurgeryManager.objectToolCount == 4)
        {
            transform.parent = moveableParent.transform;
            // The z of 10 is the distance in front of the camera used for the screen-to-world
            // conversion.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            imgOfTool.sprite = spriteOfMovableTool;
            imgOfTool.SetNativeSize();
            _rectTransform.pivot = new Vector2(.5f, .5f);
            _boxCollider2D.enabled = true;
            _tumorSurgeryManager.StopToolPopAnim();
        }
    }


    public void ObjectDrag()
    {
        if (_tumorSurgeryManager.objectToolCount == 4)
        {
            if (canMove)
            {
                transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            }
            // After a catch canMove is false, so this branch is what keeps the loaded tweezer
            // following the pointer until it reaches the tray.
            if (!canMove && isCollectedBug)
            {
                transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));         
            }
        }
    }

    public void ObjectEndDrag()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The name check stops a tweezer already holding a bug from taking another; the rename
        // below moves it out of this state.
        if (other.gameObject.tag == "Insect1" && gameObject.name == "TweezerToolBar2")
        {
            imgOfTool.sprite = spriteOfTweezerWithBug1;
            Destroy(other.gameObject);
            canMove = false;
            isCollectedBug = true;
            bugCount++;
            gameObject.name = "Bug1";
            _soundController.PlayCatchingBugsSound();
        }

        if (other.gameObject.tag == "Insect2" && gameObject.name == "TweezerToolBar2")
        {
            imgOfTool.sprite = spriteOfTweezerWithBug2;
            Destroy(other.gameObject);
            canMove = false;
            isCollectedBug = true;
            bugCount++;
            gameObject.name = "Bug2";
            _soundController.PlayCatchingBugsSound();
        }

        if (other.gameObject.tag == "BugCollectTray")
        {
            // Only a loaded tweezer counts; an empty one touching the tray is ignored.
            if (gameObject.name == "Bug1" || gameObject.name == "Bug2")
            {
                // Clearing isCollectedBug stops ObjectDrag from moving it, and the collider is off
                // so the tray cannot fire again during the return.
                _boxCollider2D.enabled = false;
                imgOfTool.sprite = spriteOfMovableTool;
                isCollectedBug = false;
                StartCoroutine(BugCollectedMoveBackE());
                MoveBack();
                _soundController.PlayDoneEffectSound();
            }            
        }
    }

    public void MoveBack()
    {
        StartCoroutine(MoveBackE());
    }

    IEnumerator MoveBackE()
    {
        _boxCollider2D.enabled = false;
        yield return new WaitForSeconds(2);
        // Restoring the name is what lets the tool pick up the next insect.
        gameObject.name = "TweezerToolBar2";
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", .2f, "islocal", true));
        iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));
        transform.parent = stationaryParent.transform;
        _rectTransform.pivot = new Vector2(.5f, .5f);
        imgOfTool.sprite = spriteOfStationaryTool;
        imgOfTool.SetNativeSize();
        canMove = true;
        
        // Example: after the first bug bugCount is 1, so the tool stays usable; after the second
        // it is 2, so the tool stays locked, the cotton-tool hints appear and the manager moves
        // on.
        if (bugCount > 1)
        {
            canMove = false;
            hint1OfCottonTool.SetActive(true);
            hint2OfCottonTool.SetActive(true);
            _tumorSurgeryManager.NextTool();
        }
      
    }

    IEnumerator BugCollectedMoveBackE()
    {
        // Shows the particle for 1.5 seconds, running alongside the two-second wait in MoveBackE.
        finishParticle.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        finishParticle.SetActive(false);
    }
    
}
