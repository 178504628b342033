/*
 * Test harness for the ads. On start, if the network is up, it loads the game config into
 * GameContext and may send an automatic friend invite. Pressing Escape opens one of the three ad
 * kinds at random.
 */
using UnityEngine;
using System;
using SimpleJson;
using JsonFx.Json;
using DG.Tweening;
using Facebook.MiniJSON;
using Prime31;

public class CrossAdsTest : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		if (BPNetworkUtils.IsNetworkAvailable) {
			GameConfigLoader.Instance.LoadConfig (result => {
				GameContext.Instance.gameConfig = result;
	
				if (MinDayUtilNexAutoInvitePassed (result.InCyDaCo)) {
					BPAutoFacebook.Instance.InviteFriend (
						(action, state, message) => {
						BPDebug.LogMessage (message);
					});
				}
			});
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Range(0, 3) gives 0, 1 or 2; the value 2 falls to the default case, the floating ad.
			int index = UnityEngine.Random.Range (0, 3);
			switch (index) {
			case 0:
				CrossAdsManager.Instance.ShowMoreAds (() => {
				});
				break;
			case 1:
				CrossAdsManager.Instance.ShowQuitGame ();
				break;
			default :
				CrossAdsManager.Instance.ShowFloatAds (FloatAdPos.BOTTOM_RIGHT);
				break;
			}
        
		}
	}

	/// <summary>
	/// Returns true once cycleDay days have passed since the stored invite date and saves the
	/// current time, so the next true comes a full cycle later; with cycleDay 7, the invites come
	/// at least seven days apart.
	/// </summary>
	bool MinDayUtilNexAutoInvitePassed (float cycleDay)
	{
		DateTime lastInviteDate = PrefManager.GetDate (PrefKey.LastAutoInviteFacebook);
		if (BPUtils.DateUtils.DateTimeToMillis (lastInviteDate) + cycleDay * BPUtils.DateUtils.DayInMiliSeconds < BPUtils.DateUtils.CurrentTimeMilliseconds) {
			PrefManager.SetDate (PrefKey.LastAutoInviteFacebook, DateTime.UtcNow);
			return true;
		}
		return false;
	}
}
