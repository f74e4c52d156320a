/*
 * Animates a monitor readout: after one second it counts up from 0 to a random target, then starts
 * a red light blinking and lets the value drift by one every half second. The target is 82 to 89.
 * A drift step that would reach target minus 3 or target plus 3 is undone, so only values strictly
 * between those bounds are shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MachineOfOxygenMaskTool : MonoBehaviour {

    private SoundController _soundController;
    public Text machineValueTxt;
    public GameObject redLightGO;

    // Use this for initialization
    void Start () {
        StartCoroutine(MachineValueTextE());
        _soundController = FindObjectOfType<SoundController> ();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator MachineValueTextE()
    {
        int random = Random.Range(82, 90);
        int max = random+3;
        int min = random-3;
        Debug.Log(random);
        // The step pause grows on every step, by 0.001 s in the first loop and 0.003 s in the
        // second, so the count slows as it climbs; the first 82 steps alone take about 3.7 s.
        float delay = 0.005f;
        yield return new WaitForSeconds(1f);
        for(int i=0; i<82; i++)
        {
            machineValueTxt.text = i.ToString();
            yield return new WaitForSeconds(delay);
            delay = delay + 0.001f;
        }

        // Stops one short of the target, so a target of 85 shows 84 last; for a target of 82 this
        // loop does not run.
        for (int i=82; i<random; i++)
        {
            machineValueTxt.text = i.ToString();
            yield return new WaitForSeconds(delay);
            delay = delay + 0.003f;
        }

        StartCoroutine(RedLightBlinkE());

        while (true)
        {
            int r = Random.Range(0, 2);
            if (r == 0)
            {
                random++;
                if (random < max)
                {
                    machineValueTxt.text = random.ToString();
                }
                else
                {
                    random--;
                }
            }
            else if (r == 1)
            {
                random--;
                if (random > min)
                {
                    machineValueTxt.text = random.ToString();
                }
                else
                {
                    random++;
                }
            }
            yield return new WaitForSeconds(0.5f);
        }          
    }

    IEnumerator RedLightBlinkE()
    {   
        while (true)
        {
            redLightGO.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            redLightGO.SetActive(false);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
