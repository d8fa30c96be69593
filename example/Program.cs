using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene named on the command line (default the first) and plays it from
/// the commands read on standard input, until their end or "quit".
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		EngineHost.SetPlayerPrefsFile("playerprefs.txt");
		Scenes.Setup();
		Scenes.Open(args.Length > 0 ? args[0] : (object)0);
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			Player.Execute(line);
	}
}
