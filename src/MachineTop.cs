/*
 * Lets the X-ray top be dragged onto the head once CheckupScreenManager sets canMove after the
 * last tool. The drag handlers reparent it and make it follow the pointer. Reaching the collider
 * tagged HeadMachineCollider locks it, hides the hint, tweens it to a fixed local spot, clears
 * every expression and runs the scan timer, which ends the checkup through GamePlayEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MachineTop : MonoBehaviour {

	private SoundController _soundController; 

    [HideInInspector]
    public bool canMove;

	public GameObject moveableParent;

    private CheckupScreenManager _checkupScreenManager;
	SetExpression _setExpression;

    public GameObject greenLight;
    public GameObject redLight;

	// Use this for initialization
	void Start () {

		_soundController = FindObjectOfType<SoundController> ();
		_setExpression = FindObjectOfType<SetExpression> ();
        _checkupScreenManager = FindObjectOfType<CheckupScreenManager>();
        redLight.SetActive(false);
        canMove = false;

    }
	
	// Update is called once per frame
	void Update () {

    }

    public void ObjectPointerUp()
    {
        if (canMove)
        {
        }
    }

    public void ObjectBeginDrag()
    {    
        if (canMove)
        {
            transform.parent = moveableParent.transform;       
        }
    }

    public void ObjectDrag()
    { 
        if (canMove)
        {
            // A screen z of 10 puts the point 10 world units in front of the camera rather than at
            // the camera plane.
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 10));
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "HeadMachineCollider")
        {
            Debug.Log("IsC");
            _checkupScreenManager.DisableXrayHint();
            canMove = false;
            iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(5, 830, 0), "time", 1, "islocal", true));
            StartCoroutine(RedGreenAnimE());
            _setExpression.DisableAll();
        }
    }

    IEnumerator RedGreenAnimE()
    {
        _soundController.PlayBrainDiagnoseSound();
        greenLight.SetActive(false);
        redLight.SetActive(true);
        // The red light stays on for six seconds before green shows and the end popup opens.
        yield return new WaitForSeconds(6);
        redLight.SetActive(false);
        greenLight.SetActive(true);
        _checkupScreenManager.GamePlayEnd();
        _soundController.PlayDoneEffectSound();
    }
}
