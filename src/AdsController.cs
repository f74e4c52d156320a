/*
 * A scene-surviving ad front end: Awake keeps its GameObject across scene loads, and Start stores
 * the instance in the static _AdsController that other scripts call through. Each public method
 * forwards to ConsoliAds with its own fixed integer argument, as an interstitial for all but
 * REWARDED_VIDEO.
 */
using UnityEngine;
public class AdsController : MonoBehaviour {

	public static AdsController _AdsController;
	void Start () {
		_AdsController = this;
	}
	
	void Update () {
	}
	void  Awake (){
		DontDestroyOnLoad(gameObject);
	}

	public void SHOW_UNITY()
	{
		ON_SUCCESS ();
	}
	public void SHOW_ADMOB_INTERSTITIAL()
	{
		LOADING_2 ();
	}

	public void MAIN_MENU()
	{
		ConsoliAds.Instance.ShowInterstitial (0);
	}

	public void LOADING_1()
	{
		ConsoliAds.Instance.ShowInterstitial (1);
	}
	//This is only for interstitial
	public void LOADING_2()
	{
		ConsoliAds.Instance.ShowInterstitial (2);
	}

	public void ON_PAUSE()
	{
		ConsoliAds.Instance.ShowInterstitial (3);
	}

	public void ON_SUCCESS()
	{
		ConsoliAds.Instance.ShowInterstitial (4);
	}

	public void ON_FAIL()
	{
		ConsoliAds.Instance.ShowInterstitial (5);
	}

	public void REWARDED_VIDEO()
	{
		ConsoliAds.Instance.ShowRewardedVideo (6);
	}

	public void ON_EXIT()
	{
		ConsoliAds.Instance.ShowInterstitial (7);
	}
}
