/*
 * Shows the screw image the first time an object tagged ScrewTool enters its trigger. It then
 * plays a short scale pop and disables its own collider, so later passes do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Screw : MonoBehaviour
{
    Image imgOfScrew;

    bool isCollidedWithScrew;

    BoxCollider2D _boxCollider2D;
    // Start is called before the first frame update
    void Start()
    {
        imgOfScrew = GetComponent<Image>();
        _boxCollider2D = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "ScrewTool" && !isCollidedWithScrew)
        {
            imgOfScrew.enabled = true;
            StartCoroutine(ScrewCollideAnimE());
            // The flag and the disabled collider both stop any repeat of the reveal.
            isCollidedWithScrew = true;
            Debug.Log("collided with screwTool");

            _boxCollider2D.enabled = false;
        }
    }

    /// <summary>
    /// Scales to 1.2 over .1s, then after a .1s wait scales back to 1 over .07s, giving one quick
    /// bounce.
    /// </summary>
    IEnumerator ScrewCollideAnimE()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1f), "time", .1f, "islocal", true));
        yield return new WaitForSeconds(.1f);

        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", .07f, "islocal", true));

    }
}
