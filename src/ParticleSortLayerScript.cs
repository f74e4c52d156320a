using UnityEngine;
using UnityEngine.SceneManagement;

public class ParticleSortLayerScript : MonoBehaviour {
	public ParticleSystem particle;
	
	// Use this for initialization
	void Start () {
		// Set once at start, so the particles draw on the "Foreground" sorting layer instead of
		// the renderer's default.
		particle.GetComponent<Renderer> ().sortingLayerName = "Foreground";
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
