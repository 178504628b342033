/*
 * Loads the shipped LevelNew1 scene instead of a Play-built one, then checks that the player lands
 * at y about 0.336 and runs right on the ground.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void InLevelOneThePlayerLandsAndRunsRightOnTheGround()
	{
		Play.Start();
		Engine.LoadScene("LevelNew1");
		Play.Do("wait 30");
		Assert.True(Play.Player.Controller.isGrounded);
		Assert.Equal(0.336f, Play.Player.transform.position.y, 2);
		Play.Do("hold Right 30");
		Assert.True(Play.Player.transform.position.x > 3f);
		Assert.True(Play.Player.Controller.isGrounded);
		Assert.Equal(CharacterState.RUNNING, Play.Player.State);
	}
}
