/*
 * Turns contact reports from MarkerKnifeCollider objects into fill progress for the marker and
 * knife marks. Each report adds .025 to that tool's fill and updates the mark image. Above .35, .6
 * and .8 it tells the tool to turn its child marker. Past .9 the mark is shown full and the tool
 * is sent back, and for the knife FoldedKhaal is also called on the surgery manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarkerKnifeManager : MonoBehaviour
{
    BrainSurgeryManager _brainSurgeryManager;
    SoundController _soundController;

    public GameObject markerMarkGO;
    Image imgOfMarkerMark;
    /// <summary>
    /// Grows by .025 per contact, so reaching past .9 takes about 37 reports, one from each
    /// distinct collider.
    /// </summary>
    float markerFillAmount;

    public GameObject knifeMarkGO;
    Image imgOfKnifeMark;
    float knifeFillAmount;

    public GameObject markerTool;
    MarkerTool _markerTool;

    public GameObject knifeTool;
    KnifeTool _knifeTool;

    public GameObject katrayGO;
    Image imgOfKatray;


    bool isM1, isM2, isM3;
    bool isK1, isK2, isK3;

    // Start is called before the first frame update
    void Start()
    {
        _brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();
        _soundController = FindObjectOfType<SoundController>();

        imgOfMarkerMark = markerMarkGO.GetComponent<Image>();
        imgOfKnifeMark = knifeMarkGO.GetComponent<Image>();

        imgOfKatray = katrayGO.GetComponent<Image>();

        _markerTool = markerTool.GetComponent<MarkerTool>();
        _knifeTool = knifeTool.GetComponent<KnifeTool>();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void MarkerFillAmountM()
    {
        if(markerFillAmount < 1f)
        {
            markerFillAmount += .025f;
            imgOfMarkerMark.fillAmount = markerFillAmount;

            // The else-if lets at most one turn fire per call, and the flags keep each turn from
            // repeating.
            if(markerFillAmount > .35f && !isM1)
            {
                isM1 = true;
                _markerTool.Rotate1();
            }
            else if(markerFillAmount > .6f && !isM2)
            {
                isM2 = true;
                _markerTool.Rotate2();
            }
            else if (markerFillAmount > .8f && !isM3)
            {
                isM3 = true;
                _markerTool.Rotate3();
            }

        }
        // Checked outside the below-1 guard, so every call once the fill is past .9 calls MoveBack
        // again, not only the first.
        if(markerFillAmount > .9f)
        {
            imgOfMarkerMark.fillAmount = 1f;

            _markerTool.MoveBack();

        }
        
    }

    public void KnifeFillAmountM()
    {
        if (knifeFillAmount < 1f)
        {
            knifeFillAmount += .025f;
            imgOfKnifeMark.fillAmount = knifeFillAmount;
            // The tray image fills in step with the knife mark.
            imgOfKatray.fillAmount = knifeFillAmount;

            if (knifeFillAmount > .35f && !isK1)
            {
                isK1 = true;
                _knifeTool.Rotate1();
            }
            else if (knifeFillAmount > .6f && !isK2)
            {
                isK2 = true;
                _knifeTool.Rotate2();
            }
            else if (knifeFillAmount > .8f && !isK3)
            {
                isK3 = true;
                _knifeTool.Rotate3();
            }
        }
        if (knifeFillAmount > .9f)
        {
            imgOfKnifeMark.fillAmount = 1f;
            // MoveBack and FoldedKhaal run on each call in this range, just as the marker's
            // MoveBack does.
            _knifeTool.MoveBack();

            _brainSurgeryManager.FoldedKhaal();
        }
    }
}
