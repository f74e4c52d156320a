/*
 * Controls a full-screen fade Image through CrossFadeAlpha, where a duration of 0 sets the alpha
 * at once. Start runs ScreenLoad, which snaps to opaque, fades to clear over 2 s and then disables
 * the Image so it stops covering the screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Fade : MonoBehaviour {
	
	private Image imgOfFade;

	void Start () {
		imgOfFade = GetComponent <Image> ();
		imgOfFade.CrossFadeAlpha (0f, 0f, true);
		ScreenLoad ();
	}
	
	void Update () {
	}

	public void ScreenLoad () {
		imgOfFade.CrossFadeAlpha (1f, 0f, true);
		imgOfFade.CrossFadeAlpha (0f, 2f, true);
		StartCoroutine (DisableFadeImage ());
	}

	IEnumerator DisableFadeImage () {
		yield return new WaitForSeconds (2f);
		imgOfFade.enabled = false;
	}

	public void FadeIn () {
		imgOfFade.enabled = true;
		imgOfFade.CrossFadeAlpha (0f, 0f, true);
		imgOfFade.CrossFadeAlpha (1f, 1f, true);
	}

	public void FadeOut () {
		imgOfFade.CrossFadeAlpha (1f, 0f, true);
		imgOfFade.CrossFadeAlpha (0f, 1f, true);
	}


	public void FadeInFadeOut() {
		imgOfFade.enabled = true;
		StartCoroutine (FadeInThenFadeOutAnimE ());
	}

	/// <summary>
	/// Timeline: opaque by 1 s, held until 1.2 s, clear by 2.2 s, then the Image is disabled.
	/// </summary>
	IEnumerator FadeInThenFadeOutAnimE () {
		imgOfFade.CrossFadeAlpha (0f, 0f, true);
		imgOfFade.CrossFadeAlpha (1f, 1f, true); 
		yield return new WaitForSeconds (1.2f);
		imgOfFade.CrossFadeAlpha (0f, 1f, true);
		yield return new WaitForSeconds (1f);
		imgOfFade.enabled = false;
	}
}
