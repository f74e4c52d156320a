using UnityEngine;

public class ParticleLayer : MonoBehaviour
{
    ParticleSystem ps;
    // Start is called before the first frame update
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        // Sorting order 20 draws the particles above lower-ordered canvas and sprite layers.
        ps.GetComponent<Renderer>().sortingOrder = 20;

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
