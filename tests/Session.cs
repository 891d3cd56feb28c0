// Starts the game in the Player stand-in with a fresh data folder and drives it with the Player's
// commands, keeping what the game logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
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
		ResetStatics();
		Host.LogHandler = (type, message) => { lock (Log) Log.Add(message); };
		var all = new List<string> { "--data", Data };
		all.AddRange(args);
		Program.Start(all.ToArray());
	}

	// Each session is a new start of the game: its static fields get their first values again.
	static void ResetStatics()
	{
		foreach (Type type in typeof(ProgressManager).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition)
				continue;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (type.TypeInitializer != null)
				RunTypeInitializer(type);
		}
	}

	// ConstructorInfo.Invoke does not run a type initializer again in .NET; a call emitted to it does.
	static void RunTypeInitializer(Type type)
	{
		var method = new DynamicMethod("TypeInitializer", null, Type.EmptyTypes, type.Module, true);
		ILGenerator il = method.GetILGenerator();
		il.Emit(OpCodes.Call, type.TypeInitializer);
		il.Emit(OpCodes.Ret);
		((Action)method.CreateDelegate(typeof(Action)))();
	}

	public void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	// Runs frames until the scene last loads and has had its first frame (two game minutes at most)
	// and lists the scenes loaded on the way (SceneLoader left out), with "+NAME" for a movie played over the scene.
	public List<string> Until(string last)
	{
		var stages = new List<string>();
		string scene = Application.loadedLevelName;
		CutsceneController movie = null;
		for (int i = 0; i < 120 * 60; i++)
		{
			Program.Frames(1);
			if (Application.loadedLevelName != scene)
			{
				scene = Application.loadedLevelName;
				if (scene != "SceneLoader")
					stages.Add(scene);
				if (scene == last)
					break;
			}
			CutsceneController c = Get<CutsceneController>();
			if (c != null && c != movie && c.subtitleFileName != scene)
				stages.Add("+" + (movie = c).subtitleFileName);
		}
		Assert.Equal(last, scene);
		Program.Frames(1);
		return stages;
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
