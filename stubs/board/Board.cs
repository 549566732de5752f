// Stand-in for the robot board (a device that can't be had here). It exposes the board on a
// pseudo-terminal (made by socat) linked at a /dev/ttyUSBn name that Mono's port search lists,
// speaks the protocol in src/RobotConnector.cs, sends the current sample line every 20 ms, takes
// new sensor values on its standard input ("A0 300", "C 00010000", "D 0000100"), prints each
// three-byte command it receives as "HW MODE VALUE", and ends on "quit" or end of input, which the
// program sees as a lost board.
//
// Usage: mono Board.exe [/dev/ttyUSBn]
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

static class Board
{
	static readonly int[] s_adc = { 512, 512, 512, 512, 512, 512, 512, 512 };
	static string s_portC = "00000000", s_portD = "0000000";
	static readonly object s_lock = new object();

	static int Main(string[] args)
	{
		string link = args.Length > 0 ? args[0] : FreeName();
		Process socat = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + link + ",rawer STDIO")
		{
			UseShellExecute = false,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		});
		for (int i = 0; i < 100 && !File.Exists(link); i++) Thread.Sleep(50);
		if (!File.Exists(link))
		{
			Console.Error.WriteLine("board: could not make " + link);
			return 1;
		}
		Console.WriteLine("board on " + link);

		Stream toProgram = socat.StandardInput.BaseStream, fromProgram = socat.StandardOutput.BaseStream;
		Thread sender = new Thread(() => Send(toProgram)) { IsBackground = true };
		Thread receiver = new Thread(() => Receive(fromProgram)) { IsBackground = true };
		sender.Start();
		receiver.Start();

		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.WriteLine(Set(line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)));

		// End of input lets socat close the terminal and remove the link.
		socat.StandardInput.Close();
		if (!socat.WaitForExit(3000))
		{
			socat.Kill();
			File.Delete(link);
		}
		Console.WriteLine("board off");
		return 0;
	}

	static string FreeName()
	{
		int n = 0;
		while (File.Exists("/dev/ttyUSB" + n)) n++;
		return "/dev/ttyUSB" + n;
	}

	static string Set(string[] words)
	{
		if (words.Length != 2) return "use: A0..A7 <0..1023> | C <8 digits> | D <7 digits> | quit";
		int value;
		lock (s_lock)
		{
			if (words[0].Length == 2 && words[0][0] == 'A' && words[0][1] >= '0' && words[0][1] <= '7' && int.TryParse(words[1], out value) && value >= 0 && value <= 1023)
				s_adc[words[0][1] - '0'] = value;
			else if (words[0] == "C" && Binary(words[1], 8))
				s_portC = words[1];
			else if (words[0] == "D" && Binary(words[1], 7))
				s_portD = words[1];
			else
				return "use: A0..A7 <0..1023> | C <8 digits> | D <7 digits> | quit";
			return Sample().TrimEnd();
		}
	}

	static bool Binary(string s, int length)
	{
		return s.Length == length && s.Trim('0', '1').Length == 0;
	}

	static string Sample()
	{
		lock (s_lock)
			return string.Join(",", Array.ConvertAll(s_adc, a => a.ToString())) + "," + s_portC + "," + s_portD + "\n";
	}

	static void Send(Stream toProgram)
	{
		try
		{
			while (true)
			{
				byte[] bytes = System.Text.Encoding.ASCII.GetBytes(Sample());
				toProgram.Write(bytes, 0, bytes.Length);
				toProgram.Flush();
				Thread.Sleep(20);
			}
		}
		catch (Exception) { }
	}

	static void Receive(Stream fromProgram)
	{
		byte[] command = new byte[3];
		int n = 0, b;
		while ((b = fromProgram.ReadByte()) >= 0)
		{
			command[n++] = (byte)b;
			if (n < 3) continue;
			Console.WriteLine(command[0] + " " + command[1] + " " + command[2]);
			n = 0;
		}
	}
}
