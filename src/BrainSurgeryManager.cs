/*
 * Drives a step-by-step surgery scene in which bottom-bar tool buttons are advanced one at a time
 * by objectToolCount. The current button pulses through its TweenScale, and tool scripts call
 * NextTool when their step is done. It also swaps the khaal image between folded and unfolded
 * sprites loaded from Resources, slides three bars in and out, toggles the eye states and zooms
 * the character's head. When the count reaches 11 it plays a timed stitch removal sequence, then
 * shows a done popup with an ad, whose button returns to the selection scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BrainSurgeryManager : MonoBehaviour
{
	private AdsController _adsController;

	private SoundController _soundController;

	/// <summary>
	/// Resources path, relative to a Resources folder and without extension, loaded in Start; if
	/// nothing is found there, Resources.Load returns null.
	/// </summary>
	public string foldedKhaalLocation;

	public string unFoldedKhaalLocation;

	public GameObject khaalGO;

	private Image imgOfKhaal;

	private Sprite spriteOfFoldedKhaal;

	private Sprite spriteOfUnfoldedKhaal;

	public GameObject headLaaliGO;

	public GameObject eyeBlinkGO;

	public GameObject eyeCloseGO;

	public GameObject bar1;

	public GameObject bar2;

	public GameObject bar3;

	public GameObject[] bottomBarItems;

	/// <summary>
	/// Set by a tool when its drag begins and cleared when it returns; NextTool also clears it.
	/// </summary>
	[HideInInspector]
	public bool anyToolSelected;

	private TweenScale _tweenScaleOfTool;

	public GameObject characterForHeadZoom;

	public GameObject popUpDone;

	public GameObject[] stitchesGO;

	public GameObject timer;

	public GameObject timerParent;

	private Image imgOfTool;

	public GameObject cutImage;

	/// <summary>
	/// Index into bottomBarItems of the active step; tool scripts allow dragging only when it
	/// equals their own step number (1 for the injection, 5 for the cotton). Being public, it can
	/// be set in the Inspector instead of the default 2.
	/// </summary>
	public int objectToolCount = 2;

	private void Start()
	{
		_adsController = FindObjectOfType<AdsController>();
		_soundController = FindObjectOfType<SoundController>();
		imgOfKhaal = khaalGO.GetComponent<Image>();
		spriteOfFoldedKhaal = Resources.Load<Sprite>(foldedKhaalLocation);
		spriteOfUnfoldedKhaal = Resources.Load<Sprite>(unFoldedKhaalLocation);
		imgOfKhaal.sprite = spriteOfUnfoldedKhaal;
		// Caches the button that StartToolPopAnim and StopToolPopAnim act on until NextTool
		// replaces it.
		_tweenScaleOfTool = bottomBarItems[objectToolCount].GetComponent<TweenScale>();
		_tweenScaleOfTool.enabled = true;
		EyeBlink();
		Bar1();
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Z))
		{
			HeadZoomIn();
		}
		if (Input.GetKeyDown(KeyCode.X))
		{
			HeadZoomOut();
		}
	}

	public void FoldedKhaal()
	{
		StartCoroutine(FoldedKhaalAnimE());
	}

	public void UnFoldedKhaal()
	{
		imgOfKhaal.sprite = spriteOfUnfoldedKhaal;
	}

	/// <summary>
	/// After a 1s delay, switches to the folded sprite and bounces to 1.1 and back, each half
	/// taking 0.06s.
	/// </summary>
	private IEnumerator FoldedKhaalAnimE()
	{
		yield return new WaitForSeconds(1f);
		imgOfKhaal.sprite = spriteOfFoldedKhaal;
		iTween.ScaleTo(khaalGO.gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "time", 0.06f, "islocal", true));
		yield return new WaitForSeconds(0.06f);
		iTween.ScaleTo(khaalGO.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.06f, "islocal", true));
	}

	public void KhaalCollectedByTweezer()
	{
		khaalGO.SetActive(false);
		headLaaliGO.SetActive(false);
	}

	/// <summary>
	/// Stops the pulse on the previous button, starts it on the new one and makes the new image
	/// fully opaque; for example, going from 4 to 5 disables item 4's TweenScale and enables item
	/// 5's. bottomBarItems needs at least objectToolCount + 1 entries, or the indexing throws.
	/// </summary>
	public void NextTool()
	{
		anyToolSelected = false;
		objectToolCount++;
		Debug.Log("I am running ,my count " + objectToolCount);
		_tweenScaleOfTool = bottomBarItems[objectToolCount - 1].GetComponent<TweenScale>();
		_tweenScaleOfTool.enabled = false;
		_tweenScaleOfTool = bottomBarItems[objectToolCount].GetComponent<TweenScale>();
		_tweenScaleOfTool.enabled = true;
		imgOfTool = bottomBarItems[objectToolCount].GetComponent<Image>();
		imgOfTool.color = new Color(1f, 1f, 1f, 1f);
		// The call that moves the count from 10 to 11 starts the stitch removal sequence.
		if (objectToolCount >= 11)
		{
			StitchesRemove();
		}
	}

	/// <summary>
	/// Acts on whichever button Start or NextTool last cached.
	/// </summary>
	public void StartToolPopAnim()
	{
		_tweenScaleOfTool.enabled = true;
	}

	public void StopToolPopAnim()
	{
		_tweenScaleOfTool.enabled = false;
	}

	/// <summary>
	/// Not started anywhere; as written, when anyToolSelected is true the loop never yields
	/// and would hang the frame.
	/// </summary>
	private IEnumerator ToolPopAnimE()
	{
		while (true)
		{
			if (!anyToolSelected)
			{
				iTween.ScaleTo(bottomBarItems[objectToolCount - 1].gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "time", 0.15f, "islocal", true));
				yield return new WaitForSeconds(0.15f);
				iTween.ScaleTo(bottomBarItems[objectToolCount - 1].gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.15f, "islocal", true));
				yield return new WaitForSeconds(0.15f);
				iTween.ScaleTo(bottomBarItems[objectToolCount - 1].gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "time", 0.15f, "islocal", true));
				yield return new WaitForSeconds(0.15f);
				iTween.ScaleTo(bottomBarItems[objectToolCount - 1].gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.15f, "islocal", true));
				yield return new WaitForSeconds(2f);
			}
		}
	}

	public void Bar1()
	{
		StartCoroutine(Bar1AnimE());
	}

	public void Bar2()
	{
		StartCoroutine(Bar2AnimE());
	}

	public void Bar3()
	{
		StartCoroutine(Bar3AnimE());
	}

	/// <summary>
	/// Each bar animation drops the other two bars to y -300, waits 1s so those 0.7s moves can
	/// finish, then brings the chosen bar to its local origin.
	/// </summary>
	private IEnumerator Bar1AnimE()
	{
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(bar2.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", 0.7f, "islocal", true));
		iTween.MoveTo(bar3.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", 0.7f, "islocal", true));
		yield return new WaitForSeconds(1f);
		iTween.MoveTo(bar1.gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", 0.7f, "islocal", true));
	}

	private IEnumerator Bar2AnimE()
	{
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(bar1.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", 0.7f, "islocal", true));
		iTween.MoveTo(bar3.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", 0.7f, "islocal", true));
		yield return new WaitForSeconds(1f);
		iTween.MoveTo(bar2.gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", 0.7f, "islocal", true));
	}

	private IEnumerator Bar3AnimE()
	{
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(bar1.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", 0.7f, "islocal", true));
		iTween.MoveTo(bar2.gameObject, iTween.Hash("position", new Vector3(0f, -300f, 0f), "time", 0.7f, "islocal", true));
		yield return new WaitForSeconds(1f);
		iTween.MoveTo(bar3.gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", 0.7f, "islocal", true));
	}

	public void EyeBlink()
	{
		eyeCloseGO.SetActive(false);
		eyeBlinkGO.SetActive(true);
	}

	public void EyeClose()
	{
		eyeBlinkGO.SetActive(false);
		eyeCloseGO.SetActive(true);
	}

	public void GamePlayEnd()
	{
		EyeBlink();
		StartCoroutine(GamePlayEndE());
	}

	/// <summary>
	/// The eyes are opened first in GamePlayEnd; the popup and ad follow 2s later.
	/// </summary>
	private IEnumerator GamePlayEndE()
	{
		yield return new WaitForSeconds(2f);
		popUpDone.SetActive(true);
		_adsController.SHOW_UNITY();
	}

	public void PopUpButton()
	{
		// Sets a static flag on Exit before the selection scene loads.
		Exit.stopAtLoading = true;
		FlurryAnalyticsCheck.EndSessionFlurry();
		SceneManager.LoadScene("SelectionScreen");
	}

	/// <summary>
	/// Scales to 1.8 and moves to (83, -254) together over 1s; HeadZoomOut reverses both moves. The
	/// Z and X keys in Update trigger them.
	/// </summary>
	public void HeadZoomIn()
	{
		iTween.ScaleTo(characterForHeadZoom.gameObject, iTween.Hash("scale", new Vector3(1.8f, 1.8f, 1.8f), "time", 1f, "islocal", true));
		iTween.MoveTo(characterForHeadZoom.gameObject, iTween.Hash("position", new Vector3(83f, -254f, 0f), "time", 1f, "islocal", true));
	}

	public void HeadZoomOut()
	{
		iTween.MoveTo(characterForHeadZoom.gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", 1f, "islocal", true));
		iTween.ScaleTo(characterForHeadZoom.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 1f, "islocal", true));
	}

	public void StitchesRemove()
	{
		StartCoroutine(StitchesRemoveE());
	}

	/// <summary>
	/// Shows the timer, waits 6s in total, slides the timer to x -506, then hides one stitch every
	/// 0.4s with a skin sound before calling GamePlayEnd; for example, 5 stitches take 2s.
	/// </summary>
	private IEnumerator StitchesRemoveE()
	{
		timerParent.SetActive(true);
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(5f);
		iTween.MoveTo(timer.gameObject, iTween.Hash("position", new Vector3(-506f, 0f, 0f), "time", 1f, "islocal", true));
		for (int i = 0; i < stitchesGO.Length; i++)
		{
			stitchesGO[i].SetActive(false);
			_soundController.PlaySkinSound();
			yield return new WaitForSeconds(0.2f);
			cutImage.SetActive(false);
			yield return new WaitForSeconds(0.2f);
		}
		GamePlayEnd();
	}
}
