// The start: plays the Unity host's part for the game's scripts. Loads the scene named on the
// command line, then reads typed commands from standard input, one a line (see the README).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "LevelNew1";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--scenes") Host.SceneFolders.Add(args[++i]);
			else scene = args[i];
		}
		Engine.Output = line => Console.WriteLine(Time.time.ToString("F2").PadLeft(7) + "  " + line);
		Host.Start();
		Engine.LoadScene(scene);
		string command;
		while ((command = Console.ReadLine()) != null)
		{
			if (command.Trim().Length > 0 && !command.TrimStart().StartsWith("#")) Console.WriteLine("> " + command.Trim());
			try
			{
				Host.Execute(command);
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + (e.InnerException ?? e).Message);
			}
		}
		return 0;
	}
}
