/*
 * Counts down a survival timer whose length depends on the stored selected character. The round
 * ends either through Complete when the timer reaches zero or through GameOver, which Bucket calls
 * when it hits a non-target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Survival mode: outlasting the timer sets SMITH (and JULIE for character 4), while a bucket hit shows the game-over popup.
/// </summary>
public class MiniGame2Manager : MonoBehaviour {

	private int minute;
	private int second;
	private int timeLeft = 60;
	public Text timeLeftTxt;
	public GameObject gameOverPopUp;

	private int charac;
	void Start () {
		charac = MyUtils.GetInt (MyConstants.SELECTED_CHARACTER);
		// Character 3 keeps the default 60 s, character 4 gets 90 s, and any other value also
		// keeps 60 s.
		if (charac == 3) {
			timeLeft = 60;
		} else if (charac == 4) {
			timeLeft = 90;
		}
		StartCoroutine (CountDownE ());
	}
	
	void Update () {
		
	}

	public void RestartLevel () {
		FlurryAnalyticsCheck.EndSessionFlurry ();
		SceneManager.LoadScene ("MiniGame-2");
	}

	public void GameOverOk() 
	{
		SceneManager.LoadScene ("SelectionScreen");
	}


	public void GameOver() 
	{
		gameOverPopUp.SetActive (true);
		timeLeftTxt.enabled = false;
		// Stopping coroutines ends CountDownE, so the timer can no longer reach Complete behind
		// the popup.
		StopAllCoroutines ();
	}

	IEnumerator CountDownE () {
		while (timeLeft > 0) {
			minute = timeLeft / 60;
			second = timeLeft % 60;
			timeLeftTxt.text = string.Format ("{0:0}:{1:00}", minute, second);
			timeLeft -= 1;
			yield return new WaitForSeconds (1f);
			if (timeLeft == 0) {
				Complete ();
			}
		}
	}

	void Complete () {
		MyUtils.SetBool (MyConstants.SMITH, true);
		if (charac == 4) {
			MyUtils.SetBool (MyConstants.JULIE, true);
		}
		FlurryAnalyticsCheck.EndSessionFlurry ();
		SceneManager.LoadScene ("SelectionScreen");
	}
}
