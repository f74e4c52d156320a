/*
 * Runs a draggable UI tweezer for the step where the manager's objectToolCount is 9. The player
 * drags it from its tray spot to a KhaalCollectTray trigger, which loads it (new sprite, canMove
 * false), and then to a KhaalCollider trigger, which tells the manager to attach the khaal to the
 * head. isCollectedKhaal and khaalTransferedToTray are set in that order, and ObjectDrag follows
 * the pointer only while the tool is free or carrying. After delivery MoveBackE waits one second,
 * tweens the tool back to its stored local position and asks the manager for the next tool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TumorTweezerBar3 : MonoBehaviour {

    SoundController _soundController;
    TumorSurgeryManager _tumorSurgeryManager;

    public GameObject moveableParent;
    public GameObject stationaryParent;

    bool canMove = true;
    bool marker;

    Image imgOfTool;
    Sprite spriteOfMovableTool;
    Sprite spriteOfStationaryTool;
    Sprite spriteOfTweezerWithKhaal;

    Vector2 moveRectSize = new Vector2(321f, 290f);
    Vector2 stationaryRectSize = new Vector2(98f, 143f);
    /// <summary>
    /// Resting local position, captured in Start before any drag reparents the tool.
    /// </summary>
    Vector3 stationartyPos;

    RectTransform _rectTransform;
    BoxCollider2D _boxCollider2D;

    bool isCollectedKhaal;
    public GameObject khaalCollectTrayGO;
    TumorKhaalCollectTray _khaalCollectTray;
    bool khaalTransferedToTray;


	// Use this for initialization
	void Start () {
        _soundController = FindObjectOfType<SoundController>();
        _tumorSurgeryManager = FindObjectOfType<TumorSurgeryManager>();

        imgOfTool = GetComponent<Image>();
        spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/tweezer");
        spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-tweezer");
        spriteOfTweezerWithKhaal = Resources.Load<Sprite>("BrainSurgery/tweezer-1");

        _rectTransform = GetComponent<RectTransform>();
        stationartyPos = transform.localPosition;

        _boxCollider2D = GetComponent<BoxCollider2D>();
        _khaalCollectTray = khaalCollectTrayGO.GetComponent<TumorKhaalCollectTray>();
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
        // Releasing an unloaded tool snaps it back to the tray in 0.4 seconds with its collider
        // off; once loaded, canMove is false and a release leaves it where it was dropped.
        if (canMove)
        {
            transform.parent = stationaryParent.transform;
            _rectTransform.pivot = new Vector2(.5f, .5f);
            iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", .4f, "islocal", true));
            imgOfTool.sprite = spriteOfStationaryTool;
            imgOfTool.SetNativeSize();
            _boxCollider2D.enabled = false;
            _tumorSurgeryManager.StartToolPopAnim();
        }
    }

    public void ObjectBeginDrag()
    {
        // Dragging starts only when objectToolCount is 9; enabling the collider lets it reach the
        // triggers.
        if (canMove && _tumorSurgeryManager.objectToolCount == 9)
        {
            transform.parent = moveableParent.transform;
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
        if (_tumorSurgeryManager.objectToolCount == 9)
        {
            if (canMove)
            {
                transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            }
            // After pickup canMove is false, so this branch keeps the loaded tweezer following the
            // pointer; it stops once delivery sets khaalTransferedToTray.
            if (isCollectedKhaal && !khaalTransferedToTray)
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
        // Pickup needs an unloaded, free tool; because of the else-if, a loaded tweezer touching
        // the tray again does nothing.
        if (other.gameObject.tag == "KhaalCollectTray" && !isCollectedKhaal)
        {
            if (canMove)
            {
                isCollectedKhaal = true;
                imgOfTool.sprite = spriteOfTweezerWithKhaal;
                canMove = false;
                _soundController.PlaySkinSound();
            }
        } else if (other.gameObject.tag == "KhaalCollider" && isCollectedKhaal)
        {
            // Delivery counts only after pickup; the stationary sprite shows an empty tweezer
            // again.
            khaalTransferedToTray = true;
            imgOfTool.sprite = spriteOfStationaryTool;
            _tumorSurgeryManager.KhaalAttachToHead();
            // MoveBack turns the collider off at once, so no further triggers fire during the
            // return.
            MoveBack();
            _soundController.PlaySkinSound();
        }
    }

    public void MoveBack()
    {
        StartCoroutine(MoveBackE());
    }

    IEnumerator MoveBackE()
    {
        _boxCollider2D.enabled = false;
        yield return new WaitForSeconds(1);
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", .2f, "islocal", true));
        iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));
        transform.parent = stationaryParent.transform;
        _rectTransform.pivot = new Vector2(.5f, .5f);
        imgOfTool.sprite = spriteOfStationaryTool;
        imgOfTool.SetNativeSize();
        // Advancing the tool sequence only after delivery keeps the manager from moving on when
        // MoveBackE runs for any other reason.
        if (khaalTransferedToTray)
        {
            _tumorSurgeryManager.NextTool();
            _soundController.PlayDoneEffectSound();
        }
        
    }
}
