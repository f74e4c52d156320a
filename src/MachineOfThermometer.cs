/*
 * Counts a temperature readout up from 50 to a random target of 98 to 103, one step per 0.1 s. It
 * then pops the object's scale and sets the face: Smile after a further second if the value is
 * below 100, Pain at once otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MachineOfThermometer : MonoBehaviour {

	SoundController _soundController;
	SetExpression _setExpression;

	public Text txtValue;

	int value = 50;
	int random;
	// Use this for initialization
	void Start () {
		random = Random.Range (98, 104);
		StartCoroutine (TemperatureValueE());

		_soundController = FindObjectOfType<SoundController> ();
		_setExpression = FindObjectOfType<SetExpression> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator TemperatureValueE()
    {
        while (value < random)
        {
            value++;
            yield return new WaitForSeconds(0.1f);
            // The text updates after each wait, so the first shown value is 51; a target of 101
            // takes 51 steps, about 5.1 s, and ends in Pain.
            txtValue.text = value.ToString();
        }
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.15f, "islocal", true));
        yield return new WaitForSeconds(0.15f);
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.15f, "islocal", true));

        if (value < 100)
        {
            yield return new WaitForSeconds(1f);
            _setExpression.Smile();
        }
        else if (value > 99)
        {
            _setExpression.Pain();
        }
    }
    
}
