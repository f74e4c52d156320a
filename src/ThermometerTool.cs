/*
 * Drives the thermometer on the checkup screen as a drag-and-drop tool that responds only while
 * CheckupScreenManager.processedTool is 2 and canMove is true. Dragging lifts it out of the bottom
 * bar into moveableParent and makes it follow the pointer, and releasing it without a hit docks it
 * again. Touching the ThermometerCollider locks the tool, moves it to a spot chosen by character
 * and runs MoveBackE, which docks the tool and hands control back through NextTool.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ThermometerTool : MonoBehaviour {
	
	private SoundController _soundController;
	private CheckupScreenManager _checkupScreenManager;
	private SetExpression _setExpression;

	public GameObject moveableParent;				//for temporary parenting when object is touched
	public GameObject stationaryParent;				//in the bottom bar

	private Image imgOfTool;
	private Sprite spriteOfMovableTool;
	private Sprite spriteOfStationaryTool;

	private bool canMove = true;

	private Vector3 stationartyPos;
	private Vector2 moveRectSize = new Vector2(102, 57);
	private Vector2 stationaryRectSize = new Vector2(146, 154);
	private RectTransform _rectTransform;
	private BoxCollider2D _boxCollider2D;

	public GameObject hintGO;					//Points to the machine
	public GameObject machineOfThermometer;
	public GameObject finishParticle;

	private int character;
	private TweenScale _tweenScaleOfTool;

	void Start () {
		
		_tweenScaleOfTool = GetComponent<TweenScale> ();

		_soundController 		= FindObjectOfType<SoundController> ();
		_checkupScreenManager 	= FindObjectOfType<CheckupScreenManager> ();
		_setExpression 			= FindObjectOfType<SetExpression> ();

		// The same lookup is repeated 3 s later, so _setExpression points at whichever
		// SetExpression exists by then, before EyeBlink needs it.
		StartCoroutine (LateRefrenceAssignerE ());
		//Remember all the referencess
		character = MyUtils.GetInt (MyConstants.SELECTED_CHARACTER);
		imgOfTool = GetComponent<Image> ();
		spriteOfMovableTool = Resources.Load <Sprite> ("Checkup_screen/temperature");
		spriteOfStationaryTool = Resources.Load <Sprite> ("Checkup_screen/bottom_bar/temp_button");

		_rectTransform = GetComponent<RectTransform> ();
		_boxCollider2D = GetComponent<BoxCollider2D> ();

		// The docked local position is recorded before any drag, and every return tween goes back
		// to it with islocal set.
		stationartyPos = transform.localPosition;

	}

	public void EnableTween () {			//Is called from checkup_screen
		_tweenScaleOfTool.enabled = true;
	}
	
	
	void Update () {
		
	}

	IEnumerator LateRefrenceAssignerE () {
		yield return new WaitForSeconds (3f);
		_setExpression = FindObjectOfType<SetExpression> ();
	}

	//Interface called
	public void ObjectPointerDown () {
		
	}

	//Interface called
	public void ObjectPointerUp () {
		// Releasing without a hit returns the tool to the bar with its docked sprite and size and
		// restarts the scale tween.
		if (canMove && _checkupScreenManager.processedTool == 2) {
			transform.SetParent (stationaryParent.transform);
			_rectTransform.pivot = new Vector2 (0.5f, 0.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", stationartyPos, "time", 0.4f, "islocal", true));
			imgOfTool.sprite = spriteOfStationaryTool;
			_rectTransform.sizeDelta = stationaryRectSize;

			// While the tool is docked the collider is off, so only a dragged tool can reach the
			// ThermometerCollider trigger.
			_boxCollider2D.enabled = false;
			hintGO.SetActive (false);
			_tweenScaleOfTool.enabled = true;
		}
	}

	//Called from interface
	public void ObjectBeginDrag () {
		if (canMove && _checkupScreenManager.processedTool == 2) {
			transform.parent = moveableParent.transform;	//Change the parent to special parent
			// Depth 10 is the distance from the camera that ScreenToWorldPoint uses, and the tool
			// then tracks the pointer in world space.
			transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
			imgOfTool.sprite = spriteOfMovableTool;
			_rectTransform.sizeDelta = moveRectSize;

			// While dragging, the pivot sits off-centre toward the upper left, so the pointer
			// holds the tool there rather than by its middle.
			_rectTransform.pivot = new Vector2 (0.11f, 0.8f);

			_boxCollider2D.enabled = true;

			hintGO.SetActive (true);

			_tweenScaleOfTool.enabled = false;
		}
	}

	//Called from Interface
	public void ObjectDrag () {
		if (canMove && _checkupScreenManager.processedTool == 2) {
			transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
		}
	}

	//Called from Interface
	public void ObjectEndDrag () {
	}

	void OnTriggerEnter2D (Collider2D other) {

		if (other.gameObject.tag == "ThermometerCollider") {
			_soundController.PlayButtonTapSound ();
			// canMove is not set back to true in this class, so after one measurement the drag and
			// release handlers do nothing.
			canMove = false;
			hintGO.SetActive (false);
			machineOfThermometer.SetActive (true);
			_setExpression.EyeBlink ();
			// Character values outside 1 to 4 get no move tween, but MoveBackE still runs.
			if (character == 1) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (7f, 397f, 0f), "time", 0.4f, "islocal", true));
			}
			else if (character == 2) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (7f, 410f, 0f), "time", 0.4f, "islocal", true));
			}
			else if (character == 3) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (5f, 395f, 0f), "time", 0.4f, "islocal", true));
			}
			else if (character == 4) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (4.3f, 252.8f, 0), "time", 0.4f, "islocal", true));
			}
			StartCoroutine (MoveBackE ());
		}
	}
	//----------------------------------------

	//------------- COROUTINE -------------

	IEnumerator MoveBackE () {
		// Timeline from contact: particle shown at 7 s, sound and docking at 9 s, machine slides
		// to (-790, 90) at 10 s, then it is hidden and NextTool is called at 11 s.
		yield return new WaitForSeconds (7);
		finishParticle.SetActive (true);
		yield return new WaitForSeconds (2);
		_soundController.PlayDoneEffectSound ();
		finishParticle.SetActive (false);
		iTween.RotateTo (gameObject, iTween.Hash ("rotation", new Vector3 (0f, 0f, 0f), "time", 0.5f, "islocal", true));

		transform.SetParent (stationaryParent.transform);
		_rectTransform.pivot = new Vector2 (0.5f, 0.5f);
		iTween.MoveTo (gameObject, iTween.Hash ("position", stationartyPos, "time", 1, "islocal", true));
		imgOfTool.sprite = spriteOfStationaryTool;
		_rectTransform.sizeDelta = stationaryRectSize;

		_boxCollider2D.enabled = false;

		yield return new WaitForSeconds(1);
		iTween.MoveTo (machineOfThermometer.gameObject, iTween.Hash ("position", new Vector3 (-790, 90, 0), "time", 1, "islocal", true));

		yield return new WaitForSeconds (1);
		machineOfThermometer.SetActive (false);
		_tweenScaleOfTool.enabled = false;	

		_checkupScreenManager.NextTool ();
	}
	//-------------------------------------


}
