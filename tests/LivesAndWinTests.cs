/*
 * Checks lives, game over, level completion rewards, pausing and popups. Win restarts play with
 * the given coins and score and 4 lives, adds a "Win" scene made of the test level plus a WinFlag,
 * and walks into the flag, so each win case starts from known numbers. Results are read from HUD
 * texts, saved prefs, log lines, the loaded level and time scale.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LivesAndWinTests
{
	/// <summary>
	/// Counts only log lines equal to the given line, not lines that merely contain it.
	/// </summary>
	static int Count(string line) { return Play.Log.Count(l => l == line); }
	static string Lives { get { return Play.Find<HudManager>().life.text; } }

	static void Win(int coins, int score, string flag = "")
	{
		Play.Start();
		PlayerPrefs.SetInt("currentCoin", coins);
		PlayerPrefs.SetInt("currentScore", score);
		PrefManager.SaveCurrentLife(4);
		// The optional flag string adds settings to the WinFlag line, such as a checkpoint.
		Host.AddScene("Win", Play.Level.Concat(new[] { "WinFlag 2 2 " + flag }).ToArray());
		Play.Do("load Win", "hold Right 30", "wait 0.5s");
	}

	[Fact]
	public void DeathsRestartThenEndTheGameAndAWinReachesTheNextLevel()
	{
		Play.LevelWith("Goomba 3 0.29");
		// From 2 lives the first death shows 1 and reloads the level, and the second shows 0 and
		// plays the game-over music.
		PrefManager.SaveCurrentLife(2);
		Play.Do("hold Right 60");
		Assert.Equal("1", Lives);
		Play.Do("wait 2s");
		Assert.Equal(2, Count("[scene] Test"));
		Assert.Equal("1", Lives);
		Play.Do("hold Right 60");
		Assert.Equal("0", Lives);
		Assert.Contains("[sound] music_game_over", Play.Log);
		// Replay reloads the level with 6 lives and shows the mission popup.
		Play.Do("wait 2s", "click GameOver.OnReplayClick", "wait 20");
		Assert.Equal(3, Count("[scene] Test"));
		Assert.Equal("6", Lives);
		Assert.True(Play.Find<MissionManager>().IsShowed);

		Win(25, 12000, "checkPoint=2");
		Assert.Equal(2, PrefManager.GetCurrentCheckPoint());
		Assert.Equal("New Checkpoint", Play.Find<CoinNumber>().text.text);
		Play.Do("wait 3.5s");
		Assert.Contains("[sound] star_3", Play.Log);
		LevelComplete complete = Play.Find<LevelComplete>();
		// Worked example: from 4 lives, 25 coins give 2 and 12000 score gives 1, so the saved
		// count becomes 7.
		Assert.Equal("25 coins : 2 lifes", complete.coinReward.text);
		Assert.Equal("12000 score : 1 lifes", complete.scoreLabel.text);
		Assert.Equal("Level 1", complete.level.text);
		Assert.Equal(7, PrefManager.CurrentLife());
		Assert.Equal(12000, PrefManager.GetLevelHighScore(1));
		// Yes in the popup opens the market URL and then moves on to LevelNew2, still with 7
		// lives.
		Play.Do("network on", "click LevelComplete.OnContinousClick", "wait 20", "click PopupManager.OnYesClick", "wait 20");
		Assert.Contains("[url] market://details?id=com.example.platformadventure", Play.Log);
		Assert.Equal("LevelNew2", Application.loadedLevelName);
		Assert.Equal("7", Lives);
	}

	[Theory]
	[InlineData(4, 9999, 1, "4 coins : 0 lifes", 4)]
	[InlineData(5, 10000, 2, "5 coins : 0 lifes", 5)]
	[InlineData(10, 0, 3, "10 coins : 1 lifes", 5)]
	public void StarsAndLivesFollowTheCoinsAndScore(int coins, int score, int stars, string reward, int lives)
	{
		// Reading the rows: 4 coins and 9999 score add nothing and keep 4 lives; 10000 score adds
		// one life, giving 5; 10 coins add one life, giving 5 with three stars.
		Win(coins, score);
		Play.Do("wait 3s");
		Assert.Equal(stars, Play.Log.Count(l => l.StartsWith("[sound] star_")));
		Assert.Equal(reward, Play.Find<LevelComplete>().coinReward.text);
		Assert.Equal(lives, PrefManager.CurrentLife());
	}

	[Theory]
	[InlineData("network off", "click LevelComplete.OnContinousClick", 0)]
	[InlineData("network on", "click LevelComplete.OnContinousClick;wait 20;click PopupManager.OnNoClick", 0)]
	[InlineData("network on", "click LevelComplete.OnRateClick", 1)]
	[InlineData("fb login on", "fb grant publish_actions;click LevelComplete.OnFacebookClick", 0)]
	public void EveryLevelCompleteButtonGoesOnToTheNextLevel(string setup, string clicks, int urls)
	{
		Win(0, 0);
		Play.Do("wait 2s", setup);
		// Steps separated by ';' are run one by one; each button ends in LevelNew2, only Rate
		// opens a URL, and only the Facebook case posts a photo.
		Play.Do(clicks.Split(';'));
		Play.Do("wait 1s");
		Assert.Equal("LevelNew2", Application.loadedLevelName);
		Assert.Equal(urls, Play.Log.Count(l => l.StartsWith("[url]")));
		Assert.Equal(setup.StartsWith("fb"), Play.Log.Contains("[facebook] POST /me/photos"));
	}

	[Fact]
	public void LivesNeverDropBelowZero()
	{
		Play.LevelWith("Goomba 3 0.29");
		// Dying with 0 lives keeps the display at "0" and shows game over.
		PrefManager.SaveCurrentLife(0);
		Play.Do("hold Right 60", "wait 20");
		Assert.Equal("0", Lives);
		Assert.True(Play.Find<GameOver>().IsShowed);
	}

	[Fact]
	public void TimeIsFrozenOnlyWhilePaused()
	{
		Play.LevelWith("Goomba 3 0.29");
		// A fade in progress does not stop the pause: time scale is still 1 right after Escape,
		// then 0 twenty frames later, with the fade gone.
		FadeEffect.FadeIn(1, 1);
		Play.Do("hold Escape 1");
		Assert.Equal(1, Time.timeScale);
		Play.Do("wait 20");
		Assert.Equal(0, Time.timeScale);
		Assert.Null(Play.Find<FadeEffect>());
		Play.Do("click PauseManager.OnClickResume");
		Assert.Equal(1, Time.timeScale);
		// Replay from the pause menu reloads LevelNew1 and sets time back to normal.
		Play.Do("wait 20", "click HudManager.OnPauseClick", "wait 20", "click PauseManager.OnClickReplay", "wait 20");
		Assert.Equal("LevelNew1", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		// Home shortly after a death is not overtaken by the level's restart.
		Play.Do("load Test", "hold Right 30", "wait 1.4s", "hold Escape 1", "wait 20", "click PauseManager.OnClickHome", "wait 1s");
		Assert.Equal("HomeScene", Application.loadedLevelName);
	}

	[Fact]
	public void PopupsAnswerOnceHiddenAndBlockTouchesWhileShown()
	{
		Play.LevelWith();
		tk2dUICamera camera = Play.Find<tk2dUICamera>();
		QuitManager quit = BPUtils.FindOrLoadResource<QuitManager>("QuitManager");
		ButtonName? answer = null;
		quit.RegisterTweenForButtonFinish(b => answer = b);
		quit.Show(null);
		Play.Do("wait 20");
		// While the popup is shown, the UI camera's raycast mask is narrowed to the NGUI layer
		// alone.
		Assert.Equal(1 << LayerMask.NameToLayer("NGUI"), (int)camera.FilteredMask);
		Play.Do("click QuitManager.OnNoClick", "wait 1");
		// The answer arrives only once the popup has finished hiding, not on the click itself.
		Assert.Null(answer);
		Play.Do("wait 20");
		Assert.Equal(ButtonName.No, answer);
		// The mask is back to -1, every layer, and the quit manager is gone.
		Assert.Equal(-1, (int)camera.FilteredMask);
		Assert.Null(Play.Find<QuitManager>());

		// Utils.ShowPopup passes its answer to the callback in the same way, here Yes.
		Utils.ShowPopup("Hi", b => answer = b);
		Play.Do("wait 20", "click PopupManager.OnYesClick", "wait 20");
		Assert.Equal(ButtonName.Yes, answer);
	}
}
