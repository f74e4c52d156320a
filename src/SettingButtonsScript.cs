/*
 * Runs a settings button that expands or collapses a small menu holding a home button and a music
 * button. Each toggle adds TweenPosition components, and the music button's tween calls
 * settigAnimFinish, which re-enables the settings button and removes both tweens. The music button
 * flips the stored KEY_SOUND flag, swaps between two sprites loaded from Resources paths, and
 * starts or stops background music through SoundController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SettingButtonsScript : MonoBehaviour {
	private SoundController _soundController;
	public GameObject settingBtn,homeBtn,musicBtn;
	/// <summary>
	/// True means the menu is collapsed, so the next click expands it.
	/// </summary>
	private bool settingClick=true;
	private Image imgMusicBtn;
	private Sprite musicOnSprite, musicOffSprite;
	public string musicOnLocation, musicOffLocation;


	// Use this for initialization
	void Start () {
		_soundController = FindObjectOfType<SoundController> ();
		musicOnSprite = Resources.Load<Sprite> (musicOnLocation);
		musicOffSprite = Resources.Load<Sprite> (musicOffLocation);
		Debug.Log (musicOnSprite);
		imgMusicBtn = musicBtn.GetComponent<Image> ();
		// Picks the music button sprite from the stored sound flag, so it matches the saved
		// setting on entry.
		if (MyUtils.GetBool (MyConstants.KEY_SOUND) == true) {
			imgMusicBtn.sprite = musicOnSprite;
		} else if (MyUtils.GetBool (MyConstants.KEY_SOUND) == false) {
			imgMusicBtn.sprite = musicOffSprite;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
	
	public void settingBtnClick(){
		// Disabled until settigAnimFinish, so a second click cannot stack tweens mid-animation.
		settingBtn.GetComponent<Button> ().interactable = false;
		if (settingClick) {
			settingClick = false;
			// Expanding moves home down 107 units at once and music down 212 units after 0.2 s, so
			// the buttons fan out in order.
			homeBtn.AddComponent<TweenPosition> ();
			homeBtn.GetComponent<TweenPosition> ().from = homeBtn.transform.localPosition;
			homeBtn.GetComponent<TweenPosition> ().to = new Vector2 (homeBtn.transform.localPosition.x, homeBtn.transform.localPosition.y - 107);
			homeBtn.GetComponent<TweenPosition> ().duration = 0.2f;
			homeBtn.GetComponent<TweenPosition> ().enabled = true;

			musicBtn.AddComponent<TweenPosition> ();
			musicBtn.GetComponent<TweenPosition> ().from = musicBtn.transform.localPosition;
			musicBtn.GetComponent<TweenPosition> ().to = new Vector2 (musicBtn.transform.localPosition.x, musicBtn.transform.localPosition.y - 212);
			musicBtn.GetComponent<TweenPosition> ().duration = 0.2f;
			musicBtn.GetComponent<TweenPosition> ().delay = 0.2f;
			musicBtn.GetComponent<TweenPosition> ().enabled = true;
			musicBtn.GetComponent<TweenPosition> ().AddOnFinished (settigAnimFinish);
		} else {
			settingClick = true;
			homeBtn.AddComponent<TweenPosition> ();
			homeBtn.GetComponent<TweenPosition> ().from = homeBtn.transform.localPosition;
			// Collapsing sends both back to the settings button: home after 0.2 s, music after 0.4
			// s. Music's tween ends last in both directions (0.4 s and 0.6 s), so its callback
			// fires after both buttons stop.
			homeBtn.GetComponent<TweenPosition> ().to = settingBtn.transform.localPosition;
			homeBtn.GetComponent<TweenPosition> ().duration = 0.2f;
			homeBtn.GetComponent<TweenPosition> ().delay = 0.2f;
			homeBtn.GetComponent<TweenPosition> ().enabled = true;

			musicBtn.AddComponent<TweenPosition> ();
			musicBtn.GetComponent<TweenPosition> ().from = musicBtn.transform.localPosition;
			musicBtn.GetComponent<TweenPosition> ().to = settingBtn.transform.localPosition;
			musicBtn.GetComponent<TweenPosition> ().duration = 0.2f;
			musicBtn.GetComponent<TweenPosition> ().delay = 0.4f;
			musicBtn.GetComponent<TweenPosition> ().enabled = true;
			musicBtn.GetComponent<TweenPosition> ().AddOnFinished (settigAnimFinish);
		}
	}

	/// <summary>
	/// Both TweenPosition components must be destroyed here. Otherwise GetComponent on the next
	/// click would return the old tween instead of the newly added one.
	/// </summary>
	public void settigAnimFinish(){
		_soundController.PlaySettingButtonClickedSound ();
		settingBtn.GetComponent<Button> ().interactable = true;
		Destroy (homeBtn.GetComponent<TweenPosition> ());
		Destroy (musicBtn.GetComponent<TweenPosition> ());
	}

	/// <summary>
	/// The target scene name comes from the button's click event.
	/// </summary>
	public void HomeButtonClick(string scene){
		Exit.stopAtLoading = true;
		_soundController.PlayButtonTapSound ();
		SceneManager.LoadScene (scene);
	}

	public void MusicBtnClick(){
		if (MyUtils.GetBool (MyConstants.KEY_SOUND) == true) {
			imgMusicBtn.sprite = musicOffSprite;
			_soundController.StopBgMusic ();
			MyUtils.SetBool (MyConstants.KEY_SOUND, false);
		} else if (MyUtils.GetBool (MyConstants.KEY_SOUND) == false) {
			imgMusicBtn.sprite = musicOnSprite;
			// The flag is set before PlayBgMusic because PlayBgMusic checks it and would stay
			// silent otherwise.
			MyUtils.SetBool (MyConstants.KEY_SOUND, true);
			_soundController.PlayBgMusic ();
		}
	}
}
