// The host: registers the scenes, loads LoadingScene, runs frames in real time and hands the game typed commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

static class Program
{
	static void Main ()
	{
		Scenes.RegisterAll ();
		Application.LoadLevel (Scenes.LoadingScene);

		// Standard input is read on its own thread, so frames keep running while nothing is typed.
		BlockingCollection<string> commands = new BlockingCollection<string> ();
		new Thread (() => {
			string line;
			while ((line = Console.ReadLine ()) != null)
				commands.Add (line);
			commands.Add ("quit");
		}) { IsBackground = true }.Start ();

		Stopwatch clock = Stopwatch.StartNew ();
		double nextFrame = 0;
		float hold = 0f;
		while (true) {
			// At most one command a frame, so a frame passes between typing a text and tapping Save.
			string command;
			if (hold <= 0f && commands.TryTake (out command) && !Run (command.Trim (), ref hold))
				return;
			Frame ();
			hold -= Host.FrameTime;
			nextFrame += Host.FrameTime;
			double ahead = nextFrame - clock.Elapsed.TotalSeconds;
			if (ahead > 0)
				Thread.Sleep (TimeSpan.FromSeconds (ahead));
		}
	}

	// One frame; a script's exception is printed and the game goes on, as in the engine.
	static void Frame ()
	{
		try {
			Host.Step ();
		} catch (Exception e) {
			Console.WriteLine ("Exception: " + e);
		}
	}

	// Runs one typed command; false on quit.
	static bool Run (string command, ref float hold)
	{
		if (command.Length == 0 || command.StartsWith ("#"))
			return true;
		// Piped commands are echoed, so the output reads as a transcript.
		if (Console.IsInputRedirected)
			Console.WriteLine ("> " + command);
		int space = command.IndexOf (' ');
		string verb = space < 0 ? command : command.Substring (0, space);
		string arg = space < 0 ? string.Empty : command.Substring (space + 1).Trim ();
		try {
			switch (verb) {
			case "tap":
				if (!tk2dUIManager.Tap (arg))
					Console.WriteLine ("Nothing to tap at " + arg);
				break;
			case "type":
				Host.TypedText = arg;
				break;
			case "wait":
				hold = float.Parse (arg, System.Globalization.CultureInfo.InvariantCulture);
				break;
			case "show":
				Console.WriteLine (Host.Describe (arg).TrimEnd ());
				break;
			case "pause":
				Host.ApplicationPause (true);
				break;
			case "resume":
				Host.ApplicationPause (false);
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine ("Commands: tap PATH, type TEXT, wait SECONDS, show [PATH], pause, resume, quit");
				break;
			}
		} catch (Exception e) {
			Console.WriteLine ("Exception: " + e);
		}
		return true;
	}
}
