/*
 * Drives a sewing piece that can be dragged only while objectToolCount is 10. Each entry into a
 * trigger tagged "SewCollider" hides the tool, shows sewingGO and moves the tool to an offset from
 * that spot. A 1.5 s return to the tray follows. The thirteenth hit sets toolProcessed, and only
 * when that return ends does the tool call NextTool and play the done sound. Unlike the other
 * tools, it never sets anyToolSelected.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SewTool : MonoBehaviour
{
  private SoundController _soundController;

  private BrainSurgeryManager _brainSurgeryManager;

  public GameObject moveableParent;

  public GameObject stationaryParent;

  private bool marker;

  private Image imgOfTool;

  private Sprite spriteOfMovableTool;

  private Sprite spriteOfStationaryTool;

  private Vector3 stationartyPos;

  private RectTransform _rectTransform;

  private BoxCollider2D _boxCollider2D;

  private bool isCollectedKhaal;

  private bool canMove = true;

  private Vector2 moveRectSize = new Vector2(56f, 55f);

  private Vector2 stationaryRectSize = new Vector2(56f, 55f);

  private int count;

  public GameObject sewingGO;

  /// <summary>
  /// Set on the thirteenth stitch and read at the end of MoveBackE. This puts off NextTool until
  /// the tool is back in the tray.
  /// </summary>
  private bool toolProcessed;

  private void Start()
  {
    _soundController = FindObjectOfType<SoundController>();
    _brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();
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

  private void Update()
  {
  }

  public void ObjectPointerDown()
  {
  }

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
      _brainSurgeryManager.StartToolPopAnim();
    }
  }

  public void ObjectBeginDrag()
  {
    if (canMove && _brainSurgeryManager.objectToolCount == 10)
    {
      transform.parent = moveableParent.transform;
      transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
      imgOfTool.sprite = spriteOfMovableTool;
      imgOfTool.SetNativeSize();
      _rectTransform.pivot = new Vector2(0.5f, 0.5f);
      _boxCollider2D.enabled = true;
      _brainSurgeryManager.StopToolPopAnim();
    }
  }

  public void ObjectDrag()
  {
    if (canMove && _brainSurgeryManager.objectToolCount == 10)
    {
      transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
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
      // The tool is placed 25 left of and 70 below the spot's local position. A spot at (100, 0)
      // puts it at (75, -70).
      transform.localPosition = new Vector3(other.transform.localPosition.x - 25f, other.transform.localPosition.y - 70f, other.transform.localPosition.z);
      // count starts at 0, so stitches 1 to 12 only return the tool and the thirteenth finishes
      // the step.
      if (count < 13)
      {
        MoveBack();
      }
      else if (count > 12)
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
    MoveBack();
  }

  private IEnumerator MoveBackE()
  {
    _boxCollider2D.enabled = false;
    _soundController.PlayPopupWooshSound();
    // Two woosh sounds 0.7 s apart, then 0.8 s more before sewingGO hides and the tool reappears.
    yield return new WaitForSeconds(0.7f);
    _soundController.PlayPopupWooshSound();
    yield return new WaitForSeconds(0.8f);
    imgOfTool.enabled = true;
    sewingGO.SetActive(false);
    iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.2f, "islocal", true));
    iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));
    transform.parent = stationaryParent.transform;
    _rectTransform.pivot = new Vector2(0.5f, 0.5f);
    imgOfTool.sprite = spriteOfStationaryTool;
    imgOfTool.SetNativeSize();
    // canMove is set back to true even after the last stitch. From then on, only the
    // objectToolCount check in the drag handlers limits dragging.
    canMove = true;
    if (toolProcessed)
    {
      _brainSurgeryManager.NextTool();
      _soundController.PlayDoneEffectSound();
    }
  }
}
