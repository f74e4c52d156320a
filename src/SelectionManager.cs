/*
 * Drives the character selection screen. Forward and Backward slide playerParent left or right by
 * 900 local units with iTween, and canSwipe blocks new swipes until MovingE has waited out the
 * tween. Each character button plays a click and stores that character's index in
 * SELECTED_CHARACTER. If the character's unlock flag is set, it shows a loading object and loads
 * "CheckupScreen". Otherwise it scales up a mini-game popup, which CrossClicked later shrinks.
 * PopSelect runs for the screen's whole life, pulsing the select logo at random intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectionManager : MonoBehaviour {

	private SoundController _soundController;
	private AdsController _adsController;
	private Fade _fade;

	private string levelName;
	public GameObject selectLogo;
	public GameObject miniGame1, miniGame2,miniGame3;
	public GameObject loadingGO;
	private bool unlock;
	private TweenScale tween;

	public GameObject jamesMini, smithMini;

	public bool canSwipe = true;
   public GameObject playerParent;
   private float swipeTime = 1.0f;
   private bool characterSelected = false;
	// Use this for initialization
	void Start () {
		FlurryAnalyticsCheck.StartFlurry ("SelectionScreen");
		_adsController = FindObjectOfType<AdsController>();
		_soundController = FindObjectOfType<SoundController> ();
		_fade = FindObjectOfType<Fade> ();
		StartCoroutine (PopSelect ());

		// Hides the mini badge for a character whose unlock flag is already true.
		if (MyUtils.GetBool (MyConstants.JAMES) == true) {
			jamesMini.GetComponent<Image>().enabled = false;
		}
		if (MyUtils.GetBool (MyConstants.SMITH) == true) {
			smithMini.GetComponent<Image>().enabled = false;
		
		}
	}

	public void Forward()
    {
         if(!characterSelected && canSwipe)
         {
            // The carousel starts at x = 0 and steps 0 → -900 → -1800. At -1800 this test fails,
            // so three positions are reachable.
            if(playerParent.transform.localPosition.x > -1790)
            {
                    canSwipe = false;
                    iTween.MoveTo(playerParent.gameObject, iTween.Hash("x", (playerParent.transform.localPosition.x - 900), "time", swipeTime, "islocal", true));
                    StartCoroutine(MovingE());
			    
            }
         }
    }
    public void Backward()
    {
             if(!characterSelected && canSwipe)
         {
             // From -900 this moves back to 0. At 0 the test fails, so the carousel cannot go
             // right of its start.
             if(playerParent.transform.localPosition.x < -10){
				canSwipe = false;
				iTween.MoveTo(playerParent.gameObject, iTween.Hash("x", (playerParent.transform.localPosition.x + 900), "time", swipeTime, "islocal", true));
				StartCoroutine(MovingE());
				}
         }    
    }
    IEnumerator MovingE()
    {
        // Waits exactly the tween time, so swiping is re-enabled only when the move has ended.
        yield return new WaitForSeconds(swipeTime);
        canSwipe = true;
    }
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Index 1 is stored whether or not the character is unlocked. The interstitial ad is requested
	/// on both paths too.
	/// </summary>
	public void Diana(){
		Exit.stopAtLoading = true;
		_soundController.PlaySettingClicked2Sound ();
		unlock = MyUtils.GetBool (MyConstants.DIANA);
		if (unlock) {
			levelName = "BrainSurgeryDiana";
			StartCoroutine (LoadScene ());
			MyUtils.SetInt (MyConstants.SELECTED_CHARACTER, 1);
		} 
		else {
			// Started by name with the popup as argument. ScaleUpPopup takes the GameObject to
			// animate.
			StartCoroutine ("ScaleUpPopup", miniGame2.gameObject);

			MyUtils.SetInt (MyConstants.SELECTED_CHARACTER, 1);
		}
        _adsController.SHOW_ADMOB_INTERSTITIAL();
	}
	public void Smith(){
		Exit.stopAtLoading = true;
		_soundController.PlaySettingClicked2Sound ();
		unlock = MyUtils.GetBool (MyConstants.SMITH);
		if (unlock == true) {
			levelName = "BrainSurgerySmith";
			StartCoroutine (LoadScene ());
			MyUtils.SetInt (MyConstants.SELECTED_CHARACTER, 2);
		} 
		else {
			StartCoroutine ("ScaleUpPopup", miniGame2.gameObject); 
			MyUtils.SetInt (MyConstants.SELECTED_CHARACTER, 2);
		}
	}
	public void James(){
		Exit.stopAtLoading = true;
		_soundController.PlaySettingClicked2Sound ();
		unlock = MyUtils.GetBool (MyConstants.JAMES);
		if (unlock == true) {
			levelName = "TumorSurgeryJames";
			StartCoroutine (LoadScene ());
			MyUtils.SetInt (MyConstants.SELECTED_CHARACTER, 3);
		} 
		else {
			StartCoroutine ("ScaleUpPopup", miniGame1.gameObject);
			MyUtils.SetInt (MyConstants.SELECTED_CHARACTER, 3);
		}
        _adsController.SHOW_ADMOB_INTERSTITIAL();
	}
	public void Julie(){
		Exit.stopAtLoading = true;
		_soundController.PlaySettingClicked2Sound ();
		unlock = MyUtils.GetBool (MyConstants.JULIE);
		if (unlock == true) {
			levelName = "TumorSurgeryJulie";
			StartCoroutine (LoadScene ());
			MyUtils.SetInt (MyConstants.SELECTED_CHARACTER, 4);
		} 
		else {
			StartCoroutine ("ScaleUpPopup", miniGame3.gameObject);
			MyUtils.SetInt (MyConstants.SELECTED_CHARACTER, 4);
		}
        _adsController.SHOW_ADMOB_INTERSTITIAL();
	}
	/// <summary>
	/// Timeline: the loading object appears, then 4 s later the fade starts, then 1.5 s after that
	/// (5.5 s in total) the analytics session ends and "CheckupScreen" loads.
	/// </summary>
	IEnumerator LoadScene(){
		loadingGO.SetActive (true);
		yield return new WaitForSeconds (4f);
		_fade.FadeIn ();
		yield return new WaitForSeconds (1.5f);
		FlurryAnalyticsCheck.EndSessionFlurry ();
		SceneManager.LoadScene ("CheckupScreen");
	}
	/// <summary>
	/// Runs forever after a 5 s delay. Each round waits 1–3 s, then pulses the logo to 1.2 and back
	/// twice. The second pulse starts 0.5 s after the first.
	/// </summary>
	IEnumerator PopSelect(){
		yield return new WaitForSeconds (5f);
		while (true) {
			// The integer Random.Range excludes its upper bound, so ran is 1, 2 or 3 seconds.
			int ran = Random.Range (1, 4);
			yield return new WaitForSeconds (ran);
			iTween.ScaleTo (selectLogo.gameObject, iTween.Hash ("scale", new Vector3 (1.2f, 1.2f, 1.2f), "time", 0.15f, "islocal", true));
			yield return new WaitForSeconds (0.15f);
			iTween.ScaleTo (selectLogo.gameObject, iTween.Hash ("scale", new Vector3 (1f, 1f, 1f), "time", 0.15f, "islocal", true));
			yield return new WaitForSeconds (0.2f);
			iTween.ScaleTo (selectLogo.gameObject, iTween.Hash ("scale", new Vector3 (1.2f, 1.2f, 1.2f), "time", 0.15f, "islocal", true));
			yield return new WaitForSeconds (0.15f);
			iTween.ScaleTo (selectLogo.gameObject, iTween.Hash ("scale", new Vector3 (1f, 1f, 1f), "time", 0.15f, "islocal", true));
		}
	}


				/// <summary>
				/// Ends the analytics session before leaving the scene, matching LoadScene.
				/// </summary>
				public void MiniGame1(){
					Exit.stopAtLoading = true;
					_soundController.PlayButtonTapSound ();
					FlurryAnalyticsCheck.EndSessionFlurry ();
				        SceneManager.LoadScene ("MiniGame-1");
				}

				public void MiniGame2(){
					Exit.stopAtLoading = true;
					FlurryAnalyticsCheck.EndSessionFlurry ();
					_soundController.PlayButtonTapSound ();
					SceneManager.LoadScene ("MiniGame-2");

				}
				public void MiniGame3(){
					Exit.stopAtLoading = true;
					_soundController.PlayButtonTapSound ();
					SceneManager.LoadScene ("MiniGame-2");
				}

   
	/// <summary>
	/// Shows the "TransBg" overlay, which GameObject.Find needs to be active to find. It then grows
	/// the popup from its current scale to 1.1 over 0.1 s and settles it to 1.0 over 0.08 s. Each
	/// TweenScale is destroyed after its duration, so the next AddComponent starts a fresh tween,
	/// and tween only refers to the latest one.
	/// </summary>
	IEnumerator ScaleUpPopup(GameObject image){
		yield return new WaitForSeconds (0.02f);
		GameObject.Find("TransBg").GetComponent<Image>().enabled = true;
		tween = image.AddComponent<TweenScale> ();
		tween.from = image.transform.localScale;
		tween.to = new Vector3(1.1f,1.1f,1.1f);
		tween.duration = 0.1f;
		tween.enabled = true;
		yield return new WaitForSeconds (0.1f);
		Destroy (tween);
		yield return new WaitForSeconds (0.01f);
		tween = image.AddComponent<TweenScale> ();
		tween.from = image.transform.localScale;
		tween.to = new Vector3(1f,1f,1f);
		tween.duration = 0.08f;
		tween.enabled = true;
		yield return new WaitForSeconds (0.08f);
		Destroy (tween);

	}
	/// <summary>
	/// Called with the popup to close. The shrink runs by name, like ScaleUpPopup.
	/// </summary>
	public void CrossClicked(GameObject image){
		StartCoroutine ("ScaleDownPopup",image.gameObject);
	}
	/// <summary>
	/// Overshoots to 1.1, then collapses to scale 0. The overlay is hidden only after the popup has
	/// vanished.
	/// </summary>
	IEnumerator ScaleDownPopup(GameObject image){
		yield return new WaitForSeconds (0.01f);
		tween = image.AddComponent<TweenScale> ();
		tween.from = image.transform.localScale;
		tween.to = new Vector3(1.1f,1.1f,1.1f);
		tween.duration = 0.08f;
		tween.enabled = true;
		yield return new WaitForSeconds (0.08f);
		Destroy (tween);
		yield return new WaitForSeconds (0.01f);
		tween = image.AddComponent<TweenScale> ();
		tween.from = image.transform.localScale;
		tween.to = new Vector3(0f,0f,0f);
		tween.duration = 0.1f;
		tween.enabled = true;
		yield return new WaitForSeconds (0.1f);
		Destroy (tween);
		GameObject.Find("TransBg").GetComponent<Image>().enabled = false;

	}

}
