/*
 * Drives the player with scripted key, touch and HUD-button commands in levels built by Play, then
 * checks clip names, state, position, HUD sprite names and sound counts. Each test rebuilds the
 * scene, which clears the shared Play.Log, so sound counts are per test, and every Play.Do also
 * fails on any engine exception.
 */
using UnityEngine;
using Xunit;

public class MovingTests
{
	static Player P { get { return Play.Player; } }
	static string Anim { get { return P.animator.CurrentClip.name; } }
	static HudManager Hud { get { return Play.Find<HudManager>(); } }
	static int Sounds(string name) { return Play.Log.FindAll(l => l == "[sound] " + name).Count; }

	[Fact]
	public void KeysAndTheOnScreenControlsRunJumpAndCrouchThePlayer()
	{
		Play.LevelWith();
		Play.Do("wait 20", "hold Right 20");
		Assert.Equal("run_right", Anim);
		Assert.True(P.transform.position.x > 1.5f);
		Play.Do("wait 40", "hold Space 2");
		Assert.Equal(CharacterState.JUMPING, P.State);
		Assert.Equal(1, Sounds("jump_small"));
		Play.Do("wait 60", "hold Down 10");
		Assert.Equal(CharacterState.SHITDOWN, P.State);
		Assert.Equal("shitdown_right", Anim);
		float x = P.transform.position.x;
		// The touch must act as the left control: the clip turns to run_left and x falls more than
		// 1 below the crouch position.
		Play.Do("touch 50 150 20");
		Assert.Equal("run_left", Anim);
		Assert.True(P.transform.position.x < x - 1f);
		Play.Do("wait 60", "click HudManager.OnCtrl1Down");
		Assert.Equal("control_circle_act", Hud.spriteJump.spriteName);
		Play.Do("wait 2", "click HudManager.OnCtrl1Release");
		Assert.Equal(CharacterState.JUMPING, P.State);
		Assert.Equal("control_circle", Hud.spriteJump.spriteName);
		Play.Do("wait 60", "click HudManager.OnDownDown", "wait 5");
		Assert.Equal(CharacterState.SHITDOWN, P.State);
		Assert.Equal("control_circle_down_act", Hud.spriteDown.spriteName);
		Play.Do("click HudManager.OnDownRelease", "wait 5");
		Assert.Equal(CharacterState.IDLE, P.State);
		Assert.Equal("control_circle_down", Hud.spriteDown.spriteName);
	}

	[Fact]
	public void ReversingWhileRunningSlidesUntilTheSpeedCrossesZero()
	{
		Play.LevelWith();
		Play.Do("wait 20", "hold Right 30", "hold Left 3");
		// Three frames of Left after thirty of Right give slide_right, and x still grows while
		// sliding; only after more Left frames does run_left show.
		Assert.Equal("slide_right", Anim);
		float x = P.transform.position.x;
		Play.Do("hold Left 15");
		Assert.Equal("slide_right", Anim);
		Assert.True(P.transform.position.x > x);
		Play.Do("hold Left 15");
		Assert.Equal("run_left", Anim);
		Play.Do("hold Right 3");
		Assert.Equal("slide_left", Anim);
	}

	[Fact]
	public void OnlyTheGroundLetsThePlayerJumpAndALedgeFallCountsAsJumping()
	{
		string[] lines = (string[])Play.Level.Clone();
		// Replaces Level's ground: centred at -8 with width 20, it spans -18 to 2, so running
		// right from 0 leaves it at x 2.
		lines[0] = "Ground -8 -0.5 size=20,1";
		Play.Scene(lines);
		Play.Do("wait 20", "hold Space 40", "click HudManager.OnCtrl1Down", "wait 2");
		// Holding the jump key for 40 frames and then pressing the jump control still logs one
		// jump_small, and the later ledge fall logs no new jump_big.
		Assert.Equal(1, Sounds("jump_small"));
		Play.Do("click HudManager.OnCtrl1Release", "wait 60", "click Player.OnGetMushroomBonus", "wait 70", "hold Space 2");
		Assert.Equal(1, Sounds("jump_big"));
		Play.Do("wait 80", "hold Right 25");
		Assert.False(P.Controller.isGrounded);
		Assert.Equal(CharacterState.JUMPING, P.State);
		Assert.Equal(1, Sounds("jump_big"));
	}

	[Fact]
	public void TheFireButtonShowsWithTheFlowerAndTheHandBlinksThenHides()
	{
		Play.LevelWith();
		Play.Do("wait 20", "click HudManager.OnCtrl2Down", "wait 5");
		Assert.False(Hud.buttonFire.activeSelf);
		Assert.Null(Play.Find<FireBall>());
		Play.Do("click Player.OnGetFlowerBonus", "wait 40");
		Assert.True(Hud.buttonFire.activeSelf);
		Assert.True(Hud.hand.activeSelf);
		Play.Do("wait 40");
		// The hand shows 40 frames after the flower, hides at 80 and shows again at 120.
		Assert.False(Hud.hand.activeSelf);
		Play.Do("wait 40");
		Assert.True(Hud.hand.activeSelf);
		Play.Do("wait 2s", "click HudManager.OnCtrl2Down", "wait 2");
		Assert.False(Hud.hand.activeSelf);
		Assert.Equal("control_circle_fire_active", Hud.spriteFire.spriteName);
		Assert.NotNull(Play.Find<FireBall>());
		Play.Do("click HudManager.OnCtrl2Release");
		Assert.Equal("control_circle_fire", Hud.spriteFire.spriteName);
	}
}
