/*
 * Runs the laser stage of the tumor surgery: the laser is dragged from its tray over a tumor
 * trigger, where it flickers between two sprites and plays a looping sound until it leaves.
 * Dragging works only while the shared TumorSurgeryManager reports objectToolCount 6, and
 * releasing snaps the laser back to the tray. When ToolProcessed is called, the laser locks, the
 * manager moves on, and MoveBackE returns the laser to the tray.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TumorLaserTool : MonoBehaviour
{
    SoundController _soundController;
    TumorSurgeryManager _tumorSurgeryManager;

    public GameObject moveableParent;
    public GameObject stationaryParent;

    bool marker;
    /// <summary>
    /// Cleared only in ToolProcessed, after which drag and release stop moving the laser.
    /// </summary>
    bool canMove = true;

    Image imgOfTool;
    Sprite spriteOfMovableTool;
    Sprite spriteOfStationaryTool;

    /// <summary>
    /// The flash sprite that LaserAnimE alternates with spriteOfMovableTool while over the tumor.
    /// </summary>
    Sprite spriteOfMovableTool2;

    Vector2 moveRectSize = new Vector2(255f, 960f);
    Vector2 stationaryRectSize = new Vector2(88f, 153f);

    Vector3 stationartyPos;
    RectTransform _rectTransform;
    BoxCollider2D _boxCollider2D;

    bool isCollectedKhaal;
    /// <summary>
    /// Condition of the flicker loop; the enter trigger sets it and every exit path clears it.
    /// </summary>
    bool isCollidedWithTarget;

    // Use this for initialization
    void Start()
    {
        _soundController = FindObjectOfType<SoundController>();
        _tumorSurgeryManager = FindObjectOfType<TumorSurgeryManager>();
        imgOfTool = GetComponent<Image>();

        spriteOfMovableTool2 = Resources.Load<Sprite>("Tumor_gameplay/laser_1");
        spriteOfMovableTool = Resources.Load<Sprite>("Tumor_gameplay/laser_2");
        spriteOfStationaryTool = Resources.Load<Sprite>("Tumor_gameplay/Tray_tool/laser");
        _rectTransform = GetComponent<RectTransform>();
        stationartyPos = transform.localPosition;
        _boxCollider2D = GetComponent<BoxCollider2D>();
    }

    void FixedUpdate()
    {
        
    }

    void Update()
    {
        
    }

    public void ObjectPointerDown()
    {
    }

    /// <summary>
    /// The laser sound is stopped even when canMove is false, so releasing always silences it.
    /// </summary>
    public void ObjectPointerUp()
    {
        if (canMove)
        {
            // Stopping the flicker loop here keeps it from setting its sprite after the tray sprite.
            isCollidedWithTarget = false;
            StopCoroutine("LaserAnimE");
            transform.parent = stationaryParent.transform;
            imgOfTool.sprite = spriteOfStationaryTool;
            imgOfTool.SetNativeSize();
            _rectTransform.pivot = new Vector2(.5f, .5f);
            iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", .4f, "islocal", true));
            imgOfTool.sprite = spriteOfStationaryTool;
            imgOfTool.SetNativeSize();
            _boxCollider2D.enabled = false;
            _tumorSurgeryManager.StartToolPopAnim();
        }
        _soundController.StopLaserSound();
    }

    public void ObjectBeginDrag()
    {
        // Pickup is limited to objectToolCount 6, the laser's turn in the manager.
        if (canMove && _tumorSurgeryManager.objectToolCount == 6)
        {
            transform.parent = moveableParent.transform;
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            imgOfTool.sprite = spriteOfMovableTool;
            imgOfTool.SetNativeSize();
            // The pivot sits lower than the knife's 0.9, so the pointer grips the laser closer to
            // its middle.
            _rectTransform.pivot = new Vector2(.5f, .8f);
            _boxCollider2D.enabled = true;
            _tumorSurgeryManager.StopToolPopAnim();
        }
    }

    public void ObjectDrag()
    {
        if (canMove && _tumorSurgeryManager.objectToolCount == 6)
        {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
        }
    }

    public void ObjectEndDrag()
    {
    }

    /// <summary>
    /// The coroutine is started by name because StopCoroutine with a string only stops coroutines
    /// that were started by that same name.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "TumorCollider")
        {
            Debug.Log("Enter");
            isCollidedWithTarget = true;
            // Every enter starts a fresh flicker loop; the exit stops it, so only one runs.
            StartCoroutine("LaserAnimE");
            _soundController.PlayLaserSound();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "TumorCollider")
        {
            Debug.Log("Exit");
            // A laser dragged off the tumor goes back to the non-flash sprite.
            if (isCollidedWithTarget) imgOfTool.sprite = spriteOfMovableTool;
            isCollidedWithTarget = false;
            StopCoroutine("LaserAnimE");
            _soundController.StopLaserSound();
        }
    }

    /// <summary>
    /// The sprite swaps every 0.05 s, about ten flashes per second. Each pass ends on
    /// spriteOfMovableTool, the non-flash sprite.
    /// </summary>
    IEnumerator LaserAnimE()
    {
        // The flag is checked only after both 0.05 s waits. Clearing it alone could let one more
        // flash run, which is why the stop paths also call StopCoroutine.
        while (isCollidedWithTarget)
        {
            imgOfTool.sprite = spriteOfMovableTool2;
            yield return new WaitForSeconds(.05f);
            imgOfTool.sprite = spriteOfMovableTool;
            yield return new WaitForSeconds(.05f);
        }
    }

    public void MoveBack()
    {
        StartCoroutine(MoveBackE());
    }

    /// <summary>
    /// NextTool is called before MoveBack, so the manager advances at once while the laser takes
    /// about 2 s to get back to the tray.
    /// </summary>
    public void ToolProcessed()
    {
        _soundController.PlayDoneEffectSound();
        canMove = false;
        _tumorSurgeryManager.NextTool();
        MoveBack();
    }

    IEnumerator MoveBackE()
    {
        // Stopping the flicker loop first keeps it from overwriting the tray sprite.
        isCollidedWithTarget = false;
        StopCoroutine("LaserAnimE");
        imgOfTool.sprite = spriteOfStationaryTool;
        _boxCollider2D.enabled = false;
        _soundController.StopLaserSound();
        // After a 1 s pause the laser turns back to zero rotation over 0.2 s and moves to its tray
        // position over 1 s.
        yield return new WaitForSeconds(1f);
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.2f, "islocal", true));
        iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));

        // It reparents to the tray and resets the pivot and native size to match the tray sprite.
        transform.parent = stationaryParent.transform;
        _rectTransform.pivot = new Vector2(.5f, .5f);
        imgOfTool.sprite = spriteOfStationaryTool;
        imgOfTool.SetNativeSize();
    }
}
