using UnityEngine;

/// <summary>
/// Hair patch removed when the trimmer passes over it.
/// </summary>
public class MaskColliders : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "TrimmerTool")
        {
            // Destroys the whole object, so each patch clears on first contact.
            Destroy(gameObject);
        }
    }
}
