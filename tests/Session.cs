// Starts the game in the Player stand-in with a fresh data folder and drives it with the Player's
// commands, keeping what the game logged.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "piano-test-" + Guid.NewGuid().ToString("N"));
	public readonly List<string> Log = new List<string>();

	public Session(params string[] args)
	{
		Directory.CreateDirectory(Data);
		Host.LogHandler = (type, message) => { lock (Log) Log.Add(message); };
		var all = new List<string> { "--data", Data };
		all.AddRange(args);
		Program.Start(all.ToArray());
	}

	public void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	// From the start to the main menu, with its buttons shown.
	public Session ToMenu()
	{
		Run("wait 8", "wait 1.5");
		Assert.Equal("Menu", Application.loadedLevelName);
		return this;
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	public static T Get<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public bool Logged(string text)
	{
		lock (Log)
			return Log.Exists(l => l.Contains(text));
	}

	public string Look()
	{
		TextWriter old = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try
		{
			Program.Run("look");
		}
		finally
		{
			Console.SetOut(old);
		}
		return writer.ToString();
	}

	public void Dispose()
	{
		Host.Reset();
		try
		{
			Directory.Delete(Data, true);
		}
		catch (IOException)
		{
		}
	}
}
