/*
 * Plays scripted input on small test levels and checks how question boxes, bricks, the fire flower
 * and damage change the player's body, the score and coins, the log, and which objects are live.
 * Each case builds its level through Level, which writes the saved body and flower prefs before
 * the scene is loaded again, so the player starts in that state. Live and Clip read results back
 * as counts of active objects and as current animation clip names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoxBrickDamageTests
{
	/// <summary>
	/// Only objects active in the hierarchy are counted, so a deactivated object no longer adds to
	/// the count; names such as "Coin(Clone)" match instantiated copies of a prefab.
	/// </summary>
	static int Live(string name)
	{
		return Engine.LiveObjects().Count(o => o.name == name && o.activeInHierarchy);
	}

	static string Clip(Component c)
	{
		// The null-conditional returns null instead of throwing, because an animator's CurrentClip
		// stays null until its first Play call.
		return c.GetComponent<tk2dSpriteAnimator>().CurrentClip?.name;
	}

	/// <summary>A level of the lines, then the saved body and flower, loaded afresh.</summary>
	static void Level(int body, int flower, params string[] lines)
	{
		// The prefs are written after the level lines are set and before "load Test", so the scene
		// loaded here starts with that body and flower.
		Play.LevelWith(lines);
		Play.Do("pref body " + body, "pref flower " + flower, "load Test", "wait 30");
	}

	[Fact]
	public void SmallPlayerBumpsAMushroomOutTakesItFromAboveAndGrowsLarge()
	{
		Level(0, 0, "BlackBox 0 2 type=MUSHROOM_BONUS");
		// The box sits at height 2 over the player's start, so one jump bumps it and the mushroom
		// rises to rest on top at y 2.55.
		Play.Do("hold Space 2", "wait 60");
		Assert.Equal(2.55f, Play.Find<Bonus>().transform.position.y, 2);
		// Walking left and then jumping right brings the player down onto the mushroom from above.
		Play.Do("hold Left 6", "wait 30", "hold Right+Space 20");
		Assert.Contains("[sound] bigness", Play.Log);
		Assert.Equal("Score 200", Play.Find<HudManager>().score.text);
		// Growth is delayed: the body is still SMALL right after the pickup and is LARGE 1.1 s
		// later, with the larger collider.
		Assert.Equal(BodyState.SMALL, Play.Player.bodyState);
		Play.Do("wait 1.1s");
		Assert.Equal(BodyState.LARGE, Play.Player.bodyState);
		Assert.Equal(new Vector2(0.48f, 0.96f), Play.Player.GetComponent<BoxCollider2D>().size);
	}

	[Theory]
	[InlineData(BoxBonusType.COIN_BONUS, "Coin(Clone)")]
	[InlineData(BoxBonusType.MUSHROOM_BONUS, "MushRoom(Clone)")]
	[InlineData(BoxBonusType.FLOWER_BONUS, "FlowerBonus(Clone)")]
	[InlineData(BoxBonusType.STAR_BONUS, "StarBonus(Clone)")]
	public void BoxHandsOutItsAwardOncePerBumpUntilMaxBonusThenIsEmpty(BoxBonusType type, string award)
	{
		// With maxBonus=2 the case bumps the box three times, so the third bump meets a box that
		// has run out of awards.
		Level(0, 0, "BlackBox 0 2 maxBonus=2 type=" + type);
		BlackBox box = Play.Find<BlackBox>();
		Play.Do("hold Space 2", "wait 15");
		// Mid-bump the box reports itself as moving, and the award appears only after the further
		// wait.
		Assert.True(box.IsMoving);
		Play.Do("wait 10");
		Assert.Equal(1, Live(award));
		Assert.NotEqual("empty_box", Clip(box));
		Play.Do("wait 40", "hold Space 2", "wait 60", "hold Space 2", "wait 60");
		Assert.Equal("empty_box", Clip(box));
		// Coins go into the HUD count and leave nothing live, while the other awards stay in the
		// scene; exactly two award sounds prove that the third bump gave nothing.
		bool coin = type == BoxBonusType.COIN_BONUS;
		Assert.Equal(coin ? "2" : "0", Play.Find<HudManager>().coin.text);
		Assert.Equal(coin ? 0 : 2, Live(award));
		Assert.Equal(2, Play.Log.Count(l => l.EndsWith(coin ? "[sound] coin" : "[sound] 1up")));
	}

	[Theory]
	[InlineData(0, "NORMAL", null)]
	[InlineData(1, "NORMAL", "BrickBreaker(Clone)")]
	[InlineData(0, "BLACK_BOX", null)]
	[InlineData(1, "BLACK_BOX", "StarBox(Clone)")]
	[InlineData(0, "BOMB", null)]
	[InlineData(1, "BOMB", "Bomb(Clone)")]
	public void BrickHitFromBelowBumpsForASmallBodyAndOpensForALargeOne(int body, string type, string spawned)
	{
		Level(body, 0, "Brick 0 2 blackBoxType=STAR_BONUS type=" + type);
		Brick brick = Play.Find<Brick>();
		Play.Do("hold Space 2", "wait 12");
		// The brick bumps unless a large body hits a NORMAL brick, which breaks at once instead.
		Assert.Equal(body == 0 || type != "NORMAL", brick.IsMoving);
		Play.Do("wait 30");
		// The brick reference should compare equal to null exactly when something was spawned,
		// meaning the brick is gone.
		Assert.Equal(spawned == null, brick != null);
		if (spawned != null) Assert.Equal(1, Live(spawned));
		Assert.Equal(body == 1, Play.Log.Contains("[sound] destroy_block"));
		if (type == "NORMAL" && body == 1)
		{
			// A broken normal brick throws its top-left piece leftwards, past x -0.3.
			Assert.True(Play.Find<BrickBreaker>().topLeftBody.transform.position.x < -0.3f);
		}
	}

	[Fact]
	public void CoinBrickSpinsUpACountedCoinPerBumpBeforeMaxCoinThenIsEmpty()
	{
		// Worked example: with maxCoin=3, four bumps raise the HUD coin count to "1" and then to
		// "2", and the brick then shows empty_box.
		Level(0, 0, "Brick 0 2 type=COIN maxCoin=3");
		Play.Do("hold Space 2", "wait 30");
		Assert.True(Play.Find<Coin>().transform.position.y > 2.5f);
		Assert.Equal("1", Play.Find<HudManager>().coin.text);
		Play.Do("wait 30", "hold Space 2", "wait 60", "hold Space 2", "wait 60", "hold Space 2", "wait 60");
		Assert.Equal("2", Play.Find<HudManager>().coin.text);
		Assert.Equal("empty_box", Clip(Play.Find<Brick>()));
		Assert.Equal(0, Live("Coin(Clone)"));

		// A scene loaded again with prefab references of its own registers them afresh.
		Level(0, 0, "Ground 0 5 name=Twin", "Ground 1 5 name=Extra", "PrefabManager 0 0 prefabReferences=@Twin;@Extra");
		// Spawning by the name "Extra" succeeds only once the PrefabManager loaded with the second
		// level has registered its own references.
		Assert.True(PoolUtil.Spawn<Transform>("Extra", Vector3.zero));
	}

	[Fact]
	public void FireFromTheFacingSideAtMostOncePer200MsBouncesThenExplodesOnAWall()
	{
		Level(0, 1, "Ground -4 1 size=1,2");
		Assert.Equal(0, Live("FireBall(Clone)"));
		// The ball is expected just left of the player, between x -0.7 and -0.45, on the side the
		// player faces at start.
		Play.Do("hold A 1");
		FireBall ball = Play.Find<FireBall>();
		Assert.InRange(ball.transform.position.x, -0.7f, -0.45f);
		// A second press two frames later adds no ball, because of the 200 ms limit between shots.
		Play.Do("wait 2", "hold A 1");
		Assert.Equal(1, Live("FireBall(Clone)"));
		Play.Do("wait 20");
		Assert.True(ball.transform.position.x < -2f && ball.gameObject.activeSelf);
		Play.Do("wait 30");
		Assert.False(ball.gameObject.activeSelf);
		// After turning right, the next shot reuses the deactivated ball object and sends it to
		// the right.
		Play.Do("hold Right 1", "wait 20", "hold A 1");
		Assert.Same(ball, Play.Find<FireBall>());
		Assert.True(ball.GetComponent<Rigidbody2D>().velocity.x > 0);
	}

	[Fact]
	public void DamageTakesTheBonusThenTheLargeBodyThenTheLife()
	{
		Level(1, 1);
		Player p = Play.Player;
		GameObject fire = Play.Find<HudManager>().buttonFire;
		Assert.True(p.IsFlowerBonus && fire.activeSelf);
		// The first hit removes only the flower and hides the fire button; the body stays LARGE.
		p.OnDangerousCollide();
		Assert.False(p.IsFlowerBonus || fire.activeSelf);
		Assert.Equal(BodyState.LARGE, p.bodyState);
		Play.Do("wait 2.1s");
		// Two hits in a row after the cooldown shrink the body only once and do not kill, so the
		// second hit lands while the player is still protected.
		p.OnDangerousCollide();
		p.OnDangerousCollide();
		Play.Do("wait 1.1s");
		Assert.Equal(BodyState.SMALL, p.bodyState);
		Assert.Equal(new Vector2(0.34f, 0.672f), p.GetComponent<BoxCollider2D>().size);
		Assert.DoesNotContain("[sound] 08-you-re-dead", Play.Log);
		p.OnDangerousCollide();
		Assert.Contains("[sound] 08-you-re-dead", Play.Log);
		// Death saves the life count and clears the large-body and flower prefs, so the reloaded
		// level starts small.
		Assert.Equal(5, PrefManager.CurrentLife());
		Assert.False(PrefManager.IsLargeBody() || PrefManager.IsFlowerBonus());
		Play.Do("wait 2.1s");
		Assert.Equal("5", Play.Find<HudManager>().life.text);
		Assert.Equal(BodyState.SMALL, Play.Player.bodyState);
	}
}
