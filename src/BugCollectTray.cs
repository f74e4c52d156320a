using System.Collections;
using UnityEngine;

/// <summary>
/// Tray for the insects caught with TumorTweezerBar2; TumorSurgeryManager.BugCollectTrayIn slides
/// it in to its local origin.
/// </summary>
public class BugCollectTray : MonoBehaviour
{
    public void MoveIn()
    {
        StartCoroutine(MoveInE());
    }

    IEnumerator MoveInE()
    {
        yield return new WaitForSeconds(1f);
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "time", 1, "islocal", true));
    }
}
