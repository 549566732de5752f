// The start: Unity (the host) can't be had, so this short program does the host's part. It builds
// the scene, runs the player loop in real time (60 frames a second) and, between frames, runs the
// commands typed on standard input (see Shell.cs), printing what each returns. It ends on quit,
// Main.AppQuit or the end of input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program
{
	static readonly Stopwatch s_clock = Stopwatch.StartNew();
	static double s_next;

	static int Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

		Scene scene = new Scene();
		Shell shell = new Shell(scene) { Wait = RealTime };
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		RealTime(PlayerLoop.FrameTime);
		Console.WriteLine("ready: " + scene.Get<RobotConnector>().portNames.Count + " port(s) found");
		while (!shell.quit && !Application.quit && !lines.IsCompleted)
		{
			string line;
			if (lines.TryTake(out line))
				Console.WriteLine(shell.Execute(line));
			else
				RealTime(PlayerLoop.FrameTime);
		}
		scene.Get<RobotConnector>().Disconnect();
		return 0;
	}

	/// <summary>Runs frames for that much game time, each in its own sixtieth of a second.</summary>
	static void RealTime(float seconds)
	{
		int frames = Math.Max(1, (int)Math.Round(seconds / PlayerLoop.FrameTime));
		for (int i = 0; i < frames; i++)
		{
			s_next = Math.Max(s_next + PlayerLoop.FrameTime, s_clock.Elapsed.TotalSeconds - 0.1);
			double wait = s_next - s_clock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			PlayerLoop.Frame();
		}
	}
}
