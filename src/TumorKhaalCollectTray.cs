/*
 * Slides this tray in to its local origin or out to local x 830 with iTween, showing or hiding
 * khaalTray. A trigger tagged TweezerTool shows khaalTray and slides the tray out after 2 s. A
 * trigger tagged TweezerToolBar3 hides khaalTray and slides the tray out at once. MoveIn waits 1 s
 * before sliding in; MoveInWithKhaal shows khaalTray and slides in straight away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TumorKhaalCollectTray : MonoBehaviour
{

    public GameObject khaalTray;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter2D(Collider2D other)
    {


        if (other.gameObject.tag == "TweezerTool")
        {
            khaalTray.SetActive(true);

            StartCoroutine(MoveAwayE());


        }


        if (other.gameObject.tag == "TweezerToolBar3")
        {
            
            MoveAwayWithoutKhaal();

        }

    }

    public void MoveIn()
    {
        StartCoroutine(MoveInE());
    }

    IEnumerator MoveInE()
    {
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "time", 1, "islocal", true));
    }



    IEnumerator MoveAwayE()
    {
        // The tray stays in place for 2 s before its 1 s slide out.
        yield return new WaitForSeconds(2f);

        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(830, 0, 0), "time", 1, "islocal", true));

        yield return new WaitForSeconds(1f);

    }


    public void MoveInWithKhaal()
    {
        khaalTray.SetActive(true);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "time", 1, "islocal", true));
    }



    public void MoveAwayWithoutKhaal()
    {
        khaalTray.SetActive(false);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(830, 0, 0), "time", 1, "islocal", true));

    }


}
