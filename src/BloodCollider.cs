/*
 * Fades a blood image as a collider tagged CottonTool touches this trigger. On the eleventh touch
 * it hides the blood, shows a finish effect and hands control back through the cotton tool's
 * ToolProcessed. A collider tagged SteelCapTool instead shows a cap object with a short scale
 * bounce.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BloodCollider : MonoBehaviour
{
	private SoundController _soundController;

	private int count;

	public GameObject bloodGO;

	private Image imgOfBlood;

	public GameObject finishParticle;

	public GameObject cottonTool;

	private CottonTool _cottonTool;

	public GameObject steelCapGO;

	public GameObject bloodHint;

	/// <summary>
	/// Alpha applied to the blood image, lowered by 0.05 per cotton touch; after 11 touches it is
	/// 0.45 when the blood is hidden.
	/// </summary>
	private float fadeAmount = 1f;

	private void Start()
	{
		_soundController = FindObjectOfType<SoundController>();
		imgOfBlood = bloodGO.GetComponent<Image>();
		_cottonTool = cottonTool.GetComponent<CottonTool>();
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "CottonTool")
		{
			_soundController.PlayCottonSingleSound();
			Debug.Log("cotton tool");
			count++;
			fadeAmount -= 0.05f;
			imgOfBlood.color = new Color(1f, 1f, 1f, fadeAmount);
			// count is incremented before this test, so the branch first runs on the 11th touch,
			// when count becomes 11.
			if (count > 10)
			{
				bloodGO.SetActive(false);
				finishParticle.SetActive(true);
				_cottonTool.ToolProcessed();
				bloodHint.SetActive(false);
				_soundController.PlayDoneEffectSound();
			}
		}
		else if (other.gameObject.tag == "SteelCapTool")
		{
			StartCoroutine(SteelCapAnimE());
		}
	}

	private IEnumerator SteelCapAnimE()
	{
		yield return new WaitForSeconds(0.1f);
		steelCapGO.SetActive(true);
		// Grows to 1.2 over 0.07s; the matching wait lets that tween finish before the scale
		// returns to 1.
		iTween.ScaleTo(steelCapGO.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.07f, "islocal", true));
		yield return new WaitForSeconds(0.07f);
		iTween.ScaleTo(steelCapGO.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.07f, "islocal", true));
	}
}
