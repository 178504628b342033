/*
 * Shows cross-promotion ads in three forms: a floating icon that cycles through the ads, a
 * scrollable list of more ads, and an exit ad shown when quitting. ShowFloatAds, ShowMoreAds and
 * ShowQuitGame each check the config and network, then call LoadAd with one flag set; LoadAd
 * stores the config that the click handlers read later. isPopupShowed lets only one list or exit
 * popup open at a time, and isFloatAdShowed does the same for the icon. Closing a popup destroys
 * this game object, so the next Instance call finds or loads a new one.
 */
using UnityEngine;
using System;
using DG.Tweening;
public class CrossAdsManager : MonoBehaviour
{
	private static CrossAdsManager mInstance = null;
	/// <summary>
	/// Finds an existing manager in the scene; failing that, it loads one from the
	/// "CrossAdsManager" resource and keeps it across scene loads.
	/// </summary>
	public static CrossAdsManager Instance {
		get {
			if (mInstance == null) {
				mInstance = FindObjectOfType<CrossAdsManager> ();
				if (mInstance == null) {
					mInstance = BPUtils.FindOrLoadResource<CrossAdsManager> ("CrossAdsManager");
					DontDestroyOnLoad (mInstance.gameObject);
				}
			}
			return mInstance;
		}
	}
	public UIGrid crossAdsGrid;
	public CrossAdsItem crossAdsItemPrefab;
	public UITexture adsIcon;
	public GameObject adsScroolView;
	public GameObject floatAds;
	public GameObject moreAd;
	public GameObject exitAd;
	public UITexture exitAdImg;
	public GameObject playExitAdButton;
	public GameObject quitPopup;
	public GameObject transparent;
	public FloatAdPostion floatAdPos;
	string adsUrl;
	int adsIndex;
	int exitAdIndex;
	CrossAdsConfig crossAdsConfig;
	bool isPopupShowed;
	bool isFloatAdShowed;
	TweenCallback moreAdExitCallback;

	public void ShowQuitGame ()
	{
		// Calls are ignored while a popup is open; the flag is cleared only in OnQuitNoClick or
		// OnMoreAdExit.
		if (isPopupShowed) {
			return;
		}
		isPopupShowed = true;
		GameConfig gameConfig = GameContext.Instance.gameConfig;
		// With no config, no ads or no network, the plain quit confirmation is shown instead of an
		// ad.
		if (gameConfig != null && gameConfig.crossAdConfig.adsList.Length > 0 && BPNetworkUtils.IsNetworkAvailable) {	
			GoogleAnalyticManager.Instance.ReportEvent (EventCategory.ExitAd, "Show");
			LoadAd (gameConfig.crossAdConfig, false, false, true);
		} else {
			quitPopup.SetActive (true);
			transparent.SetActive (true);
		}
	}

	public void ShowMoreAds (TweenCallback callback)
	{
		if (GameContext.Instance.gameConfig != null && BPNetworkUtils.IsNetworkAvailable && !isPopupShowed) {
			GoogleAnalyticManager.Instance.ReportEvent (EventCategory.MoreAd, "Show");
			moreAdExitCallback = callback;
			isPopupShowed = true;
			LoadAd (GameContext.Instance.gameConfig.crossAdConfig, false, true, false);
		} else if (callback != null) {
			callback ();
		}
	}

	public void HideFloatAd ()
	{
		// Stops the repeating rotation that LoadAd started.
		CancelInvoke ("SequenceShowFloatAds");
		floatAds.SetActive (false);
		isFloatAdShowed = false;
	}

	public void ShowFloatAds (FloatAdPos atPos)
	{
		if (isFloatAdShowed) {
			return;
		}
		isFloatAdShowed = true;
		if (BPNetworkUtils.IsNetworkAvailable && GameContext.Instance.gameConfig != null) {
			GoogleAnalyticManager.Instance.ReportEvent (EventCategory.FloatAd, "Show");
			floatAdPos.SetFloadAdPos (atPos);
			LoadAd (GameContext.Instance.gameConfig.crossAdConfig, true, false, false);
		}
	}

	/// <summary>
	/// Hides every ad view first, then turns on only the views whose flags are set.
	/// </summary>
	void LoadAd (CrossAdsConfig result, bool showFloatAdsIcon, bool showAdsList, bool showExitAd)
	{
		crossAdsConfig = result;
		adsScroolView.SetActive (false);
		moreAd.SetActive (false);
		floatAds.SetActive (false);
		if (showFloatAdsIcon) {
			// Starts at once and repeats every changeAdsDuration seconds until HideFloatAd cancels
			// it.
			InvokeRepeating ("SequenceShowFloatAds", 0, result.changeAdsDuration);
		}
		if (showAdsList) {
			adsScroolView.SetActive (true);
			moreAd.SetActive (true);
			ShowCrossAdsList ();
			transparent.SetActive (true);
		}
		if (showExitAd && result.adsList.Length > 0) {
			exitAd.SetActive (true);
			exitAdImg.gameObject.SetActive (false);
			transparent.SetActive (true);
			// The int overload of Random.Range excludes the maximum, so with 3 ads the index is 0,
			// 1 or 2.
			exitAdIndex = UnityEngine.Random.Range (0, result.adsList.Length);
			// The image stays hidden until its download callback turns it on.
			StartCoroutine (BPNetworkUtils.DownloadImage (exitAdImg, result.adsList [exitAdIndex].exitAdsImageUrl, () => {
				exitAdImg.gameObject.SetActive (true);
			}));
		}
	}

	public void OnExitAdClick ()
	{
		if (crossAdsConfig != null && exitAdIndex < crossAdsConfig.adsList.Length) {
			GoogleAnalyticManager.Instance.ReportEvent (EventCategory.ExitAd, "Click");
			Application.OpenURL (crossAdsConfig.adsList [exitAdIndex].adsUrl);
		}
	}

	void SequenceShowFloatAds ()
	{
		if (crossAdsConfig != null && crossAdsConfig.adsList.Length > 0) {
			// Shows the ad at adsIndex, then moves on and wraps; with 3 ads the order is 0, 1, 2,
			// 0.
			AdsItem cAds = crossAdsConfig.adsList [adsIndex];
			StartCoroutine (BPNetworkUtils.DownloadImage (adsIcon, cAds.floatAdsImageUrl, () => {
				floatAds.SetActive (true);
			}));
			adsUrl = cAds.adsUrl;
			adsIndex++;
			if (adsIndex >= crossAdsConfig.adsList.Length) {
				adsIndex = 0;
			}
		}
	}

	void ShowCrossAdsList ()
	{

		moreAd.SetActive (crossAdsConfig.adsList.Length > 0);
		for (int i = 0; i < crossAdsConfig.adsList.Length; i++) {
			AdsItem ads = crossAdsConfig.adsList [i];
			// Each item is named by its index and placed under the grid. Scale is reset to one
			// after reparenting, and repositionNow asks the grid to lay the items out.
			CrossAdsItem crossAdsItem = Instantiate (crossAdsItemPrefab, Vector3.zero, Quaternion.identity) as CrossAdsItem;
			crossAdsItem.gameObject.name = i.ToString ();
			crossAdsItem.transform.parent = crossAdsGrid.transform;
			crossAdsItem.SetAdapter (ads, OnClickAdsItem, i);
			crossAdsItem.transform.localScale = Vector3.one;
		}
		crossAdsGrid.repositionNow = true;
	}

	public void OnClickAdsItem (int index)
	{
		GoogleAnalyticManager.Instance.ReportEvent (EventCategory.MoreAd, "ClickAt:" + crossAdsConfig.adsList [index].adsTitle);	
		Application.OpenURL (crossAdsConfig.adsList [index].adsUrl);
	}

	public void OnQuitYesClick ()
	{ 
		PrefManager.SetBool (PrefKey.TodayFirstSetConfig, true);
		Application.Quit ();
	}

	public void OnQuitNoClick ()
	{
		isPopupShowed = false;
		exitAd.SetActive (false);
		quitPopup.SetActive (false);
		transparent.SetActive (false);
		DestroyImmediate (gameObject);
	}

	public void OnClickFloatAds ()
	{
		if (crossAdsConfig != null && crossAdsConfig.adsList.Length > 0) {
			// adsIndex already points past the shown ad, so this steps back one with wrap: with 3
			// ads and adsIndex 0, (0 + 3 - 1) % 3 = 2. adsUrl holds the URL of that same ad.
			int shownIndex = (adsIndex + crossAdsConfig.adsList.Length - 1) % crossAdsConfig.adsList.Length;
			GoogleAnalyticManager.Instance.ReportEvent (EventCategory.FloatAd, "ClickAt:" + crossAdsConfig.adsList [shownIndex].adsTitle);
			Application.OpenURL (adsUrl);
		}
	}

	public void OnMoreAdExit ()
	{
		isPopupShowed = false;
		// The callback runs before the object is destroyed.
		if (moreAdExitCallback != null) {
			moreAdExitCallback ();
		}
		moreAd.SetActive (false);
		DestroyImmediate (gameObject);
	}
}
