/*
 * Counts at most one marker contact and one knife contact per instance and reports each to
 * MarkerKnifeManager, so each placed collider adds one fill step for each tool.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarkerKnifeCollider : MonoBehaviour
{
    public GameObject markerKnifeManagerGO;
    MarkerKnifeManager _markerKnifeManager;

    bool isCollidedWithMarker;
    bool isCollidedWithKnife;

    // Start is called before the first frame update
    void Start()
    {
        _markerKnifeManager = markerKnifeManagerGO.GetComponent<MarkerKnifeManager>();    
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The flags make a second entry by the same tool do nothing, so crossing a collider again
        // adds no fill.
        if (other.gameObject.tag == "MarkerTool" && !isCollidedWithMarker)
        {
            _markerKnifeManager.MarkerFillAmountM();
            isCollidedWithMarker = true;
        }
        else if(other.gameObject.tag == "KnifeTool" && !isCollidedWithKnife)
        {
            _markerKnifeManager.KnifeFillAmountM();
            isCollidedWithKnife = true;
        }

        

    }
}
