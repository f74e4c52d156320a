/*
 * Runs a second tweezer step at BrainSurgeryManager.objectToolCount 9. The tool is dragged from
 * its slot, picks an item up by touching the KhaalCollectTray trigger, and places it by touching
 * the HeadKhaalAttach trigger. Picking up sends the tray away through MoveAwayWithoutKhaal.
 * Placing pops khaalGO into view, shows headSewKhaal and starts MoveBackE. Together, canMove and
 * isCollectedKhaal select the mode: empty and movable, carrying, or finished. After the return,
 * the manager gets NextTool and then Bar3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class TweezerToolBar2 : MonoBehaviour
{
   
    SoundController _soundController;

    BrainSurgeryManager _brainSurgeryManager;
    public GameObject moveableParent;
    public GameObject stationaryParent;

    private bool marker;

    /// <summary>
    /// Cleared when the item is placed. After that, neither drag branch moves the tool and the head
    /// trigger is ignored.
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
    /// Set when the tray is touched. From then on, a release no longer returns the tool and
    /// dragging no longer needs the step check.
    /// </summary>
    bool isCollectedKhaal;

    public GameObject khaalCollectTrayGO;
    KhaalCollectTray _khaalCollectTray;

    public GameObject khaalGO;
    public GameObject headSewKhaal;

    /// <summary>
    /// MoveBackE reads this after its one-second wait, so setting it after MoveBack() is called
    /// still takes effect.
    /// </summary>
    bool khaalAttachedToHead;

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
        stationartyPos = transform.localPosition;

        _boxCollider2D = GetComponent<BoxCollider2D>();

        _khaalCollectTray=khaalCollectTrayGO.GetComponent<KhaalCollectTray>();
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

        // Only an empty-handed release sends the tool back. While carrying, the tool stays where
        // it was released.
        if (canMove && !isCollectedKhaal)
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

        // A pick-up needs the manager at step 9, a free tool and nothing already held.
        if (canMove && !isCollectedKhaal && _brainSurgeryManager.objectToolCount==9)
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
        if (canMove && _brainSurgeryManager.objectToolCount == 9)
        {
            transform.position = (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)));
        }

        // After pickup the tool follows the pointer without the step check, unlike the normal drag
        // branch, until the mole is attached.
        if(canMove && isCollectedKhaal)
        {
             transform.position = (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10)));

        }

    }

    public void ObjectEndDrag()
    {

    }




    void OnTriggerEnter2D(Collider2D other)
    {
        // Placement needs the item to be held, and the canMove check keeps it from running twice.
        if (other.gameObject.tag == "HeadKhaalAttach" && isCollectedKhaal)
        {
            if (canMove)
            {

                canMove = false;
                Debug.Log("Collided with head khaal attach");
                imgOfTool.sprite = spriteOfMovableTool;


                StartCoroutine(KhaalAttachToHeadE());
                // MoveBackE disables the collider before its first yield, so no further triggers
                // arrive while the tool waits to return.
                MoveBack();
                headSewKhaal.SetActive(true);

                khaalAttachedToHead = true;

                _soundController.PlaySkinSound();
            }


        }


        // Pick-up works only while empty-handed, so a second touch of the tray does not collect
        // again.
        if (other.gameObject.tag == "KhaalCollectTray" && !isCollectedKhaal)
        {

            imgOfTool.sprite = spriteOfTweezerWithKhaal;
                Debug.Log("Khaal collect tray collision");
            isCollectedKhaal = true;

            _khaalCollectTray.MoveAwayWithoutKhaal();

            _soundController.PlaySkinSound();
        }
        
       
    }


    IEnumerator KhaalAttachToHeadE()
    {

        // After a short delay, khaalGO scales to 1.2 and back to 1 over 0.07 s each, about 0.19 s
        // in total.
        yield return new WaitForSeconds(0.05f);
        khaalGO.SetActive(true);
        iTween.ScaleTo(khaalGO.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.07f, "islocal", true));
        yield return new WaitForSeconds(0.07f);
        iTween.ScaleTo(khaalGO.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.07f, "islocal", true));
    }


    public void MoveBack()
    {
        StartCoroutine(MoveBackE());
    }

    IEnumerator MoveBackE()
    {

        _boxCollider2D.enabled = false;
        yield return new WaitForSeconds(1f);

        iTween.RotateTo(gameObject,iTween.Hash("rotation",new Vector3(0,0,0),"time",.2,"islocal",true));
        iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));

        transform.parent = stationaryParent.transform;
        _rectTransform.pivot = new Vector2(0.5f, 0.5f);
        imgOfTool.sprite = spriteOfStationaryTool;
        imgOfTool.SetNativeSize();


        // Only a return after placement advances the step, and NextTool is called before Bar3.
        if (khaalAttachedToHead)
        {



            _brainSurgeryManager.NextTool();

            _brainSurgeryManager.Bar3();
           
           
        }
    }

}
