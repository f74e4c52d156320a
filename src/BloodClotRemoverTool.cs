using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tumor scenes' cotton tool, tagged CottonTool; draggable only at step 5, until the blood
/// clots call ToolProcessed.
/// </summary>
public class BloodClotRemoverTool : MonoBehaviour
{
	private TumorSurgeryManager _tumorSurgeryManager;

	public GameObject moveableParent;

	public GameObject stationaryParent;

	private Image imgOfTool;

	private Sprite spriteOfMovableTool;

	private Sprite spriteOfStationaryTool;

	private Vector3 stationartyPos;

	private RectTransform _rectTransform;

	private BoxCollider2D _boxCollider2D;

	private bool canMove = true;

	private void Start()
	{
		_tumorSurgeryManager = FindObjectOfType<TumorSurgeryManager>();
		imgOfTool = GetComponent<Image>();
		spriteOfMovableTool = Resources.Load<Sprite>("BrainSurgery/cotton");
		spriteOfStationaryTool = Resources.Load<Sprite>("BrainSurgery/tray-cotton");
		_rectTransform = GetComponent<RectTransform>();
		stationartyPos = transform.localPosition;
		_boxCollider2D = GetComponent<BoxCollider2D>();
	}

	public void ObjectPointerUp()
	{
		if (canMove)
		{
			transform.SetParent(stationaryParent.transform);
			_rectTransform.pivot = new Vector2(0.5f, 0.5f);
			iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 0.4f, "islocal", true));
			imgOfTool.sprite = spriteOfStationaryTool;
			imgOfTool.SetNativeSize();
			_boxCollider2D.enabled = false;
			_tumorSurgeryManager.StartToolPopAnim();
		}
	}

	public void ObjectBeginDrag()
	{
		if (canMove && _tumorSurgeryManager.objectToolCount == 5)
		{
			transform.parent = moveableParent.transform;
			transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
			imgOfTool.sprite = spriteOfMovableTool;
			imgOfTool.SetNativeSize();
			_rectTransform.pivot = new Vector2(0.5f, 0.5f);
			_boxCollider2D.enabled = true;
			_tumorSurgeryManager.StopToolPopAnim();
		}
	}

	public void ObjectDrag()
	{
		if (canMove && _tumorSurgeryManager.objectToolCount == 5)
		{
			transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
		}
	}

	/// <summary>
	/// Called by BloodClot once both clots are gone: locks the tool, returns it and advances the
	/// step. Both clots call it when they finish within 1.3 s of each other; the later call is ignored.
	/// </summary>
	public void ToolProcessed()
	{
		canMove = false;
		StartCoroutine(MoveBackE());
		_tumorSurgeryManager.NextTool();
	}

	private IEnumerator MoveBackE()
	{
		_boxCollider2D.enabled = false;
		yield return new WaitForSeconds(1f);
		iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));
		transform.parent = stationaryParent.transform;
		_rectTransform.pivot = new Vector2(0.5f, 0.5f);
		imgOfTool.sprite = spriteOfStationaryTool;
		imgOfTool.SetNativeSize();
	}
}
