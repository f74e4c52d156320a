/*
 * When an object tagged ScrewDriverTool enters its trigger, turns off its own collider and the
 * hint. It then enables the TweenRotation on screwGO for 3.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScrewDriverCollider : MonoBehaviour
{
    BoxCollider2D _boxCollider2D;
    public GameObject screwGO;
    TweenRotation _tweenRotationOfScrewGO;
    public GameObject hint;

    // Start is called before the first frame update
    void Start()
    {
        _boxCollider2D = GetComponent<BoxCollider2D>();
        _tweenRotationOfScrewGO = screwGO.GetComponent<TweenRotation>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "ScrewDriverTool")
        {
            Debug.Log("Collided with screw driver");

            // Disabled before the coroutine starts, so a second entry can't start an overlapping
            // run.
            _boxCollider2D.enabled = false;

            StartCoroutine(ScrewAnimationE());

            hint.SetActive(false);
        }
    }

    IEnumerator ScrewAnimationE()
    {

        _tweenRotationOfScrewGO.enabled = true;

        // TweenRotation stays enabled only for this fixed 3.2 second wait, after which it is
        // disabled again.
        yield return new WaitForSeconds(3.2f);

        _tweenRotationOfScrewGO.enabled = false;

    }
}
