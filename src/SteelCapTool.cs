/*
 * Drives a steel cap piece that can be dragged only while objectToolCount is 6. Its first entry
 * into a trigger tagged "BloodCollider" finishes the step without counting. The tool hides its
 * image, calls NextTool, plays the skull sound and clears canMove for good. After one second it
 * tweens back to the tray, shows its image again and plays the done sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SteelCapTool : MonoBehaviour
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

  private Vector2 moveRectSize = new Vector2(100f, 180f);

  private Vector2 stationaryRectSize = new Vector2(102f, 144f);

  private void Start()
  {
    _soundController = FindObjectOfType<SoundController>();
    _brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();
    imgOfTool = GetComponent<Image>();
    spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/steal");
    spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-cap");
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
      // The displayed size comes from SetNativeSize on each sprite swap, so the tray and held
      // sizes follow the two sprites.
      imgOfTool.SetNativeSize();
      _boxCollider2D.enabled = false;
      _brainSurgeryManager.anyToolSelected = false;
      _brainSurgeryManager.StartToolPopAnim();
    }
  }

  public void ObjectBeginDrag()
  {
    if (canMove && _brainSurgeryManager.objectToolCount == 6)
    {
      transform.parent = moveableParent.transform;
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
    if (canMove && _brainSurgeryManager.objectToolCount == 6)
    {
      transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
    }
  }

  public void ObjectEndDrag()
  {
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    if (other.gameObject.tag == "BloodCollider")
    {
      imgOfTool.enabled = false;
      // There is no hit count here, so a single contact with the blood collider ends this tool's
      // step.
      ToolProcessed();
      _soundController.PlayPuttingSkullBackSound();
    }
  }

  public void MoveBack()
  {
    StartCoroutine(MoveBackE());
  }

  public void ToolProcessed()
  {
    // canMove is never set back to true in this class. After the cap is placed, releases no longer
    // send it back and dragging stops.
    canMove = false;
    _brainSurgeryManager.NextTool();
    MoveBack();
  }

  private IEnumerator MoveBackE()
  {
    // The collider is turned off before the first yield, so a second blood contact cannot run
    // NextTool again.
    _boxCollider2D.enabled = false;
    yield return new WaitForSeconds(1f);
    iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.2f, "islocal", true));
    iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));
    transform.parent = stationaryParent.transform;
    _rectTransform.pivot = new Vector2(0.5f, 0.5f);
    imgOfTool.sprite = spriteOfStationaryTool;
    imgOfTool.SetNativeSize();
    // The image is shown again once the return tween has started, so the cap reappears on its way
    // back to the tray.
    imgOfTool.enabled = true;
    _soundController.PlayDoneEffectSound();
  }
}
