/*
 * Slides a tray on and off screen. When a collider tagged TweezerTool enters, it shows its
 * contents, waits 2s, moves out to x 830, then calls SkullCollectTray.MoveIn to bring in the next
 * tray. A TweezerToolBar2 contact hides the contents. MoveIn, MoveInWithKhaal and
 * MoveAwayWithoutKhaal drive the tray from outside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KhaalCollectTray : MonoBehaviour
{
	public GameObject khaalTray;

	public GameObject skullCollectTrayGO;

	private SkullCollectTray _skullCollectTray;

	private SoundController _soundController;

	private void Start()
	{
		_soundController = FindObjectOfType<SoundController>();
		_skullCollectTray = skullCollectTrayGO.GetComponent<SkullCollectTray>();
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "TweezerTool")
		{
			khaalTray.SetActive(true);
			StartCoroutine(MoveAwayE());
		}
		else if (other.gameObject.tag == "TweezerToolBar2")
		{
			khaalTray.SetActive(false);
		}
	}

	public void MoveIn()
	{
		_soundController.PlayPopupWooshSound();
		StartCoroutine(MoveInE());
	}

	private IEnumerator MoveInE()
	{
		yield return new WaitForSeconds(1f);
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", 1f, "islocal", true));
	}

	private IEnumerator MoveAwayE()
	{
		yield return new WaitForSeconds(2f);
		// x 830 in local space is the off-screen position, and the origin is the on-screen one;
		// the 1s wait lets the slide finish before the next tray moves in.
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(830f, 0f, 0f), "time", 1f, "islocal", true));
		yield return new WaitForSeconds(1f);
		_skullCollectTray.MoveIn();
	}

	public void MoveInWithKhaal()
	{
		_soundController.PlayPopupWooshSound();
		khaalTray.SetActive(true);
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", 1f, "islocal", true));
	}

	public void MoveAwayWithoutKhaal()
	{
		_soundController.PlayPopupWooshSound();
		_soundController.PlayPopupWooshSound();
		khaalTray.SetActive(false);
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(830f, 0f, 0f), "time", 1f, "islocal", true));
	}
}
