/*
 * Drives the stethoscope tool, usable only while CheckupScreenManager.processedTool is 4, with the
 * same lift, follow and return steps as the oxygen mask but its own sprites, sizes and pivot.
 * Touching the collider tagged StethoToolCollider locks the tool, shows its machine and a pained
 * face, disables that collider, snaps the tool to a spot per character and starts MoveBackE. After
 * about 9 seconds the tool is back in the bar and the machine is hidden. NextTool then moves the
 * counter from 4 to 5, which lets the X-ray top move and shows its hint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StethoTool : MonoBehaviour {

	SoundController _soundController;
	CheckupScreenManager _checkupScreenManager;
	SetExpression _setExpression;

	public GameObject moveableParent;
	public GameObject stationaryParent;

	Image imgOfTool;
	Sprite spriteOfMovableTool;
	Sprite spriteOfStationaryTool;

	/// <summary>
	/// Bar position in local space, captured in Start before any drag moves the tool to
	/// moveableParent.
	/// </summary>
	Vector3 stationartyPos;

    Vector2 moveRectSize = new Vector2(553 , 272);
    Vector2 stationaryRectSize = new Vector2(182, 123);


    RectTransform _rectTransform;
    BoxCollider2D _boxCollider2D;

	public GameObject hintGO;

	public GameObject machineOfStethoTool;
	public GameObject finishParticle;
	int character;

	TweenScale _tweenScaleOfTool;

    /// <summary>
    /// Cleared on a drop on the target and never set again, so the tool can be used once.
    /// </summary>
    bool canMove = true;

	// Use this for initialization
	void Start () {
		_tweenScaleOfTool = GetComponent<TweenScale> ();

		_soundController = FindObjectOfType<SoundController> ();
		_checkupScreenManager = FindObjectOfType<CheckupScreenManager> ();
		_setExpression = FindObjectOfType<SetExpression> ();
		StartCoroutine (LateRefrenceAssignerE ());

		character = MyUtils.GetInt (MyConstants.SELECTED_CHARACTER);
		imgOfTool = GetComponent<Image> ();
		spriteOfMovableTool = Resources.Load<Sprite> ("Checkup_screen/stethoscope");
		spriteOfStationaryTool = Resources.Load<Sprite> ("Checkup_screen/bottom_bar/stetho_button");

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
	/// Replaces the SetExpression reference from Start with a fresh lookup three seconds later.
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
		// Unlike the oxygen mask, the release path also requires processedTool 4, so releases at
		// other stages do nothing.
		if (canMove && _checkupScreenManager.processedTool == 4) {
			transform.parent = stationaryParent.transform;
			_rectTransform.pivot = new Vector2 (0.5f, 0.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", stationartyPos, "time", 1, "islocal", true));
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
			if (_checkupScreenManager.processedTool == 4) {
			transform.parent = moveableParent.transform;
				transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 10));
				imgOfTool.sprite = spriteOfMovableTool;
				_rectTransform.sizeDelta = moveRectSize;
				// The pivot chooses the point of the stethoscope held under the pointer, since the
				// RectTransform position is its pivot.
				_rectTransform.pivot = new Vector2 (0.15f, 0.66f);
				_boxCollider2D.enabled = true;

				hintGO.SetActive (true);

				_tweenScaleOfTool.enabled = false;
			}
		}
    }

    public void ObjectDrag()
    {
		if (canMove) {
			if (_checkupScreenManager.processedTool == 4) {
			transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 10));
			}
		}

    }

    public void ObjectEndDrag()
    {
        
    }

	private void OnTriggerEnter2D(Collider2D other)
	{
		
		if (other.gameObject.tag == "StethoToolCollider") {
			canMove = false;
			hintGO.SetActive (false);
			machineOfStethoTool.SetActive (true);
			_setExpression.Pain ();
			// Turning off the target's collider stops a second drop from restarting the sequence.
			other.GetComponent<BoxCollider2D>().enabled = false;
			// Characters 1 and 3 share one spot; numbers outside 1 to 4 leave the tool where it
			// was dropped.
			if (character == 1) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (123, 100, 0), "time", 0.4f, "islocal", true));
			} else if (character == 2) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (133, 100, 0), "time", 0.4f, "islocal", true));
			}
			else if (character == 3) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (123, 100, 0), "time", 0.4f, "islocal", true));
			}
			else if (character == 4) {
				iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (130, 39, 0), "time", 0.4f, "islocal", true));
			}
			StartCoroutine (MoveBackE());
		}
	}

	IEnumerator MoveBackE(){
		_soundController.PlayHeartbeatSound ();
		// The 0.2 s and 5 s waits together give 5.2 s of heartbeat before the finish particle.
		yield return new WaitForSeconds (0.2f);
		yield return new WaitForSeconds (5);
		finishParticle.SetActive (true);
        yield return new WaitForSeconds (2);
		finishParticle.SetActive (false);
		iTween.RotateTo (gameObject, iTween.Hash ("rotation", new Vector3 (0, 0, 0), "time", 0.5f, "islocal", true));
		transform.parent = stationaryParent.transform;
		_rectTransform.pivot = new Vector2 (0.5f, 0.5f);
		iTween.MoveTo (gameObject, iTween.Hash ("position", stationartyPos, "time", 1, "islocal", true));
		imgOfTool.sprite = spriteOfStationaryTool;
		_rectTransform.sizeDelta = stationaryRectSize;
		_boxCollider2D.enabled = false;
		yield return new WaitForSeconds (1);
		_soundController.PlayDoneEffectSound ();
		// Slides the machine away over one second; the next wait matches it, so the machine is
		// hidden only after the slide.
		iTween.MoveTo (machineOfStethoTool.gameObject, iTween.Hash ("position", new Vector3 (-7f, -2.34f, 0), "time", 1, "islocal", true));
		yield return new WaitForSeconds (1);
		machineOfStethoTool.SetActive (false);
		_tweenScaleOfTool.enabled = false;
		_checkupScreenManager.NextTool();
		_setExpression.Smile ();
	}
}
