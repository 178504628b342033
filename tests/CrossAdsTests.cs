/*
 * Checks the cross-promotion screens and the analytics calls: the config loaded at start, the
 * more-games list, the rotating float ad, the exit ad with its fallback quit popup, and the logged
 * analytics events. Escape restarts play, runs any setup commands, seeds the random choice and
 * presses Escape, so the seed decides which screen a case sees. Results are read from the opened
 * URLs, the log and the manager's objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrossAdsTests
{
	/// <summary>CrossAdsTest from the start; the seed picks what Escape shows (1 more games, 2 float ad, 5 exit ad).</summary>
	static CrossAdsManager Escape(int seed, params string[] before)
	{
		Play.Start();
		Play.Do(before);
		// The seed is set after the scene loads and before Escape, so the choice made on Escape
		// can be repeated.
		Play.Do("load CrossAdsTest", "wait 10", "seed " + seed, "hold Escape 1", "wait 10");
		return Play.Find<CrossAdsManager>();
	}

	[Fact]
	public void ConfigLoadsAndTheMoreGamesListIsFilledAndClicked()
	{
		CrossAdsManager ads = Escape(1);
		GameConfig config = GameContext.Instance.gameConfig;
		Assert.Equal(3f, config.InCyDaCo);
		Assert.Equal(5f, config.crossAdConfig.changeAdsDuration);
		// Only items parented to the grid are counted, so stray CrossAdsItem objects elsewhere do
		// not count.
		CrossAdsItem[] items = Engine.LiveObjects().Select(o => o.GetComponent<CrossAdsItem>()).Where(i => i && i.transform.parent == ads.crossAdsGrid.transform).ToArray();
		Assert.Equal(new[] { "Jungle Dash", "Block Builder", "Space Hopper" }, items.Select(i => i.title.text));
		Assert.All(items, i => Assert.NotNull(i.icon.mainTexture));
		items[2].OnButtonClick();
		Assert.Equal("market://details?id=com.example.spacehopper", Application.OpenedURLs.Last());
		// After exiting, with the network off, ShowMoreAds calls its callback straight away, as
		// back is true with no wait.
		Play.Do("click CrossAdsManager.OnMoreAdExit", "wait 1", "network off");
		Assert.Null(Play.Find<CrossAdsManager>());
		bool back = false;
		CrossAdsManager.Instance.ShowMoreAds(() => back = true);
		Assert.True(back);
	}

	[Fact]
	public void FloatAdSitsAtItsCornerAndOpensTheAdShown()
	{
		CrossAdsManager ads = Escape(2);
		Assert.Equal(ads.floatAdPos.bottomRight, ads.floatAds.transform.parent);
		Assert.True(ads.floatAds.activeSelf);
		// Clicks five seconds apart cycle through the three games and wrap around to the first.
		foreach (string game in new[] { "jungledash", "blockbuilder", "spacehopper", "jungledash" })
		{
			Play.Do("click CrossAdsManager.OnClickFloatAds", "wait 5s");
			Assert.Equal("market://details?id=com.example." + game, Application.OpenedURLs.Last());
		}
		// Once hidden, the float ad stays inactive, yet the click still opens the ad that rotated
		// in, blockbuilder.
		Play.Do("click CrossAdsManager.HideFloatAd", "wait 6s", "click CrossAdsManager.OnClickFloatAds");
		Assert.False(ads.floatAds.activeSelf);
		Assert.EndsWith("blockbuilder", Application.OpenedURLs.Last());
	}

	[Fact]
	public void ExitAdShowsWithAdsElseTheQuitPopup()
	{
		CrossAdsManager ads = Escape(5);
		Assert.True(ads.exitAdImg.gameObject.activeSelf);
		Play.Do("click CrossAdsManager.OnExitAdClick", "click CrossAdsManager.OnQuitNoClick");
		Assert.Contains("[url] market://details?id=com.example.jungledash", Play.Log);
		Assert.Null(Play.Find<CrossAdsManager>());

		// With the network off no config loads, so Escape shows the quit popup in place of the
		// exit ad.
		ads = Escape(5, "network off");
		Assert.Null(GameContext.Instance.gameConfig);
		Assert.True(ads.quitPopup.activeSelf);
		Assert.False(ads.exitAd.activeSelf);
		ads.ShowQuitGame();
		Play.Do("click CrossAdsManager.OnQuitYesClick");
		// Yes sets the TodayFirstSetConfig pref and asks the application to quit.
		Assert.True(PrefManager.GetBool(PrefKey.TodayFirstSetConfig, false));
		Assert.True(Application.QuitRequested);
		Assert.DoesNotContain(Play.Log, l => l.Contains("ExitAd"));
	}

	[Fact]
	public void AnalyticsStartsASessionAndReportsEventsWithTheirCategory()
	{
		Play.Scene("GAv3 0 0", "GoogleAnalyticExample 0 0");
		Play.Do("wait 1", "button Send Invite Event");
		// Skip(1) leaves out the first log line, which this case does not check.
		Assert.Equal(new[] { "[analytics] session started", "[analytics] Facebook: Invite friend at homeScene" }, Play.Log.Skip(1));
		// Falling into the boundary is expected to log a death event for Level1.
		Play.LevelWith("Boundary 0 0.4 size=2,2");
		Play.Do("wait 5");
		Assert.Contains("[analytics] Level1: : Death", Play.Log);
	}
}
