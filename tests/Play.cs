using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the program as the start joins it: a new scene, frames, board lines.</summary>
static class Play
{
	public static Scene Boot()
	{
		Scene scene = new Scene();
		PlayerLoop.Frame();
		return scene;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) PlayerLoop.Frame();
	}

	/// <summary>One sample line from the board, as RobotConnector reads it.</summary>
	public static void Board(Scene scene, int a0, int a1, int a2, string portC = "00000000", string portD = "0000000")
	{
		Assert.True(scene.Get<RobotConnector>().ReadLine(a0 + "," + a1 + "," + a2 + ",0,0,0,0,0," + portC + "," + portD));
	}

	public static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		PlayerLoop.Frame();
		Input.SetKey(key, false);
		PlayerLoop.Frame();
	}

	/// <summary>Runs frames in real time until the condition holds.</summary>
	public static bool Until(Func<bool> condition, double seconds = 5)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > seconds) return false;
			Thread.Sleep(5);
			PlayerLoop.Frame();
		}
		return true;
	}

	public static T Private<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}
}

/// <summary>The board stand-in, run as a user runs it; its output lines are read back.</summary>
sealed class BoardStandIn : IDisposable
{
	static int s_count;
	public readonly string link = "/dev/ttyUSB" + (90 + s_count++ % 10);
	readonly Process m_process;
	readonly BlockingCollection<string> m_lines = new BlockingCollection<string>();

	public BoardStandIn()
	{
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Robot.slnx"))) dir = Path.GetDirectoryName(dir);
		m_process = Process.Start(new ProcessStartInfo("mono", Path.Combine(dir, "stubs/board/bin/Debug/Board.exe") + " " + link)
		{
			UseShellExecute = false,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		});
		m_process.OutputDataReceived += (s, e) => { if (e.Data != null) m_lines.Add(e.Data); };
		m_process.BeginOutputReadLine();
		Assert.Equal("board on " + link, Next());
	}

	/// <summary>Picks the board in the port list and clicks Connect, once the search lock is over.</summary>
	public Main Connect(Scene scene)
	{
		Main main = scene.Get<Main>();
		Play.Frames(12);
		main._UIPortList.value = link;
		main.Connect_Port();
		return main;
	}

	public void Type(string line) { m_process.StandardInput.WriteLine(line); }

	public string Next()
	{
		string line;
		return m_lines.TryTake(out line, 5000) ? line : null;
	}

	/// <summary>Skips lines until this one, running frames meanwhile.</summary>
	public bool WaitFor(string expected)
	{
		string line = null;
		return Play.Until(() => m_lines.TryTake(out line) && line == expected);
	}

	public void Drain()
	{
		Play.Frames(30);
		Thread.Sleep(300);
		string line;
		while (m_lines.TryTake(out line)) { }
	}

	public void Quit()
	{
		Type("quit");
		m_process.WaitForExit(5000);
	}

	public void Dispose()
	{
		if (!m_process.HasExited) Quit();
	}
}
