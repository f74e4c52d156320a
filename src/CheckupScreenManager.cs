/*
 * Runs the checkup screen. It shows the character picked by a stored number, keeps processedTool
 * as the index of the current tool in toolsGO, and starts that tool's TweenScale pulse. Tool
 * scripts call NextTool when they finish, and once the index passes 4 the X-ray top may be dragged
 * and its hint shows. MachineTop then calls DisableXrayHint and GamePlayEnd. FinihGamePlay starts
 * the Fade object's FadeIn, waits one second, then loads the surgery scene for the same character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckupScreenManager : MonoBehaviour {
	private SoundController _soundController; 
	public int processedTool;
    private MachineTop _machineTop;
    public GameObject hintForXray;

	/// <summary>
	/// Stored character number. Values 1 to 4 each pick one character object here and one surgery
	/// scene later, and any other value picks neither.
	/// </summary>
	int character;
	public GameObject character1;
	public GameObject character2;
	public GameObject character3;
	public GameObject character4;

	Fade _fade;

    public GameObject xRayPopup;

	public GameObject[] toolsGO;

	// Use this for initialization
	void Start () {
		FlurryAnalyticsCheck.StartFlurry("CheckupScreen");
        processedTool = 1;
		character = MyUtils.GetInt (MyConstants.SELECTED_CHARACTER);
		if (character == 1) {
			character1.SetActive (true);
		} else if (character == 2) {
			character2.SetActive (true);
		} else if (character == 3) {
			character3.SetActive (true);
		} else if (character == 4) {
			character4.SetActive (true);
		}
		_soundController = FindObjectOfType<SoundController>();
        _machineTop = FindObjectOfType<MachineTop>();

		_fade = FindObjectOfType<Fade> ();

		toolsGO [processedTool].GetComponent<TweenScale> ().enabled = true;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

	public void NextTool(){
		processedTool++;
		// The new index is used before the check, so toolsGO needs an element at index 5 for the
		// step from 4 to 5.
		toolsGO [processedTool].GetComponent<TweenScale> ().enabled = true;
	    if (processedTool > 4)
	    {
	        _machineTop.canMove = true;
            hintForXray.SetActive(true);
	    }
           
	}

    void XrayMachine()
    {
        _machineTop.canMove = true;
    }

    public void GamePlayEnd(){
        xRayPopup.SetActive (true);
    
    }

    public void FinihGamePlay() {
        StartCoroutine(FinishGameE());
    }

	IEnumerator FinishGameE(){
		_fade.FadeIn ();
		yield return new WaitForSeconds (1);
		Debug.Log ("Gameplay End");
		SwitchToNextGamePlay ();
	}

    public void DisableXrayHint()
    {
        hintForXray.SetActive(false);
    }

	public void SwitchToNextGamePlay(){
		_soundController.PlayButtonTapSound();
        FlurryAnalyticsCheck.EndSessionFlurry();
        if (character == 1)
        {
            SceneManager.LoadScene("BrainSurgeryDiana");
        }
        else if (character == 2)
        {
            SceneManager.LoadScene("BrainSurgerySmith");
        }
        else if (character == 3)
        {
            SceneManager.LoadScene("TumorSurgeryJames");
        }
        else if (character == 4)
        {
            SceneManager.LoadScene("TumorSurgeryJulie");
        }
      
    }
		
}
