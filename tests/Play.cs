using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the example host does: its assets, scene loader and commands.</summary>
public static class Play
{
	public static readonly List<string> Log = new List<string>();

	/// <summary>A level's frame: ground with its top at y 0, the player at x 0, HUD, managers and camera.</summary>
	public static readonly string[] Level =
	{
		"Ground 10 -0.5 size=40,1", "Player 0 0.4", "Camera 0 2 minXAndY=-20,2 maxXAndY=40,2", "HUD 0 0",
		"GameManager 0 0 coinMustCollect=10", "PrefabManager 0 0"
	};

	public static void Start()
	{
		Log.Clear();
		Host.Start();
		Engine.Output = Log.Add;
		PrefManager.MissionShowed(true);
	}

	/// <summary>A scene of the given lines, loaded as the host loads one; the mission popup already seen.</summary>
	public static void Scene(params string[] lines)
	{
		Start();
		Host.AddScene("Test", lines);
		Engine.LoadScene("Test");
	}

	public static void LevelWith(params string[] lines)
	{
		List<string> all = new List<string>(Level);
		all.AddRange(lines);
		Scene(all.ToArray());
	}

	/// <summary>Typed commands, as the example reads them; the game must not throw meanwhile.</summary>
	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Execute(command);
		Assert.Empty(Engine.Exceptions);
	}

	public static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	public static Player Player { get { return Find<Player>(); } }
}
