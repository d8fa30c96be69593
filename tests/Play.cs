using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the example at a scene, played by the player's commands; keeps what it prints.</summary>
public class Play
{
	public readonly List<string> Output = new List<string>();

	public Play(string scene, Action savedPrefs = null)
	{
		EngineHost.Reset();
		EngineHost.print = Output.Add;
		Scenes.Setup();
		savedPrefs?.Invoke();
		Scenes.Open(scene);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Do(params string[] commands)
	{
		int start = Output.Count;
		foreach (string command in commands) Player.Execute(command);
		return string.Join("\n", Output.Skip(start));
	}

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}
