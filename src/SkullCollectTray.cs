/*
 * Runs a tray that slides to its local origin and asks the manager to zoom the head in. It counts
 * entries of objects tagged "CrackSkull" into its trigger. Once the count passes 16, it starts
 * MoveAway and calls Bar2. The head zooms out at once, and after 2 s the tray slides out to x 830
 * and the blood collider and its hint appear.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SkullCollectTray : MonoBehaviour
{
  private SoundController _soundController;

  private BrainSurgeryManager _brainSurgeryManager;

  private int count;

  public GameObject bloodCollider;

  public GameObject hintForBlood;

  private void Start()
  {
    _soundController = FindObjectOfType<SoundController>();
    _brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();
  }

  private void Update()
  {
  }

  public void MoveIn()
  {
    _soundController.PlayPopupWooshSound();
    iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", 1f, "islocal", true));
    _brainSurgeryManager.HeadZoomIn();
  }

  public void MoveAway()
  {
    _soundController.PlayPopupWooshSound();
    StartCoroutine(MoveAwayE());
    _brainSurgeryManager.HeadZoomOut();
  }

  private IEnumerator MoveAwayE()
  {
    // HeadZoomOut has already run by now, so the tray leaves 2 s after the zoom-out begins.
    yield return new WaitForSeconds(2f);
    iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(830f, 0f, 0f), "time", 1f, "islocal", true));
    bloodCollider.SetActive(true);
    hintForBlood.SetActive(true);
  }

  private void OnTriggerEnter2D(Collider2D other)
  {
    if (other.gameObject.tag == "CrackSkull")
    {
      Debug.Log("CrackCollided WITH " + other);
      count++;
      // count starts at 0, so the seventeenth crack contact is the first to move the tray away.
      if (count > 16)
      {
        MoveAway();
        _brainSurgeryManager.Bar2();
      }
    }
  }
}
