/*
 * Drives a screwdriver piece on a UI canvas that can be dragged only while the manager's
 * objectToolCount is 8. Starting a drag moves it under moveableParent, swaps in the held sprite
 * and turns its trigger on. Dragging makes it follow the mouse, and releasing it while it can
 * still move sends it back to its tray spot. Each entry into a trigger tagged
 * "ScrewDriverCollider" counts a screw and snaps the tool to that screw's fixed spot. The sixth
 * screw calls NextTool on the manager, and when the last return ends the collect tray moves in and
 * headKhaalAttachGO is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrewDriverTool : MonoBehaviour
{
  private SoundController _soundController;

  private BrainSurgeryManager _brainSurgeryManager;

  public GameObject moveableParent;

  public GameObject stationaryParent;

  private bool marker;

  private Image imgOfTool;

  private Sprite spriteOfMovableTool;

  private Sprite spriteOfStationaryTool;

  /// <summary>
  /// Local position captured in Start, before any reparenting. Every return tween aims at it with
  /// islocal true, so it is read relative to stationaryParent.
  /// </summary>
  private Vector3 stationartyPos;

  private RectTransform _rectTransform;

  private BoxCollider2D _boxCollider2D;

  private bool isCollectedKhaal;

  private bool canMove = true;

  private Vector2 moveRectSize = new Vector2(56f, 55f);

  private Vector2 stationaryRectSize = new Vector2(56f, 55f);

  /// <summary>
  /// Screws hit so far. It starts at 0 and is never reset, so the sixth hit ends the step for good.
  /// </summary>
  private int count;

  private List<GameObject> collidedGO;

  public GameObject khaalCollectTrayGO;

  private KhaalCollectTray _khaalCollectTray;

  public GameObject headKhaalAttachGO;

  private void Start()
  {
    _soundController = FindObjectOfType<SoundController>();
    _brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();
    imgOfTool = GetComponent<Image>();
    spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/screw-driver");
    spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-screw-driver");
    _rectTransform = GetComponent<RectTransform>();
    stationartyPos = transform.localPosition;
    _boxCollider2D = GetComponent<BoxCollider2D>();
    _khaalCollectTray = khaalCollectTrayGO.GetComponent<KhaalCollectTray>();
  }

  private void FixedUpdate()
  {
  }

  private void Update()
  {
  }

  public void ObjectPointerDown()
  {
  }

  public void ObjectPointerUp()
  {
    // canMove is false from a screw hit until MoveBackE finishes. A pointer release during the
    // drilling pulse therefore leaves the tool at the screw.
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
    // The tool does nothing until the manager's objectToolCount reaches 8, so it cannot be picked
    // out of turn.
    if (canMove && _brainSurgeryManager.objectToolCount == 8)
    {
      transform.parent = moveableParent.transform;
      // A z of 10 gives ScreenToWorldPoint a depth in front of the main camera. ObjectDrag uses
      // the same value, so the tool does not jump between the begin and drag events.
      transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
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
    if (canMove && _brainSurgeryManager.objectToolCount == 8)
    {
      transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
    }
  }

  public void ObjectEndDrag()
  {
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    if (other.gameObject.tag == "ScrewDriverCollider")
    {
      // Turning off the collider and canMove first stops the drag handlers and keeps further
      // contact in the same drag from counting again.
      _boxCollider2D.enabled = false;
      canMove = false;
      count++;
      _soundController.PlayScrewDrillSound();
      // The tool is still under moveableParent here, so these spots are local to it. A screw
      // collider with any other name leaves the tool where it touched.
      if (other.gameObject.name == "ScrewDriverCollider1")
      {
        transform.localPosition = new Vector3(85f, -45f);
      }
      else if (other.gameObject.name == "ScrewDriverCollider2")
      {
        transform.localPosition = new Vector3(61.13f, -165.69f);
      }
      else if (other.gameObject.name == "ScrewDriverCollider3")
      {
        transform.localPosition = new Vector3(-91f, -265f);
      }
      else if (other.gameObject.name == "ScrewDriverCollider4")
      {
        transform.localPosition = new Vector3(-110f, -257.99f);
      }
      else if (other.gameObject.name == "ScrewDriverCollider5")
      {
        transform.localPosition = new Vector3(-125.7f, -126.3f);
      }
      else if (other.gameObject.name == "ScrewDriverCollider6")
      {
        transform.localPosition = new Vector3(6f, -13f);
      }

      // count starts at 0, so hits 1 to 5 only return the tool. Hit 6 goes through ToolProcessed,
      // which also calls MoveBack, so each hit starts exactly one return coroutine.
      if (count < 6)
      {
        MoveBack();
      }
      else if (count > 5)
      {
        ToolProcessed();
        Debug.Log("Finished");
        _soundController.PlayDoneEffectSound();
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
    _brainSurgeryManager.NextTool();
    MoveBack();
  }

  private IEnumerator MoveBackE()
  {
    _boxCollider2D.enabled = false;
    // Fifteen pulses of 0.1 s up and 0.1 s down give about 3 s of drilling before the extra 0.2 s
    // wait and the return.
    for (var i = 0; i < 15; i++)
    {
      iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.03f, 1.03f, 1.03f), "time", 0.1f, "islocal", true));
      yield return new WaitForSeconds(0.1f);
      iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.95f, 0.95f, 0.95f), "time", 0.1f, "islocal", true));
      yield return new WaitForSeconds(0.1f);
    }

    yield return new WaitForSeconds(0.2f);
    iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.2f, "islocal", true));
    iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));
    transform.parent = stationaryParent.transform;
    _rectTransform.pivot = new Vector2(0.5f, 0.5f);
    // canMove comes back after each hit; the collider stays off until the next drag, so the way
    // back counts no screw. After the sixth hit canMove is cleared again below, so the tool stays
    // in the tray.
    _boxCollider2D.enabled = false;
    imgOfTool.sprite = spriteOfStationaryTool;
    imgOfTool.SetNativeSize();
    canMove = true;
    if (count > 5)
    {
      canMove = false;
      // Only after the sixth screw does the return end by bringing in the collect tray and showing
      // the head attachment.
      _khaalCollectTray.MoveInWithKhaal();
      headKhaalAttachGO.SetActive(true);
      _boxCollider2D.enabled = false;
    }
  }
}
