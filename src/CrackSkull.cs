/*
 * Lets a skull piece follow the pointer, with a sound when the drag starts, and sends it back to
 * its start position on release. When it enters a trigger tagged SkullCollectTray it stops
 * responding and is reparented under moveableParent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CrackSkull : MonoBehaviour
{
	private SoundController _soundController;

	private BrainSurgeryManager _brainSurgeryManager;

	private Vector3 actualPosition;

	public GameObject stationaryParent;

	public GameObject moveableParent;

	private BoxCollider2D _boxCollider2D;

	private bool canMove = true;

	private void Start()
	{
		_soundController = FindObjectOfType<SoundController>();
		_brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();
		actualPosition = transform.localPosition;
		_boxCollider2D = GetComponent<BoxCollider2D>();
	}

	private void Update()
	{
	}

	public void ObjectBeginDrag()
	{
		if (canMove)
		{
			transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
			_soundController.PlayRemoveSkullStichesSound();
		}
	}

	public void ObjectDrag()
	{
		if (canMove)
		{
			transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
		}
	}

	public void ObjectEndDrag()
	{
		if (canMove)
		{
			// Tweens in local space, matching actualPosition, which was captured from
			// localPosition in Start.
			iTween.MoveTo(gameObject, iTween.Hash("position", actualPosition, "time", 1f, "islocal", true));
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "SkullCollectTray")
		{
			canMove = false;
			// Turning the collider off keeps the tray trigger from firing again.
			_boxCollider2D.enabled = false;
			Debug.Log("collided");
			transform.parent = moveableParent.transform;
		}
	}
}
