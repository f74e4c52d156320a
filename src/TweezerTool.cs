/*
 * Runs a tweezer step. The tool can be dragged only while BrainSurgeryManager.objectToolCount is
 * 4, and releasing it before it holds anything tweens it back to its slot. Entering a HeadLaali
 * trigger ends normal dragging, marks the item as collected, tells the manager and calls MoveIn on
 * the KhaalCollectTray component; after that, the tool keeps following the pointer. Touching the
 * KhaalCollectTray trigger while carrying starts MoveBackE. MoveBackE returns the tool and,
 * because the transfer flag is set, advances the manager and hides the cut and marker objects. The
 * manager's anyToolSelected flag and pop animation are toggled on pick-up and on a normal release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class TweezerTool : MonoBehaviour
{
    SoundController _soundController;

    BrainSurgeryManager _brainSurgeryManager;
    public GameObject moveableParent;
    public GameObject stationaryParent;

    private bool marker;

    /// <summary>
    /// Stays true until the item is collected. After that, ObjectPointerUp no longer sends the tool
    /// back and ObjectBeginDrag does nothing.
    /// </summary>
    bool canMove = true;

    private Image imgOfTool;
    private Sprite spriteOfMovableTool;
    private Sprite spriteOfStationaryTool;
    private Sprite spriteOfTweezerWithKhaal;

    Vector2 moveRectSize = new Vector2(321f, 290f);
    Vector2 stationaryRectSize = new Vector2(98f, 143f);

    Vector3 stationartyPos;

    RectTransform _rectTransform;

    BoxCollider2D _boxCollider2D;

    /// <summary>
    /// Set on collection. It keeps ObjectDrag moving the tool after canMove is cleared, and it
    /// makes the tray trigger respond.
    /// </summary>
    bool isCollectedKhaal;

    public GameObject khaalCollectTrayGO;
    KhaalCollectTray _khaalCollectTray;

    /// <summary>
    /// Set on reaching the tray. MoveBackE reads it after its one-second wait to decide whether the
    /// step is complete.
    /// </summary>
    bool khaalTransferedToTray;


    //others
    public GameObject cutKnifeGO, markerMarkGO, cut1GO;
    // Use this for initialization
    void Start()
    {
        _soundController = FindObjectOfType<SoundController>();
        _brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();

        imgOfTool = GetComponent<Image>();
        spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/tweezer");
        spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-tweezer");
        spriteOfTweezerWithKhaal = Resources.Load<Sprite>("BrainSurgery/tweezer-1");
        _rectTransform = GetComponent<RectTransform>();
        // Local position at Start. Each return re-parents the tool to stationaryParent and tweens
        // back to this value as a local position.
        stationartyPos = transform.localPosition;

        _boxCollider2D = GetComponent<BoxCollider2D>();

        _khaalCollectTray = khaalCollectTrayGO.GetComponent<KhaalCollectTray>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {

    }
    void Update()
    {

    }


    public void ObjectPointerDown()
    {

    }

    public void ObjectPointerUp()
    {

        // Only a release during normal dragging returns the tool here. Once an item is collected,
        // the return goes through MoveBackE instead.
        if (canMove)
        {
            transform.parent = stationaryParent.transform;

            _rectTransform.pivot = new Vector2(0.5f, 0.5f);
            iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 0.4f, "islocal", true));
            imgOfTool.sprite = spriteOfStationaryTool;
            imgOfTool.SetNativeSize();
            _boxCollider2D.enabled = false;

            _brainSurgeryManager.anyToolSelected = false;
            _brainSurgeryManager.StartToolPopAnim();



        }
    }

    public void ObjectBeginDrag()
    {

        // A pick-up is allowed only at manager step 4 and before anything has been collected.
        if (canMove && _brainSurgeryManager.objectToolCount == 4)
        {
            transform.parent = moveableParent.transform;

            transform.position = (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)));
            imgOfTool.sprite = spriteOfMovableTool;
            imgOfTool.SetNativeSize();
            _rectTransform.pivot = new Vector2(0.5f, 0.5f);
            _boxCollider2D.enabled = true;

            _brainSurgeryManager.anyToolSelected = true;
            _brainSurgeryManager.StopToolPopAnim();

        }
    }

    public void ObjectDrag()
    {
        if (canMove && _brainSurgeryManager.objectToolCount == 4)
        {
            transform.position = (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)));
        }

        // After collection, canMove is false, so this second branch is what keeps the tool under
        // the pointer.
        if (isCollectedKhaal && _brainSurgeryManager.objectToolCount == 4)
        {
            transform.position = (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)));

        }

    }

    public void ObjectEndDrag()
    {

    }




    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "HeadLaali")
        {
            // The sound plays on every HeadLaali entry, but the collection itself runs only once,
            // while canMove is still true.
            _soundController.PlaySkinSound();
            if (canMove)
            {

                canMove = false;
                isCollectedKhaal = true;
                Debug.Log("Collided with khaal");
                _brainSurgeryManager.KhaalCollectedByTweezer();
                imgOfTool.sprite = spriteOfTweezerWithKhaal;
                _khaalCollectTray.MoveIn();
            }



        }


        // The item must be held, so touching the tray empty-handed does nothing.
        if (other.gameObject.tag == "KhaalCollectTray" && isCollectedKhaal)
        {
            imgOfTool.sprite = spriteOfMovableTool;
            MoveBack();
            Debug.Log("Khaal collect tray collision");
            khaalTransferedToTray = true;

            _soundController.PlaySkinSound();

        }


    }


    public void MoveBack()
    {
        StartCoroutine(MoveBackE());
    }


    void DisableCutAndMarkerMark()
    {
        cut1GO.SetActive(false);
        cutKnifeGO.SetActive(false);
        markerMarkGO.SetActive(false);
    }

    IEnumerator MoveBackE()
    {

        // Turning the collider off first stops further trigger events while the tool waits and
        // travels back.
        _boxCollider2D.enabled = false;
        yield return new WaitForSeconds(1f);

        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", .2, "islocal", true));
        iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));

        transform.parent = stationaryParent.transform;
        _rectTransform.pivot = new Vector2(0.5f, 0.5f);
        imgOfTool.sprite = spriteOfStationaryTool;
        imgOfTool.SetNativeSize();


        // This runs right after the return tweens start, so the manager advances while the tool is
        // still moving to its slot.
        if (khaalTransferedToTray)
        {

            _brainSurgeryManager.UnFoldedKhaal();
            _brainSurgeryManager.NextTool();

            DisableCutAndMarkerMark();
            _soundController.PlayDoneEffectSound();
        }
    }

}
