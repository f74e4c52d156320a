/*
 * Switches the character's face between the blink, pain and smile objects; each setter calls
 * DisableAll first, so after any setter exactly one of the three is active.
 */
using UnityEngine;

public class SetExpression : MonoBehaviour {
	
	public GameObject eyeBlink;
	public GameObject pain;
	public GameObject smile;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void DisableAll()
    {
        eyeBlink.SetActive(false);
        pain.SetActive(false);
        smile.SetActive(false);
    }

	public void EyeBlink(){
        DisableAll();
		eyeBlink.SetActive (true);
	}

	public void Pain(){
        DisableAll();
        pain.SetActive (true);
	}

	public void Smile(){
        DisableAll();
        smile.SetActive (true);
	}
}
