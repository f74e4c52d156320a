/*
 * Scrolls a heartbeat texture sideways for five seconds, then stops it and flashes the result
 * object: it is shown four times and hidden three times, 0.1 s apart, and ends visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuadHeartbeatAnimation : MonoBehaviour {

	private Renderer rend;
	public GameObject srOfNormalResult;

	public float scrollSpeed = -0.5f;

	bool animateParallax = true;
	float blinkDelay = 0.1f;
	// Use this for initialization
	void Start () {
		rend = GetComponent<Renderer>();
		StartCoroutine(ParallaxAnimationDurationE());
	}
	
	// Update is called once per frame
	void Update () {
        if (animateParallax)
        {
            // The offset follows Time.time, not time since Start, so at 2 s with speed -0.5 the
            // offset is -1; it freezes wherever it is at the stop. Renderer.material gives this
            // renderer its own material instance.
            float offset = Time.time * scrollSpeed;
            rend.material.mainTextureOffset = new Vector2(offset, 0);
        }
    }

	IEnumerator ParallaxAnimationDurationE(){
        yield return new WaitForSeconds(5);
		animateParallax = false;
		srOfNormalResult.SetActive (true);
		yield return new WaitForSeconds(blinkDelay);
		srOfNormalResult.SetActive (false);
		yield return new WaitForSeconds(blinkDelay);
		srOfNormalResult.SetActive (true);
		yield return new WaitForSeconds(blinkDelay);
		srOfNormalResult.SetActive (false);
		yield return new WaitForSeconds(blinkDelay);
		srOfNormalResult.SetActive (true);
		yield return new WaitForSeconds(blinkDelay);
		srOfNormalResult.SetActive (false);
		yield return new WaitForSeconds(blinkDelay);
		srOfNormalResult.SetActive (true);
	}
}
