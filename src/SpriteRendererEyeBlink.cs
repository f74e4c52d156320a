/*
 * Makes a sprite blink. The half-closed and closed eye sprites are loaded from Resources paths,
 * and the renderer is shown only while a blink plays. After a 2 s start delay, each round plays
 * one or two blinks, then waits 1–3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteRendererEyeBlink : MonoBehaviour {
	public string eyeFullOpenLocation,eyeHalfOpenLocation,eyeFullClosLocation;
	private SpriteRenderer srOfThis;
	private Sprite spriteEyeHalfClose,spriteEyeFullClosed;
	private int ran, animExecution;

	// Use this for initialization
	void Start () {
		srOfThis = GetComponent<SpriteRenderer> ();
		spriteEyeHalfClose = Resources.Load<Sprite> (eyeHalfOpenLocation);
		spriteEyeFullClosed = Resources.Load<Sprite> (eyeFullClosLocation);
		StartCoroutine (eyeBlinkE ());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	IEnumerator eyeBlinkE(){
		yield return new WaitForSeconds (2);
		while (true) {
			ran = Random.Range (1, 4);
			// The integer Random.Range excludes its upper bound, so there are 1 or 2 blinks per
			// round.
			animExecution = Random.Range (1, 3);
			// Each blink takes 0.4 s: 0.1 s pause, 0.05 s half, 0.1 s closed, 0.05 s half, then
			// 0.1 s hidden.
			for (int i = 0; i < animExecution; i++) {				
				yield return new WaitForSeconds (0.1f);
				srOfThis.enabled = true;
				srOfThis.sprite = spriteEyeHalfClose;
				yield return new WaitForSeconds (0.05f);
				srOfThis.sprite = spriteEyeFullClosed;
				yield return new WaitForSeconds (0.1f);
				srOfThis.sprite = spriteEyeHalfClose;
				yield return new WaitForSeconds (0.05f);
				// Disabling the renderer hides the blink sprites between blinks.
				srOfThis.enabled = false;
				yield return new WaitForSeconds (0.1f);
			}
			yield return new WaitForSeconds (ran);
		}
	}
}
