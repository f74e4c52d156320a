/*
 * Drives a draggable UI sewing tool that makes one stitch each time it is dropped onto a
 * SewCollider-tagged target, and returns to its tray after each one. Dragging is enabled only
 * while the shared TumorSurgeryManager reports an objectToolCount of 10. A hit hides the tool
 * sprite, shows sewingGO at an offset from the target and counts the stitch. The sixteenth hit
 * marks the tool processed and calls NextTool, and after the return tween StitchesRemove is
 * called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TumorSewTool : MonoBehaviour
{
    SoundController _soundController;
    TumorSurgeryManager _tumorSurgeryManager;
    public GameObject moveableParent;
    public GameObject stationaryParent;

    bool marker;

    Image imgOfTool;
    Sprite spriteOfMovableTool;
    Sprite spriteOfStationaryTool;

    Vector3 stationartyPos;

    RectTransform _rectTransform;
    BoxCollider2D _boxCollider2D;

    /// <summary>
    /// Number of target hits so far; hits 1 to 15 just send the tool back, and the 16th finishes
    /// the tool.
    /// </summary>
    bool isCollectedKhaal;
    int count;

    public GameObject sewingGO;

    Vector2 moveRectSize = new Vector2(56, 55);
    Vector2 stationaryRectSize = new Vector2(56, 55);

    /// <summary>
    /// Set on the final stitch so that MoveBackE calls StitchesRemove after the tool returns.
    /// </summary>
    bool toolProcessed;
    /// <summary>
    /// Cleared during a hit and its return so the drag and pointer-up handlers do nothing until
    /// MoveBackE restores it.
    /// </summary>
    bool canMove = true;

    // Use this for initialization
    void Start()
    {
        _soundController = FindObjectOfType<SoundController>();
        _tumorSurgeryManager = FindObjectOfType<TumorSurgeryManager>();

        imgOfTool = GetComponent<Image>();
        spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/sew");
        spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-sew");

        _rectTransform = GetComponent<RectTransform>();

        stationartyPos = transform.localPosition;

        _boxCollider2D = GetComponent<BoxCollider2D>();

    }

    private void FixedUpdate()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ObjectPointerDown()
    {

    }

    /// <summary>
    /// A release with canMove still true never reached a target, so the tool is sent back to the
    /// tray in 0.4 s and StartToolPopAnim is called.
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
    /// Pickup only works when objectToolCount is 10. It reparents the tool, moves it to the pointer
    /// with a centred pivot, and enables the collider that detects a stitch target.
    /// </summary>
    public void ObjectBeginDrag()
    {

        if (canMove)
        {
            if (_tumorSurgeryManager.objectToolCount == 10)
            {

                transform.parent = moveableParent.transform;

                transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

                imgOfTool.sprite = spriteOfMovableTool;
                imgOfTool.SetNativeSize();

                _rectTransform.pivot = new Vector2(0.5f, 0.5f);

                _boxCollider2D.enabled = true;

                _tumorSurgeryManager.StopToolPopAnim();
            }
        }

    }

    public void ObjectDrag()
    {
        if (canMove)
        {
            if (_tumorSurgeryManager.objectToolCount == 10)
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

        if (other.gameObject.tag == "SewCollider")
        {
            _boxCollider2D.enabled = false;
            canMove = false;
            count++;
            imgOfTool.enabled = false;
            sewingGO.SetActive(true);
            // Places the tool 53 units left of and 35 units below the target, using the target's
            // local coordinates as its own.
            transform.localPosition = new Vector3(other.transform.localPosition.x - 53, other.transform.localPosition.y - 35, other.transform.localPosition.z);

            // For example, the 15th hit still just returns, while the 16th takes the else branch,
            // where ToolProcessed also starts MoveBack.
            if (count < 16)
            {
                MoveBack();
            }
            else if (count > 15)
            {
                ToolProcessed();
                Debug.Log("Finished");
            }
        }
    }

    public void MoveBack()
    {
        StartCoroutine(MoveBackE());
    }

    public void ToolProcessed()
    {
        canMove = false;
        toolProcessed = true;
        _tumorSurgeryManager.NextTool();
        MoveBack();
    }
    /// <summary>
    /// Plays the whoosh twice, 0.7 s apart. After 1.7 s in all it restores the tool sprite and
    /// hides sewingGO before tweening back. canMove is set true here even after the final stitch,
    /// overriding ToolProcessed.
    /// </summary>
    IEnumerator MoveBackE()
    {
        _boxCollider2D.enabled = false;
        _soundController.PlayPopupWooshSound();
        yield return new WaitForSeconds(0.7f);
        _soundController.PlayPopupWooshSound();
        yield return new WaitForSeconds(1f);
        imgOfTool.enabled = true;
        sewingGO.SetActive(false);

        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", 0.2f, "islocal", true));

        iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));

        transform.parent = stationaryParent.transform;

        _rectTransform.pivot = new Vector2(0.5f, 0.5f);

        imgOfTool.sprite = spriteOfStationaryTool;
        imgOfTool.SetNativeSize();
        canMove = true;
        if (toolProcessed)
        {
            Debug.Log("Done");
            _tumorSurgeryManager.StitchesRemove();
        }

    }



}
