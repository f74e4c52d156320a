/*
 * Runs the main menu: Start plays music, requests the menu interstitial and starts a looping pulse
 * on the play button. A tap on play starts a timed sequence that shows the loading object and
 * another interstitial, fades the screen through Fade, and then loads SelectionScreen. Start needs
 * a SoundController and a Fade in the scene and AdsController._AdsController already assigned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MainmenuManager : MonoBehaviour {

	private SoundController _soundController;
	public GameObject playBtn;
	public GameObject loadingGO;
	private Fade _fade;
	private bool isPlayClicked;

	void Start () {
		FlurryAnalyticsCheck.StartFlurry ("Mainmenu");
		_soundController = FindObjectOfType<SoundController> ();
		_fade = FindObjectOfType<Fade> ();

		StartCoroutine (PlayButtonPopAnim ());
		_soundController.PlayBgMusic ();
		AdsController._AdsController.MAIN_MENU ();
	}

	#region OTHER

	void Update () {
		
	}

	#endregion

	//------------ COROUTINE ------------

	IEnumerator PlayButtonPopAnim () {
		// After a 1.2 s delay, each loop waits 3 s and then pulses the button twice to 1.2 scale
		// and back, 0.15 s per step, so one cycle takes about 3.45 s.
		yield return new WaitForSeconds (1.2f);
		for ( ; ; ) {
			yield return new WaitForSeconds (3f);
			iTween.ScaleTo (playBtn.gameObject, iTween.Hash ("scale", new Vector3 (1.2f, 1.2f, 1.2f), "time", 0.15f, "islocal", true));
			yield return new WaitForSeconds (0.15f);
			iTween.ScaleTo (playBtn.gameObject, iTween.Hash ("scale", new Vector3 (1.0f, 1.0f, 1.0f), "time", 0.15f, "islocal", true));
			yield return new WaitForSeconds (0.15f);
			iTween.ScaleTo (playBtn.gameObject, iTween.Hash ("scale", new Vector3 (1.2f, 1.2f, 1.2f), "time", 0.15f, "islocal", true));
			yield return new WaitForSeconds (0.15f);
			iTween.ScaleTo (playBtn.gameObject, iTween.Hash ("scale", new Vector3 (1.0f, 1.0f, 1.0f), "time", 0.15f, "islocal", true));
		}
	}

	public void PlayButtonClick () {
		// A second tap while the loading sequence runs starts no second one.
		if (isPlayClicked) return;
		isPlayClicked = true;
		StartCoroutine (PlayButtonAnimE ());
		_soundController.PlayButtonTapSound ();
	}

	IEnumerator PlayButtonAnimE () {

		Exit.stopAtLoading = true;

		iTween.ScaleTo (playBtn.gameObject, iTween.Hash ("scale", new Vector3 (1.2f, 1.2f, 1.2f), "time", 0.15f, "islocal", true));
		yield return new WaitForSeconds (0.15f);
		iTween.ScaleTo (playBtn.gameObject, iTween.Hash ("scale", new Vector3 (1.0f, 1.0f, 1.0f), "time", 0.15f, "islocal", true));

		// Timed from the tap: loading shown at 0.15 s, interstitial at 1.65 s, fade started at
		// 4.15 s, and SelectionScreen loaded at 5.15 s, once the 1 s FadeIn has finished.
		loadingGO.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		AdsController._AdsController.LOADING_1 ();
		yield return new WaitForSeconds (2.5f);
		_fade.FadeIn ();
		yield return new WaitForSeconds (1f);
		FlurryAnalyticsCheck.EndSessionFlurry ();
		SceneManager.LoadScene ("SelectionScreen");
	}

	public void RateUsBtn () {
		_soundController.PlayButtonTapSound ();
		// Both store buttons play the tap sound before opening their page in the browser.
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.doctorgame");
	}

	public void MoreGames () {
		_soundController.PlayButtonTapSound ();
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	public void Restart () {
		SceneManager.LoadScene ("Mainmenu");
	}

	public void PrivacyPolicy () {
		Application.OpenURL ("http://studio.example/privacy.html");
	}
}
