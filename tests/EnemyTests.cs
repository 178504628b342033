using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>Play.Level with the player placed by the case.</summary>
	static void Scene(params string[] lines)
	{
		Play.Scene(Play.Level.Where(l => !l.StartsWith("Player")).Concat(lines).ToArray());
	}

	static Vector3 At<T>() where T : Component
	{
		return Play.Find<T>().transform.position;
	}

	static Vector3 Named(string name)
	{
		return Engine.LiveObjects().First(o => o.name == name).transform.position;
	}

	/// <summary>A killed or put-away flier no longer turns; one put away no longer moves either.</summary>
	static void StopsTurning(Transform flier, bool putAway)
	{
		Vector3 at = flier.position, scale = flier.localScale;
		for (int i = 0; i < 5; i++)
		{
			Play.Do("wait 7");
			Assert.Equal(scale, flier.localScale);
			if (putAway) Assert.Equal(at, flier.position);
		}
	}

	[Fact]
	public void AStompedGoombaIsCrushedAndOneWalkingIntoThePlayerHurtsIt()
	{
		Scene("Player 0 3", "Goomba 0.5 0.29", "Goomba 5 0.29");
		Play.Do("wait 40");
		Assert.Contains("[sound] squish_enemy", Play.Log);
		Assert.Equal(1000, PrefManager.CurrentScore());
		Assert.Single(Engine.LiveObjects(), o => o.GetComponent<Goomba>() != null);
		Assert.False(Play.Player.Controller.isGrounded);
		Play.Do("wait 3s");
		Assert.Contains("[sound] 08-you-re-dead", Play.Log);
		Assert.Equal(5, PrefManager.CurrentLife());
	}

	[Fact]
	public void EnemiesWakeWithinActiveRangeStraightOrAlongX()
	{
		// A Goomba measures the straight distance, ShooterAI (ObjectBase) only the horizontal one.
		Scene("Player 0 0.4", "Goomba 5.5 0.29", "Goomba -3 6 name=High", "Goomba -6.5 0.29 name=Far", "ShooterAI 3 6");
		Play.Do("wait 30");
		Assert.True(At<Goomba>().x < 5.2f);
		Assert.Equal(new Vector3(-3, 6, 0), Named("High"));
		Assert.Equal(-6.5f, Named("Far").x);
		Assert.NotNull(Play.Find<ShotItem>());
	}

	[Fact]
	public void AStompKicksAStillShellAwayAndStopsASlidingOne()
	{
		// Stomped into a shell, landed on again: kicked right, it stops where its ground ends.
		Play.Scene("Ground 0 -0.5 size=10,1", "Player 1.9 2", "HUD 0 0", "GameManager 0 0", "PrefabManager 0 0", "KoopaNormal 2 0.44");
		Play.Do("wait 20");
		KoopaRoot shell = Play.Find<KoopaRoot>();
		Assert.Equal(MoveState.STOP, shell.GetComponent<Movement>().MoveState);
		Play.Do("wait 50");
		Assert.Equal(MoveState.MOVING_RIGHT, shell.GetComponent<Movement>().MoveState);
		Play.Do("wait 40");
		Assert.Equal(MoveState.STOP, shell.GetComponent<Movement>().MoveState);
		Assert.InRange(shell.transform.position.x, 5.3f, 5.6f);

		// Kicked left from under a falling player, it turns at the wall and is stopped by the stomp.
		Scene("Player 4 15.3", "KoopaRoot 2 0.31 activeRange=30", "Ground -1 1 size=1,2");
		Play.Do("wait 1", "click KoopaRoot.PutToWorld", "click KoopaRoot.StartMoving", "wait 30");
		Assert.Equal(MoveState.MOVING_RIGHT, Play.Find<Movement>().MoveState);
		Play.Do("wait 40");
		Assert.Equal(MoveState.STOP, Play.Find<Movement>().MoveState);
		Assert.InRange(At<KoopaRoot>().x, 3.5f, 4f);
		Assert.Equal(6, PrefManager.CurrentLife());
	}

	[Fact]
	public void AnAirborneTouchIsAStompAHitFromBelowOrASideHit()
	{
		// Jumping into a Goomba on its path from below knocks it off.
		Scene("Player 5 0.4", "Goomba 2 1.5 moveByPath=true Points=2,1.5;8,1.5");
		Play.Do("wait 102", "hold Space 10", "wait 10");
		Assert.Contains("[sound] kill_enemy", Play.Log);
		Assert.True(At<Goomba>().y < 1f);
		Assert.Equal(1000, PrefManager.CurrentScore());

		// A stomped FlyKoopa leaves and drops a walking Koopa.
		Scene("Player 3 3", "Ground 3 2.25 size=1,0.5", "FlyKoopa 4 1 Points=4,1;4,1.6");
		Transform flier = Play.Find<FlyKoopa>().transform;
		Play.Do("wait 20", "hold Right 2", "wait 60");
		Assert.False(Play.Find<FlyKoopa>());
		Assert.Equal(MoveState.MOVING_LEFT, Play.Find<KoopaNormal>().GetComponent<Movement>().MoveState);
		StopsTurning(flier, true);

		// A FlyKoopa meeting the player at the top of a jump, level with its body, hurts.
		Scene("Player 0 0.4", "FlyKoopa 5 3.25 Points=5,3.25;-1,3.25");
		Play.Do("wait 107", "hold Space 10", "wait 40");
		Assert.Contains("[sound] 08-you-re-dead", Play.Log);
		Assert.NotNull(Play.Find<FlyKoopa>());

		// A star player knocks enemies off at any touch.
		Scene("Player 0 0.4", "StarBonus 0.5 0.32", "Goomba 3 0.29", "BatAI 5 0.4 Points=5,0.4;5.1,0.4", "FlyKoopa 6.5 0.5 Points=6.5,0.5;6.5,0.7");
		Play.Do("hold Right 60");
		Assert.Equal(2200, PrefManager.CurrentScore());
		Assert.DoesNotContain("[sound] 08-you-re-dead", Play.Log);
		Transform koopa = Play.Find<FlyKoopa>().transform;
		StopsTurning(Play.Find<BatAI>().transform, false);
		StopsTurning(koopa, false);
	}
}
