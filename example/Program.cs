// The start: plays Unity's part. It builds the main scene (AquariumScene), points the online
// settings at the stand-in settings server on 127.0.0.1, and runs frames in real time, taking
// the user's input as typed commands on standard input, one a line.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	private const string Commands = "tap PATH | touch X Y | back | tilt X Y Z | orient NAME | pause | resume | wait SECONDS | show | quit";

	/// <summary>The argument, if any, is the folder that keeps PlayerPrefs (the current folder otherwise).</summary>
	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory());
		string settingsFile = File.Exists("stubs/Plugins/settings.json") ? "stubs/Plugins/settings.json" : Path.Combine(AppContext.BaseDirectory, "settings.json");
		using (var server = new SettingsServer(Path.GetFullPath(settingsFile)))
		{
			Engine.Print("Settings server: " + server.SettingsUrl + " serving " + Path.GetFullPath(settingsFile));
			Engine.Print("Commands: " + Commands);
			var scene = AquariumScene.Build(server.SettingsUrl, server.CheckUrl);
			var input = new BlockingCollection<string>();
			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) input.Add(line);
				input.CompleteAdding();
			}) { IsBackground = true }.Start();

			var clock = Stopwatch.StartNew();
			double last = 0, readAt = 0;
			while (true)
			{
				double now = clock.Elapsed.TotalSeconds;
				Engine.Frame((float)(now - last));
				last = now;
				string command;
				if (Application.quitRequested)
				{
					break;
				}
				else if (now >= readAt && input.TryTake(out command))
				{
					Engine.Print("> " + command);
					if (command.Trim() == "quit") break;
					readAt = now + Run(scene, command.Trim().Split(' '));
				}
				else if (now >= readAt && input.IsCompleted)
				{
					break;
				}
				Thread.Sleep(33);
			}
		}
	}

	/// <summary>Carries out one command; gives the seconds to wait before reading the next.</summary>
	private static double Run(AquariumScene scene, string[] words)
	{
		try
		{
			switch (words[0])
			{
				case "tap":
					if (!scene.Tap(string.Join(" ", words, 1, words.Length - 1))) Engine.Print("Nothing to tap there.");
					break;
				case "touch":
					Engine.Touch(new Vector2(float.Parse(words[1]), float.Parse(words[2])));
					break;
				case "back":
					Engine.KeyUp(KeyCode.Escape);
					break;
				case "tilt":
					Engine.Tilt(new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3])));
					break;
				case "orient":
					Engine.Orient((DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), words[1], true));
					break;
				case "pause":
				case "resume":
					Engine.Pause(words[0] == "pause");
					break;
				case "wait":
					return double.Parse(words[1]);
				case "show":
					Engine.Print(scene.Show().TrimEnd());
					break;
				default:
					Engine.Print("Commands: " + Commands);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Engine.Print("Commands: " + Commands);
		}
		return 0;
	}
}
