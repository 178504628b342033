/*
 * Checks that stored progress reads back correctly after Play.Start: level defaults to 1 and life
 * to 6, saved values replace them, and the overall and per-level high scores keep only the higher
 * score, with an unsaved level reading 0.
 */
using System;
using Xunit;

public class PrefManagerTests
{
	[Fact]
	public void SavedProgressReadsBackWithItsRules()
	{
		Play.Start();
		Assert.Equal(1, PrefManager.GetCurrentLevel());
		Assert.Equal(6, PrefManager.CurrentLife());
		PrefManager.SaveCurrentLevel(3);
		PrefManager.SaveCurrentLife(2);
		PrefManager.SaveHighScore(500);
		PrefManager.SaveHighScore(300);
		PrefManager.SaveLevelHighScore(700, 3);
		PrefManager.SaveLevelHighScore(100, 3);
		Assert.Equal(3, PrefManager.GetCurrentLevel());
		Assert.Equal(2, PrefManager.CurrentLife());
		Assert.Equal(500, PrefManager.GetHighScore());
		Assert.Equal(700, PrefManager.GetLevelHighScore(3));
		Assert.Equal(0, PrefManager.GetLevelHighScore(2));

		Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), PrefManager.GetDate(PrefKey.LastAutoInviteFacebook));
		PrefManager.SetDate(PrefKey.LastAutoInviteFacebook, new DateTime(2026, 12, 14, 9, 30, 15, 250, DateTimeKind.Utc));
		// Dates read back only to whole seconds, so the 250 ms are dropped; an unset date reads as
		// the Unix epoch.
		Assert.Equal(new DateTime(2026, 12, 14, 9, 30, 15, DateTimeKind.Utc), PrefManager.GetDate(PrefKey.LastAutoInviteFacebook));

		Assert.True(PrefManager.GetBool(PrefKey.CanAutoInviteFriend, true));
		PrefManager.SetBool(PrefKey.CanAutoInviteFriend, false);
		Assert.False(PrefManager.GetBool(PrefKey.CanAutoInviteFriend, true));
	}
}
