/*
 * Tracks one clot image that a collider tagged "CottonTool" must wipe repeatedly. Each hit plays a
 * cotton sound and bumps a per-clot counter. The eleventh hit marks the clot finished and starts
 * FadeOutE, which fades the image, shows particles and later destroys the object. A static counter
 * shared by all clots records how many have finished, and the fade coroutine uses it to notify the
 * remover tool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BloodClot : MonoBehaviour
{
	private SoundController _soundController;
    public GameObject hint, finishParticles;
	private BloodClotRemoverTool _bloodClotRemoverTool;
    /// <summary>
    /// Shared across every BloodClot instance, unlike count, which is per clot.
    /// </summary>
    private static int removeBloodCount = 0;
    private int count;
    private Image imgOfThis;
    private bool isFinished;
	// Use this for initialization
	void Start () {
		_soundController = FindObjectOfType<SoundController> ();
		imgOfThis = GetComponent<Image>();
		_bloodClotRemoverTool = FindObjectOfType<BloodClotRemoverTool>();
        // Every clot resets the shared counter in its own Start, so finishes from an earlier run
        // of the scene do not carry over.
        removeBloodCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		// The isFinished guard stops hits that land during the fade from raising count again or
		// starting a second fade.
		if (other.gameObject.tag == "CottonTool" && !isFinished) {
			Debug.Log ("Collide with cotton remover tool");
			count++;
			_soundController.PlayCottonSingleSound ();
            
			// Because the test is "> 10", the eleventh hit finishes the clot.
			if (count > 10) {
                isFinished = true;
                hint.SetActive(false);
                StartCoroutine(FadeOutE());
                removeBloodCount++;
				_soundController.PlayDoneEffectSound ();
				
			}
		}
	}
    IEnumerator FadeOutE()
    {
        yield return new WaitForSeconds(0.3f);
        // Fades alpha to 0 over 1 s. The third argument makes the fade ignore time scale.
        imgOfThis.CrossFadeAlpha(0, 1.0f, true);
        yield return new WaitForSeconds(1);
        finishParticles.SetActive(true);
        // The check runs about 1.3 s after finishing; the first clot to see both finished clears
        // the count, so ToolProcessed is called once.
        if (removeBloodCount > 1)
        {
            removeBloodCount = 0;
            Debug.Log("Finished");
            _bloodClotRemoverTool.ToolProcessed();
        }
        yield return new WaitForSeconds(2);
        // Removes the clot 2 s after the particles appear, about 3.3 s after it finished.
        Destroy(this.gameObject);
    }
}
