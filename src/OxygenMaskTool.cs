/*
 * Drives the oxygen mask tool, usable only while CheckupScreenManager.processedTool is 1.
 * Beginning a drag lifts it into moveableParent with the large mask sprite, size and pivot, and
 * turns its collider on. Releasing short of the target puts it back in the bar with its small look
 * and pulse. Touching the collider tagged OxygenMaskCollider locks the tool, shows the oxygen
 * effects and a pained face, snaps the mask to a spot per character and starts MoveBackE. After
 * about 13 seconds that coroutine returns the mask, hides the machine, advances the tool counter
 * and makes the face smile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OxygenMaskTool : MonoBehaviour {

	SoundController _soundController;
	CheckupScreenManager _checkupScreenManager;
	SetExpression _setExpression;

    bool canMove = true;

	public GameObject moveableParent;
	public GameObject stationaryParent;

	Image imgOfTool;
	Sprite spriteOfMovableTool;
	Sprite spriteOfStationaryTool;

	/// <summary>
	/// Local position in the bar, taken in Start before any drag reparents the tool; both return
	/// tweens aim at it in local space.
	/// </summary>
	Vector3 stationartyPos;

    Vector2 moveRectSize = new Vector2(422, 494);
    Vector2 stationaryRectSize = new Vector2(209, 176);


    RectTransform _rectTransform;
    BoxCollider2D _boxCollider2D;

	public GameObject hintGO;

	public GameObject oxygenParticle;
	public GameObject oxygenMachine;
	public GameObject finishParticle;

	int character;

	TweenScale _tweenScaleOfTool;

	// Use this for initialization
	void Start () {
		_tweenScaleOfTool = GetComponent<TweenScale> ();

		_soundController = FindObjectOfType<SoundController> ();
		_checkupScreenManager = FindObjectOfType<CheckupScreenManager> ();
		_setExpression = FindObjectOfType<SetExpression> ();
		StartCoroutine (LateRefrenceAssignerE ());

		character = MyUtils.GetInt (MyConstants.SELECTED_CHARACTER);
		imgOfTool = GetComponent<Image> ();
		spriteOfMovableTool = Resources.Load<Sprite> ("Checkup_screen/oxygen_mask");
		spriteOfStationaryTool = Resources.Load<Sprite> ("Checkup_screen/bottom_bar/oxygen_button");

		_rectTransform = GetComponent<RectTransform> ();
		_boxCollider2D = GetComponent<BoxCollider2D> ();

		stationartyPos = transform.localPosition;
	}

	public void EnableTween(){
		_tweenScaleOfTool.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Looks up SetExpression again three seconds after Start and replaces the reference taken in
	/// Start.
	/// </summary>
	IEnumerator LateRefrenceAssignerE(){
		yield return new WaitForSeconds (3);
		_setExpression = FindObjectOfType<SetExpression> ();
	}

    public void ObjectPointerDown()
    {

    }

    public void ObjectPointerUp()
    {
		// Checks only canMove, not processedTool. After a drop on the target canMove is false, so
		// the release that ends that drag leaves the mask in place for MoveBackE.
		if (canMove) {
			transform.parent = stationaryParent.transform;
			_rectTransform.pivot = new Vector2 (0.5f, 0.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", stationartyPos, "time", 0.4f, "islocal", true));
			imgOfTool.sprite = spriteOfStationaryTool;
			_rectTransform.sizeDelta = stationaryRectSize;
			_boxCollider2D.enabled = false;

			hintGO.SetActive (false);

			_tweenScaleOfTool.enabled = true;
		}
    }

    public void ObjectBeginDrag()
    { 
		if (canMove) {
			if (_checkupScreenManager.processedTool == 1) {
				transform.SetParent (moveableParent.transform);
				transform.position = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 10));
				imgOfTool.sprite = spriteOfMovableTool;
				_rectTransform.sizeDelta = moveRectSize;
				// The RectTransform position is its pivot, so this pivot sets which point of the
				// mask sits under the pointer.
				_rectTransform.pivot = new Vector2 (0.11f, 0.8f);
				_boxCollider2D.enabled = true;

				hintGO.SetActive (true);

				_tweenScaleOfTool.enabled = false;
			}
		}
    }

    public void ObjectDrag()
    {
		if (canMove) {
			if (_checkupScreenManager.processedTool == 1) {
			transform.position = Camera.main.ScreenToWorldPoint (Input.mousePosition + new Vector3 (0, 0, 10));
			}
		}
    }

    public void ObjectEndDrag()
    {
        
    }

	private void OnTriggerEnter2D(Collider2D other)
	{
		
		if (other.gameObject.tag == "OxygenMaskCollider") {
			canMove = false;
			hintGO.SetActive (false);
			oxygenParticle.SetActive (true);
			oxygenMachine.SetActive (true);
			_setExpression.Pain ();
			// Turning off the target's collider keeps this drop from firing again.
			other.GetComponent<BoxCollider2D>().enabled = false;
			Debug.Log ("Character" + character);
			// Each character gets its own mask spot; other numbers leave the tool where it was
			// dropped.
			if (character == 1) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (-25, 368, 0), "time", 0.4f, "islocal", true));
			} else if (character == 2) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (-20, 378, 0), "time", 0.4f, "islocal", true));
			}
			else if (character == 3) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (-25, 365, 0), "time", 0.4f, "islocal", true));
			}
			else if (character == 4) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (-1, 243, 0), "time", 0.4f, "islocal", true));
			}
			StartCoroutine (MoveBackE());
		}
	}

	IEnumerator MoveBackE(){
		// Sequence: 7 s of oxygen, 3 s of finish particle, the trip back to the bar, 2 s, then the
		// machine slides off for 1 s before NextTool.
		_soundController.PlayOxygenMaskSound();
		yield return new WaitForSeconds (7);
      
		finishParticle.SetActive (true);
		yield return new WaitForSeconds (3);
		finishParticle.SetActive (false);
		oxygenParticle.SetActive (false);
		_soundController.StopOxygenMaskSound();
		iTween.RotateTo (gameObject, iTween.Hash ("rotation", new Vector3 (0, 0, 0), "time", 0.5f, "islocal", true));
		transform.SetParent( stationaryParent.transform);
		_rectTransform.pivot = new Vector2 (0.5f, 0.5f);
		iTween.MoveTo (gameObject, iTween.Hash ("position", stationartyPos, "time", 1, "islocal", true));
		imgOfTool.sprite = spriteOfStationaryTool;
		_rectTransform.sizeDelta = stationaryRectSize;
		_boxCollider2D.enabled = false;
		yield return new WaitForSeconds (2);
		_soundController.PlayDoneEffectSound ();
		iTween.MoveTo (oxygenMachine.gameObject, iTween.Hash ("position", new Vector3 (828, -121, 0), "time", 1, "islocal", true));
		yield return new WaitForSeconds (1);
		oxygenMachine.SetActive (false);
		_tweenScaleOfTool.enabled = false;
		// Moves processedTool from 1 to 2, which ends this tool's drag handling and pulses the
		// tool at index 2.
		_checkupScreenManager.NextTool();
		_setExpression.Smile ();
	}
}
