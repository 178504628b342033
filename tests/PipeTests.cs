using UnityEngine;
using Xunit;

public class PipeTests
{
	static Vector3 At { get { return Play.Player.transform.position; } }

	[Fact]
	public void APipeLeadsIntoTheBonusMapAndItsExitPipeBack()
	{
		// The player starts on top of the way in; the bonus room lies below.
		Play.LevelWith("Background 20 4 name=Sky", "Pipe 0 -0.64 name=PipeIn", "Pipe 5 0.64 name=MainOut",
			"MapManager 0 0 cameraMinXAndY=64,-18 cameraMaxXAndY=66,-18 background=@Sky startInEntry=@BonusIn returnOutEntry=@MainOut",
			"Ground 65 -20.5 size=14,1", "Pipe 60 -14.5 name=BonusIn", "PipeSide 62 -19.68 name=BonusOut");
		GameObject sky = Play.Find<MapManager>().background;
		CameraFollow view = Play.Find<CameraFollow>();
		Play.Do("wait 10", "hold Down 5");
		Assert.Contains("[sound] down_pipe", Play.Log);
		Assert.False(Play.Player.enabled);
		Play.Do("wait 2s");
		Assert.NotNull(Play.Find<FadeEffect>());
		Assert.False(sky.activeSelf);
		Assert.Equal(new Vector2(64, -18), view.minXAndY);
		Assert.Equal(new Vector2(66, -18), view.maxXAndY);
		Assert.Equal(Color.black, view.GetComponent<Camera>().backgroundColor);
		Assert.Equal(60f, At.x, 2);
		Assert.True(At.y < -15f);
		Assert.True(Play.Player.enabled);
		Assert.Equal(0, Play.Find<MapManager>().returnOutEntry.gameObject.layer);
		Play.Do("wait 1s");
		Assert.Equal(new Vector3(64, -18, view.transform.position.z), view.transform.position);
		Play.Do("hold Right 30", "wait 90");
		Assert.True(sky.activeSelf);
		Assert.Equal(new Vector2(-20, 2), view.minXAndY);
		Assert.Equal(new Vector2(40, 2), view.maxXAndY);
		Assert.Equal(5f, At.x, 0);
		Assert.Equal(1.62f, At.y, 2);
		Assert.True(Play.Player.enabled);
		Assert.Equal(At.x, view.transform.position.x, 2);
	}

	[Fact]
	public void AVerticalPipeIsEnteredOnlyFromAboveAndAHorizontalOneOnlyFromTheLeft()
	{
		Play.LevelWith("Pipe 2 1.6", "PipeSide -2 0.32");
		// Under the hanging pipe: jump into it, then crouch.
		Play.Do("hold Right 12", "wait 30", "hold Space 1", "wait 30", "hold Down 10");
		// Against the side pipe's right end: stop, then run right.
		Play.Do("hold Left 60", "wait 30", "hold Right 5");
		Assert.DoesNotContain("[sound] down_pipe", Play.Log);
		Assert.True(Play.Player.enabled);
		// Landed on top of the hanging pipe, crouching takes the player in.
		Play.Do("hold Right 10", "hold Space 1", "hold Right 20", "wait 40", "hold Down 5");
		Assert.Contains("[sound] down_pipe", Play.Log);
	}
}
