/*
 * Makes the cotton item draggable only while the manager's step count is 5. When a drag begins it
 * moves under the moving parent, switches to the loose cotton sprite and enables its collider, so
 * BloodCollider can count its touches. Releasing it restores the tray look and restarts the button
 * pulse. Once BloodCollider calls ToolProcessed, dragging stops, the tool animates back and the
 * manager advances.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CottonTool : MonoBehaviour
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
	/// Local position captured in Start under the tray parent; every return tween targets it, so
	/// the tool must start in its tray slot.
	/// </summary>
	private Vector3 stationartyPos;

	private RectTransform _rectTransform;

	private BoxCollider2D _boxCollider2D;

	private bool isCollectedKhaal;

	/// <summary>
	/// Cleared by ToolProcessed; after that the drag and release handlers do nothing.
	/// </summary>
	private bool canMove = true;

	/// <summary>
	/// Not read anywhere.
	/// </summary>
	private Vector2 moveRectSize = new Vector2(100f, 180f);

	private Vector2 stationaryRectSize = new Vector2(102f, 144f);

	private void Start()
	{
		_soundController = FindObjectOfType<SoundController>();
		_brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();
		imgOfTool = GetComponent<Image>();
		spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/cotton");
		spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-cotton");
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
			transform.SetParent(stationaryParent.transform);
			// Resets the pivot before the sprite swap and SetNativeSize, so the resized image
			// stays centered on its position.
			_rectTransform.pivot = new Vector2(0.5f, 0.5f);
			// Tweens in local space after the reparenting, so the stored local coordinates apply
			// under the tray parent.
			iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 0.4f, "islocal", true));
			imgOfTool.sprite = spriteOfStationaryTool;
			imgOfTool.SetNativeSize();
			// Turns the collider off while the tool rests, so the tray copy cannot touch the blood
			// trigger.
			_boxCollider2D.enabled = false;
			_brainSurgeryManager.StartToolPopAnim();
		}
	}

	public void ObjectBeginDrag()
	{
		if (canMove && _brainSurgeryManager.objectToolCount == 5)
		{
			transform.parent = moveableParent.transform;
			// The z of 10 is the camera distance passed to ScreenToWorldPoint, which places the
			// tool on a plane 10 units in front of the camera.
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
		if (canMove && _brainSurgeryManager.objectToolCount == 5)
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
		}
	}

	public void MoveBack()
	{
		StartCoroutine(MoveBackE());
	}

	/// <summary>
	/// Clears canMove before the return starts, so a pointer-up during MoveBackE's 1s wait does
	/// nothing; NextTool runs at once, not after the return animation.
	/// </summary>
	public void ToolProcessed()
	{
		canMove = false;
		MoveBack();
		_brainSurgeryManager.NextTool();
	}

	private IEnumerator MoveBackE()
	{
		_boxCollider2D.enabled = false;
		yield return new WaitForSeconds(1f);
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.2f, "islocal", true));
		iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));
		transform.parent = stationaryParent.transform;
		_rectTransform.pivot = new Vector2(0.5f, 0.5f);
		imgOfTool.sprite = spriteOfStationaryTool;
		imgOfTool.SetNativeSize();
	}
}
