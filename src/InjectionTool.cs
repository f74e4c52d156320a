/*
 * Runs the injection step. While the manager's count is 1, the syringe can be dragged; it swaps
 * its stationary look for the moving one and shrinks to 0.6. Entering the HeadLaali trigger locks
 * it at a fixed spot and angle. A later press drains the syringe image in ten steps, closes the
 * eyes, shows a finish effect, and returns the tool before calling NextTool. Releasing it before
 * it is locked sends it back to the tray and restarts the button pulse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InjectionTool : MonoBehaviour
{
	private SoundController _soundController;

	private BrainSurgeryManager _brainSurgeryManager;

	public GameObject moveableParent;

	public GameObject stationaryParent;

	private Vector3 stationartyPos;

	public GameObject moveableInjection;

	public GameObject stationaryInjecion;

	private Image imgOfSyrum;

	public GameObject syrumGO;

	public GameObject injectionHandle;

	public GameObject finishParticle;

	/// <summary>
	/// Set on the first press after locking, so the push sequence runs once; MoveBackE calls
	/// NextTool only when it is true.
	/// </summary>
	private bool isInjected;

	private bool canMove = true;

	/// <summary>
	/// Image fill lowered by 0.1 per push step, from 1 toward 0 over the ten steps; float rounding
	/// can leave a tiny remainder.
	/// </summary>
	private float fillAmount = 1f;

	private void Start()
	{
		_soundController = FindObjectOfType<SoundController>();
		_brainSurgeryManager = FindObjectOfType<BrainSurgeryManager>();
		stationartyPos = transform.localPosition;
		imgOfSyrum = syrumGO.GetComponent<Image>();
	}

	private void Update()
	{
	}

	public void ObjectBeginDrag()
	{
		if (canMove && _brainSurgeryManager.objectToolCount == 1)
		{
			transform.parent = moveableParent.transform;
			transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
			moveableInjection.SetActive(true);
			stationaryInjecion.SetActive(false);
			_brainSurgeryManager.anyToolSelected = true;
			_brainSurgeryManager.StopToolPopAnim();
			transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		}
	}

	public void ObjectDrag()
	{
		if (canMove && _brainSurgeryManager.objectToolCount == 1)
		{
			transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
		}
	}

	public void ObjectEndDrag()
	{
	}

	public void ObjectPointerUp()
	{
		if (canMove)
		{
			iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 1, "islocal", true));
			transform.parent = stationaryParent.transform;
			moveableInjection.SetActive(false);
			stationaryInjecion.SetActive(true);
			iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));
			_brainSurgeryManager.anyToolSelected = false;
			_brainSurgeryManager.StartToolPopAnim();
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 1, "islocal", true));
		}
	}

	public void ObjectPointerDown()
	{
		// Responds only after the HeadLaali trigger has cleared canMove, and only once.
		if (!canMove && !isInjected)
		{
			isInjected = true;
			StartCoroutine(InjectionPushAnimE());
			_soundController.PlayInjectionSound();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "HeadLaali")
		{
			_soundController.PlayButtonTapSound();
			canMove = false;
			// Fixed local position under moveableParent where the syringe rests against the head.
			transform.localPosition = new Vector3(-57f, -87f, 0f);
			iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, -25f), "time", 1, "islocal", true));
		}
	}

	private IEnumerator InjectionPushAnimE()
	{
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, -25f), "time", 1, "islocal", true));
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(0.1f);
		// Ten steps 0.05s apart: the handle rises 6 units each time, 60 in all, while the fill
		// drops, taking about 0.5s.
		for (int i = 0; i < 10; i++)
		{
			fillAmount -= 0.1f;
			injectionHandle.transform.localPosition = new Vector3(injectionHandle.transform.localPosition.x, injectionHandle.transform.localPosition.y + 6f, injectionHandle.transform.localPosition.z);
			imgOfSyrum.fillAmount = fillAmount;
			yield return new WaitForSeconds(0.05f);
		}
		_brainSurgeryManager.EyeClose();
		finishParticle.SetActive(true);
		yield return new WaitForSeconds(2f);
		finishParticle.SetActive(false);
		StartCoroutine(MoveBackE());
	}

	private IEnumerator MoveBackE()
	{
		_soundController.PlayDoneEffectSound();
		yield return new WaitForSeconds(1f);
		iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 1, "islocal", true));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 1, "islocal", true));
		transform.parent = stationaryParent.transform;
		moveableInjection.SetActive(false);
		stationaryInjecion.SetActive(true);
		iTween.MoveTo(gameObject, iTween.Hash("position", stationartyPos, "time", 1, "islocal", true));
		yield return new WaitForSeconds(1f);
		// Cleared only after the 1s return tween has had time to finish.
		_brainSurgeryManager.anyToolSelected = false;
		if (isInjected)
		{
			_brainSurgeryManager.NextTool();
		}
	}
}
