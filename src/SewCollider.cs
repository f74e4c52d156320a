/*
 * Marks one stitch spot. When an object tagged "SewTool" enters its trigger, it shows its own
 * image, turns its collider off so the spot registers only once, hides hintGO and plays a short
 * pop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SewCollider : MonoBehaviour
{
  private Image imgOfGO;

  private BoxCollider2D _boxCollider2D;

  public GameObject hintGO;

  private void Start()
  {
    imgOfGO = GetComponent<Image>();
    _boxCollider2D = GetComponent<BoxCollider2D>();
  }

  private void Update()
  {
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    if (other.gameObject.tag == "SewTool")
    {
      imgOfGO.enabled = true;
      _boxCollider2D.enabled = false;
      StartCoroutine(TankaAnimE());
      hintGO.SetActive(false);
    }
  }

  /// <summary>
  /// The pop scales up to 1.2 over 0.07 s, then back to 1 over another 0.07 s.
  /// </summary>
  private IEnumerator TankaAnimE()
  {
    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.07f, "islocal", true));
    yield return new WaitForSeconds(0.07f);
    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.07f, "islocal", true));
  }
}
