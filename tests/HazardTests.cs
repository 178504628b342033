/*
 * Checks level hazards and moving platforms through Play.LevelWith levels and timed input: a
 * spring's launch, a spike's damage, a horizontal platform that carries the player, a vertical one
 * that sets its gravity while ridden, and ice that breaks only when landed on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests
{
	/// <summary>
	/// Reads the player's current x so a position can be compared before and after a wait.
	/// </summary>
	static float X { get { return Play.Player.transform.position.x; } }

	[Fact]
	public void ASpringLaunchesThePlayerAndASpikeHurtsIt()
	{
		Play.LevelWith("Spring 3 0.32", "Spike 20 0.18");
		// Jump up beside the spring and drift onto it.
		Play.Do("wait 10", "hold Right 16", "wait 30", "hold Space 1", "wait 15", "hold Right 2", "wait 60");
		Assert.Contains("[sound] jump_force", Play.Log);
		// The spring plays its "spring" clip and throws the player above y 5.
		Assert.Equal("spring", Play.Find<Spring>().GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Assert.True(Play.Player.transform.position.y > 5f);
		// Walking on to the spike at x 20 kills the player and leaves 5 lives.
		Play.Do("hold Right 150");
		Assert.Contains("[sound] 08-you-re-dead", Play.Log);
		Assert.Equal(5, PrefManager.CurrentLife());
	}

	[Fact]
	public void AHorizontalPlatformCarriesThePlayerUntilItStepsOff()
	{
		Play.LevelWith("LippingPlatform 3 1.2 fromPos=3,1.2 toPos=6,1.2 isHoritiontal=true");
		Play.Do("wait 10", "hold Right 10", "hold Space 1", "wait 90");
		float x = X;
		Play.Do("wait 30");
		// While riding, the player stays at y 1.7 and moves 0.5 to the right in 30 frames without
		// any input.
		Assert.Equal(1.7f, Play.Player.transform.position.y, 2);
		Assert.Equal(x + 0.5f, X, 1);
		Play.Do("hold Right 20", "wait 60");
		x = X;
		Play.Do("wait 60");
		// Once off the platform the player stands on the ground at y 0.34 and no longer drifts.
		Assert.Equal(0.34f, Play.Player.transform.position.y, 2);
		Assert.Equal(x, X, 2);
	}

	[Fact]
	public void AVerticalPlatformSetsGravityWhileRiddenAndRestoresItOnLeaving()
	{
		Play.LevelWith("LippingPlatform 8 0.5 fromPos=8,0.5 toPos=8,3");
		// Land on it on its way down, ride it past the bottom and up again.
		Play.Do("hold Right 40", "wait 150", "hold Space 1", "hold Right 6", "wait 45");
		// Gravity is -100 while riding down, -40 on the way up, and -25 after stepping off, and it
		// keeps that value.
		Assert.Equal(-100f, Play.Player.gravity);
		Play.Do("wait 120");
		Assert.Equal(-40f, Play.Player.gravity);
		Play.Do("hold Right 30");
		Assert.Equal(-25f, Play.Player.gravity);
		Play.Do("wait 5s");
		Assert.Equal(-25f, Play.Player.gravity);
	}

	[Fact]
	public void IceBreaksUnderAPlayerLandingOnItButNotFromBelow()
	{
		Play.LevelWith("Ice 0 -0.32", "Ice 3 1.5");
		// The test treats index 0 as the block under the player and index 1 as the raised one,
		// following the order of LiveObjects.
		Ice[] ice = Engine.LiveObjects().Select(o => o.GetComponent<Ice>()).Where(i => i != null).ToArray();
		Play.Do("wait 40");
		Assert.True(ice[0].gameObject.activeSelf);
		// Landing starts the "ice_break" clip while the block is still active; it is deactivated
		// 20 frames later.
		Assert.Equal("ice_break", ice[0].GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Play.Do("wait 20");
		Assert.False(ice[0].gameObject.activeSelf);
		// Under the other block, jump into it.
		Play.Do("hold Right 18", "wait 30", "hold Space 1", "wait 90");
		Assert.True(ice[1].gameObject.activeSelf);
		// A hit from below never starts a clip, so CurrentClip stays null.
		Assert.Null(ice[1].GetComponent<tk2dSpriteAnimator>().CurrentClip);
	}
}
