/*
 * Shows a blink on a UI Image in an endless coroutine loop, with a random pause between blinks.
 * Start picks the loop from BlinkWithTwo. Coroutines stop when the object is disabled, so OnEnable
 * starts a loop again on each later enable, using blinkType to choose between the two two-sprite
 * loops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EyeBlinkCanvas : MonoBehaviour {
	
	private Image imgOfEyeBlink;

    /// <summary>
    /// OnEnable runs before Start on the first enable, when imgOfEyeBlink is still unset; this flag
    /// keeps that first call from starting a second loop.
    /// </summary>
    bool isFirstTimeRunningScript = true;

    int ran;

    public Sprite eyeBlinkSprite1;
    public Sprite eyeBlinkSprite2;

	public bool BlinkWithTwo;
	public bool blinkType;

	void OnEnable(){
		if (!isFirstTimeRunningScript) {
			if (BlinkWithTwo) {
				if (blinkType) {
					StartCoroutine (EyeBlinkAnim1 ());
				} else {
					StartCoroutine (EyeBlinkAnim2 ());
				}
			} else {
				StartCoroutine (EyeBlinkAnimE ());
			}

        }
	}


	// Use this for initialization
	void Start () {
		imgOfEyeBlink = GetComponent<Image> ();
		if (BlinkWithTwo) {
			StartCoroutine (EyeBlinkAnim2 ());
		} else {
			StartCoroutine (EyeBlinkAnimE ());
		}
		isFirstTimeRunningScript = false;
	}

	// Update is called once per frame
	void Update () {

    }   

    IEnumerator EyeBlinkAnimE()
    {
        while (true)
        {
            // Integer Random.Range excludes the maximum, so the pause is 1 or 2 seconds here and 1
            // to 3 seconds in the two-sprite loops.
            ran = Random.Range(1, 3);
            imgOfEyeBlink.enabled = true;
            yield return new WaitForSeconds(0.1f);
            imgOfEyeBlink.enabled = false;
            yield return new WaitForSeconds(0.1f);
            yield return new WaitForSeconds(ran);
        }
    }

	IEnumerator EyeBlinkAnim2()
	{
		while (true) {
			ran = Random.Range (1, 4);
			imgOfEyeBlink.sprite = eyeBlinkSprite1;
			imgOfEyeBlink.enabled = true;
			yield return new WaitForSeconds (0.1f);
			imgOfEyeBlink.sprite = eyeBlinkSprite2;
			yield return new WaitForSeconds (0.1f);
			imgOfEyeBlink.enabled = false;
			yield return new WaitForSeconds (ran);
		}
	}

	IEnumerator EyeBlinkAnim1()
	{
		while (true) {
			ran = Random.Range (1, 4);
			imgOfEyeBlink.sprite = eyeBlinkSprite1;
			imgOfEyeBlink.enabled = true;
			yield return new WaitForSeconds (0.1f);
			imgOfEyeBlink.sprite = eyeBlinkSprite2;
			yield return new WaitForSeconds (0.1f);
			imgOfEyeBlink.enabled = false;
			yield return new WaitForSeconds (ran);
		}
	}
}
