/*
 * Runs a 180-second countdown shown as m:ss; when it runs out, GameOver calls the analytics hook
 * and reloads this mini-game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MiniGame1Manager : MonoBehaviour {

	private int minute;
	private int second;
	private int timeLeft = 180;
	public Text timeLeftTxt;


	private int charac;
	void Start () {
		charac = MyUtils.GetInt (MyConstants.SELECTED_CHARACTER);
		StartCoroutine (CountDownE ());
	}
	
	void Update () {
		
	}

	public void RestartLevel () {
		SceneManager.LoadScene ("MiniGame-1");
	}

	IEnumerator CountDownE () {
		// Each pass shows the value before decrementing: 180 shows 3:00, and after 0:01 is shown
		// and one more second passes, timeLeft reaches 0 and GameOver runs, so 0:00 is never
		// displayed.
		while (timeLeft > 0) {
			minute = timeLeft / 60;
			second = timeLeft % 60;
			timeLeftTxt.text = string.Format ("{0:0}:{1:00}", minute, second);
			timeLeft -= 1;
			yield return new WaitForSeconds (1f);
			if (timeLeft == 0) {
				GameOver();
			}
		}
	}

	void GameOver () {
		FlurryAnalyticsCheck.EndSessionFlurry ();
		SceneManager.LoadScene ("MiniGame-1");
	}

	void Complete () {
		
		MyUtils.SetBool (MyConstants.JAMES, true);
		MyUtils.SetBool (MyConstants.JULIE, true);
		if (charac == 3) {
			MyUtils.SetBool (MyConstants.DIANA, true);
		}
		else if (charac == 4) {
			MyUtils.SetBool (MyConstants.JULIE, true);
		}

		FlurryAnalyticsCheck.EndSessionFlurry ();
		SceneManager.LoadScene ("SelectionScreen");
	}
}
