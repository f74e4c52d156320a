/*
 * Static hooks called by the scene managers; each method compares the runtime platform with
 * Android and iPhone, and its branches contain no statements, so a call has no effect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class FlurryAnalyticsCheck : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public static void StartFlurry (string EventsName) {
		if (Application.platform != RuntimePlatform.Android)
		{	
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				
			}
		}
	}
	public static void EndSessionFlurry () {
		if (Application.platform != RuntimePlatform.Android)
		{	
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				
			}
		}
	}
}
