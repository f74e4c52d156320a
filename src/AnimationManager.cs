/*
 * Drives a looping splash-screen animation: Start caches the two Image components, loads the
 * character and doctor sprites from Resources, then starts one endless coroutine that alternates a
 * burst of shock frames with a few doctor eye blinks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AnimationManager : MonoBehaviour {
	
	//Character
	public GameObject character, doctor, doctorLight;
	private Image imgOfCharacter;
	private Sprite spriteSimple, spriteShock1, spriteShock2;
	//Doctor
	private Image imgOfDoctor;
	private Sprite spriteEyeopened, spriteEyeHalfClosed, spriteEyeFullClosed, spriteLightDoctor;

	void Start () {

		//assign the values
		imgOfCharacter = character.GetComponent <Image> ();
		imgOfDoctor = doctor.GetComponent<Image> ();
		spriteSimple = Resources.Load <Sprite> ("Splash_Screen/char_1");
		spriteShock1 = Resources.Load <Sprite> ("Splash_Screen/char_2");
		spriteShock2 = Resources.Load <Sprite> ("Splash_Screen/char_3");

		spriteEyeopened = Resources.Load <Sprite> ("Splash_Screen/doctor_1");
		spriteEyeHalfClosed = Resources.Load <Sprite> ("Splash_Screen/doctor_eyeclose_1");
		spriteEyeFullClosed = Resources.Load <Sprite> ("Splash_Screen/doctor_eyeclose_2");
		spriteLightDoctor = Resources.Load <Sprite> ("Splash_Screen/docto_light");
		StartCoroutine (AnimationE ());
	}

	IEnumerator AnimationE () {
		for ( ; ; ) {
			// Integer Random.Range excludes the upper bound, so there are 7 to 14 shock cycles of
			// 0.2 s each, giving 1.4 to 2.8 s of flicker.
			int random = Random.Range (7, 15);
			for ( int i = 0 ; i < random ; i ++) {
				//Shock
				imgOfCharacter.sprite = spriteShock1;
				// The light overlay is shown only in the first 0.1 s half of each cycle, so it
				// flashes in step with the character frames.
				doctorLight.GetComponent <Image> ().enabled = true;
				yield return new WaitForSeconds (0.1f);
				imgOfCharacter.sprite = spriteShock2;
				imgOfDoctor.sprite = spriteEyeopened;
				doctorLight.GetComponent <Image> ().enabled = false;
				yield return new WaitForSeconds (0.1f);
			}
			//After shock timing
			int randomWait = Random.Range (1, 4);
			for ( int j = 0 ; j < randomWait ; j ++) {
				imgOfCharacter.sprite = spriteSimple;
				imgOfDoctor.sprite = spriteEyeopened;
				yield return new WaitForSeconds (0.1f);
				imgOfDoctor.sprite = spriteEyeHalfClosed;
				yield return new WaitForSeconds (0.05f);
				imgOfDoctor.sprite = spriteEyeFullClosed;
				yield return new WaitForSeconds (0.2f);
				imgOfDoctor.sprite = spriteEyeopened;
				yield return new WaitForSeconds (1.5f);
			}
			yield return new WaitForSeconds (1f);
		}
	}
		
	#region OTHER

	void Update () {
		
	}

	#endregion
}
