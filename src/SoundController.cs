/*
 * Central audio hub that persists across scene loads, so other scripts reach it with
 * FindObjectOfType. Each effect Play method plays its AudioSource only while SFX_KEY_SOUND is
 * stored as true. Background music checks KEY_SOUND instead. Stop methods act regardless of either
 * flag. The A, S and D keys trigger a tap sound, mute effects and unmute effects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundController : MonoBehaviour {

	//Audio source
	public AudioSource _bgMusic,_BPcheckSound,_brainDiagnose,_BtnButtonTap,
	_catchingBugs,_characterSelection,_cottonSingle, _cream, _doneEffect, _dropper, _hairTrimmer, _heartbeat,
	_injection, _laser, _medicine, _oxygenMask, _popupWoosh, _puttingSkullBack, _removeSkullStiches, _screwDrill,
	_screws,_selectionScreenCharacter,_settingsClicked2,_settingsButtonClicked,_skin, _shower;
	// Use this for initialization
	void Awake () {
		// Keeps this object, and all its assigned AudioSources, alive when a new scene loads.
		DontDestroyOnLoad (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		// A plays the tap sound, S clears the effects flag and D sets it, each on key press.
		if (Input.GetKeyDown (KeyCode.A)) {
			PlayButtonTapSound ();
		}
		if (Input.GetKeyDown (KeyCode.S)) {
			DisableSFXsound ();
		}
		if (Input.GetKeyDown (KeyCode.D)) {
			EnableSFXsound ();
		}
	}

	/// <summary>
	/// Clearing the flag affects only later Play calls. Effects already playing continue.
	/// </summary>
	public void DisableSFXsound(){
		MyUtils.SetBool (MyConstants.SFX_KEY_SOUND, false);
	}
	public void EnableSFXsound(){
		MyUtils.SetBool (MyConstants.SFX_KEY_SOUND, true);
	}
	
	/// <summary>
	/// Plays only when KEY_SOUND is stored as 1. A missing key reads as false, so music stays
	/// silent.
	/// </summary>
	public void PlayBgMusic(){
		if (MyUtils.GetBool (MyConstants.KEY_SOUND) == true) {
			_bgMusic.Play();
		}
	}
	/// <summary>
	/// Stops playback but leaves KEY_SOUND as it is, unlike DisableBgMusic.
	/// </summary>
	public void StopBgMusic(){
		_bgMusic.Stop ();
	}
	public void DisableBgMusic(){
		_bgMusic.Stop ();
		MyUtils.SetBool (MyConstants.KEY_SOUND, false);
	}
	public void EnableBgMusic(){
		// The flag is written before PlayBgMusic so its check passes.
		MyUtils.SetBool (MyConstants.KEY_SOUND, true);
		PlayBgMusic ();
	}
	/// <summary>
	/// Every effect method from here on follows this pattern: read SFX_KEY_SOUND from PlayerPrefs
	/// on each call, then Play the matching source.
	/// </summary>
	public void PlayBP_CheckSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_BPcheckSound.Play ();
		}
	}
	public void PlayBrainDiagnoseSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_brainDiagnose.Play ();
		}
	}
	public void PlayButtonTapSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_BtnButtonTap.Play ();
		}
	}
	public void PlayCatchingBugsSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_catchingBugs.Play ();
		}
	}
	public void PlayCharacterSelectionSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_characterSelection.Play ();
		}
	}
	public void PlayCottonSingleSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_cottonSingle.Play ();
		}
	}
	public void PlayCreamSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_cream.Play ();
		}
	}
	public void PlayDoneEffectSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_doneEffect.Play ();
		}
	}
	public void PlayDropperSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_dropper.Play ();
		}
	}
	public void PlayHairTrimmerSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_hairTrimmer.Play ();
		}
	}
	/// <summary>
	/// Stops the trimmer loop even when effects are muted.
	/// </summary>
	public void StopHairTrimmer(){
		_hairTrimmer.Stop ();
	}
	public void PlayHeartbeatSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_heartbeat.Play ();
		}
	}
	public void PlayInjectionSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_injection.Play ();
		}
	}
	public void PlayLaserSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_laser.Play ();
		}
	}
	/// <summary>
	/// Stops the laser even when effects are muted.
	/// </summary>
	public void StopLaserSound(){
		_laser.Stop ();
	}
	public void PlayMedicineSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_medicine.Play ();
		}
	}
	public void PlayOxygenMaskSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_oxygenMask.Play ();
		}
	}
	public void StopOxygenMaskSound(){
		_oxygenMask.Stop ();
	}
	public void PlayPopupWooshSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_popupWoosh.Play ();
		}
	}
	public void PlayPuttingSkullBackSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_puttingSkullBack.Play ();
		}
	}
	public void PlayRemoveSkullStichesSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_removeSkullStiches.Play ();
		}
	}
	public void PlayScrewDrillSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_screwDrill.Play ();
		}
	}
	public void PlayScrewsSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_screws.Play ();
		}
	}
	public void PlaySelectionScreenCharacterSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_selectionScreenCharacter.Play ();
		}
	}
	public void PlaySettingClicked2Sound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_settingsClicked2.Play ();
		}
	}
	public void PlaySettingButtonClickedSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_settingsButtonClicked.Play ();
		}
	}
	public void PlaySkinSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_skin.Play ();
		}
	}
	public void PlayShowerSound(){
		if (MyUtils.GetBool (MyConstants.SFX_KEY_SOUND) == true) {
			_shower.Play ();
		}
	}
	/// <summary>
	/// Stops the shower even when effects are muted.
	/// </summary>
	public void StopShowerSound(){
		_shower.Stop ();
	}

}
