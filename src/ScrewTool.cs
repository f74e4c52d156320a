/*
 * Drives a screw piece with the same drag-and-return handling, active only while objectToolCount
 * is 7. Each entry into a trigger tagged "ScrewCollider" counts a screw, plays the screw sound and
 * hides the tool's image. The hidden tool waits one second, then tweens back to the tray. Unlike
 * the screwdriver, a hit does not clear canMove, so after hits 1 to 5 the tool can be picked up
 * again. The sixth hit calls NextTool, shows the screwdriver hint and clears canMove for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrewTool : MonoBehaviour
{
  private SoundController _soundController;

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

  private List<GameObject> collidedGO;

  private BrainSurgeryManager _brainSurgeryManager;

  public GameObject hintForScrewDriver;

  private void Start()
  {
    _soundController = FindObjectOfType<SoundController>();
    _brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();
    imgOfTool = GetComponent<Image>();
    spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/tray-screw");
    // Both sprites come from the same asset, so the held and tray looks are identical.
    // SetNativeSize still runs on each swap.
    spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-screw");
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
      _brainSurgeryManager.anyToolSelected = false;
      _brainSurgeryManager.StartToolPopAnim();
    }
  }

  public void ObjectBeginDrag()
  {
    // Dragging is allowed only at objectToolCount 7.
    if (canMove && _brainSurgeryManager.objectToolCount == 7)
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
    if (canMove && _brainSurgeryManager.objectToolCount == 7)
    {
      transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
    }
  }

  public void ObjectEndDrag()
  {
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    if (other.gameObject.tag == "ScrewCollider")
    {
      Debug.Log("Collided with screw collider");
      count++;
      _soundController.PlayScrewsSound();
      if (count < 6)
      {
        // Hiding the image makes the screw look placed. MoveBackE shows the image again once the
        // return tween has started.
        imgOfTool.enabled = false;
        MoveBack();
      }
      else if (count > 5)
      {
        imgOfTool.enabled = false;
        ToolProcessed();
        _soundController.PlayDoneEffectSound();
      }
    }
  }

  public void MoveBack()
  {
    // StartCoroutine runs MoveBackE up to its first yield at once. The collider is therefore off
    // before this trigger handler returns, so one contact counts once.
    StartCoroutine(MoveBackE());
  }

  public void ToolProcessed()
  {
    canMove = false;
    _brainSurgeryManager.NextTool();
    // Shown only after the sixth screw, alongside the call to NextTool.
    hintForScrewDriver.SetActive(true);
    MoveBack();
  }

  private IEnumerator MoveBackE()
  {
    _boxCollider2D.enabled = false;
    // For this second the tool sits hidden at the screw before it tweens back.
    yield return new WaitForSeconds(1f);
    iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.2f, "islocal", true));
    iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));
    transform.parent = stationaryParent.transform;
    _rectTransform.pivot = new Vector2(0.5f, 0.5f);
    imgOfTool.sprite = spriteOfStationaryTool;
    imgOfTool.SetNativeSize();
    imgOfTool.enabled = true;
  }
}
