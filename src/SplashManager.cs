using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class SplashManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// First-launch unlock: Diana is open, Smith and James locked; later launches keep what was unlocked.
		if (MyUtils.GetBool (MyConstants.KEY_IS_APP_LAUNCHED_FIRST_TIME) == false) {
			MyUtils.SetBool (MyConstants.KEY_IS_APP_LAUNCHED_FIRST_TIME, true);
			MyUtils.SetBool (MyConstants.DIANA, true);
			MyUtils.SetBool (MyConstants.SMITH, false);
			MyUtils.SetBool (MyConstants.JAMES, false);
		}
		// Music and effects are switched back on at every launch, whatever was saved before.
		MyUtils.SetBool (MyConstants.KEY_SOUND, true);
		MyUtils.SetBool (MyConstants.SFX_KEY_SOUND, true);

		MyUtils.SetInt (MyConstants.SELECTED_CHARACTER, 1);

		StartCoroutine (SceneChange ());
	}
	IEnumerator SceneChange(){
		// The splash stays up for 3.5 s before build index 1 loads.
		yield return new WaitForSeconds(3.5f);
		SceneManager.LoadScene (1);
	}
}
