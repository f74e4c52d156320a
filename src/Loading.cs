/*
 * Deactivates its own GameObject 5 seconds after Start, which runs once per component, so
 * reactivating the object does not repeat this.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

	void Start () {
		StartCoroutine (SelfDisableE ());
	}
	
	void Update () {
		
	}

	//========= COROUTINE =========

	IEnumerator SelfDisableE () {
		yield return new WaitForSeconds (5);
		gameObject.SetActive (false);
	}
}
