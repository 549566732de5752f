using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

/// <summary>
/// Serial link to the robot board.
///
/// Protocol: 115200 baud, 8N1.
/// Board to program: one ASCII line per sample, ten comma-separated fields: A0..A7 as decimals
/// 0..1023, then port C as 8 binary digits (bit 7 first), then port D as 7 binary digits (bit 6
/// first), ended by '\n', e.g. "512,498,505,0,0,0,0,1023,00010000,0000100". A line of another
/// shape is skipped.
/// Program to board: each SerialWrite sends its three bytes (hw, mode, value) as they are.
///
/// Lines are read on a background thread and applied in Update, so _nADC, _strPortC and
/// _strPortD change on the main thread only, and every event is raised there too; a port that
/// can't be opened raises OnConnectionFailed from the next Update.
/// </summary>
public class RobotConnector : MonoBehaviour
{
	public List<string> portNames = new List<string>();
	public string portName;

	// Before the first sample every A value is 512 and every port digit is 0.
	public int[] _nADC = new int[] { 512, 512, 512, 512, 512, 512, 512, 512 };
	public string _strPortC = "00000000";
	public string _strPortD = "0000000";

	public event EventHandler OnConnected;
	public event EventHandler OnConnectionFailed;
	public event EventHandler OnDisconnected;
	public event EventHandler OnSearchCompleted;

	volatile SerialPort _serialPort;
	Thread _thread;
	readonly Queue<string> _queLine = new Queue<string>();
	bool _bIsLost;
	bool _bIsFailed;

	public void PortSearch()
	{
		portNames.Clear();
		portNames.AddRange(SerialPort.GetPortNames());
		portNames.Sort();

		Raise(OnSearchCompleted);
	}

	public void Connect()
	{
		Disconnect();

		SerialPort serialPort = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
		serialPort.ReadTimeout = 100;
		try
		{
			serialPort.Open();
		}
		catch (Exception)
		{
			// Raised from the next Update, after Connect's caller has shown the connected state.
			_bIsFailed = true;
			return;
		}

		_serialPort = serialPort;
		_bIsLost = false;
		_thread = new Thread(() => ReadLoop(serialPort));
		_thread.IsBackground = true;
		_thread.Start();

		Raise(OnConnected);
	}

	public void Disconnect()
	{
		if (_serialPort == null)
			return;

		SerialPort serialPort = _serialPort;
		_serialPort = null;
		try
		{
			serialPort.Close();
		}
		catch (Exception)
		{
		}
		_thread.Join(1000);
		_thread = null;

		lock (_queLine)
		{
			_queLine.Clear();
			_bIsLost = false;
		}
	}

	/// <summary>
	/// Sends the three bytes while connected; does nothing otherwise.
	/// </summary>
	public void SerialWrite(byte p_HW, byte p_Mode, byte p_Value)
	{
		if (_serialPort == null)
			return;

		try
		{
			_serialPort.Write(new byte[] { p_HW, p_Mode, p_Value }, 0, 3);
		}
		catch (Exception)
		{
			lock (_queLine)
				_bIsLost = true;
		}
	}

	void Update()
	{
		bool bIsLost;
		lock (_queLine)
		{
			while (_queLine.Count > 0)
				ReadLine(_queLine.Dequeue());
			bIsLost = _bIsLost;
		}

		// A read failure on the open port means the board is gone: close it and tell Main.
		if (bIsLost && _serialPort != null)
		{
			Disconnect();
			Raise(OnDisconnected);
		}

		if (_bIsFailed)
		{
			_bIsFailed = false;
			Raise(OnConnectionFailed);
		}
	}

	/// <summary>
	/// Applies one sample line; a line of another shape is skipped and changes nothing.
	/// </summary>
	public bool ReadLine(string p_Line)
	{
		string[] strFields = p_Line.Trim().Split(',');
		if (strFields.Length != 10)
			return false;

		int[] nADC = new int[8];
		for (int i = 0; i < 8; i++)
		{
			if (!int.TryParse(strFields[i], out nADC[i]) || nADC[i] < 0 || nADC[i] > 1023)
				return false;
		}
		if (!IsBinary(strFields[8], 8) || !IsBinary(strFields[9], 7))
			return false;

		nADC.CopyTo(_nADC, 0);
		_strPortC = strFields[8];
		_strPortD = strFields[9];
		return true;
	}

	static bool IsBinary(string p_Digits, int p_Length)
	{
		if (p_Digits.Length != p_Length)
			return false;
		foreach (char c in p_Digits)
		{
			if (c != '0' && c != '1')
				return false;
		}
		return true;
	}

	void ReadLoop(SerialPort p_SerialPort)
	{
		byte[] buffer = new byte[256];
		System.Text.StringBuilder sbLine = new System.Text.StringBuilder();
		while (_serialPort == p_SerialPort)
		{
			int nRead;
			try
			{
				nRead = p_SerialPort.BaseStream.Read(buffer, 0, buffer.Length);
			}
			catch (TimeoutException)
			{
				continue;
			}
			catch (Exception)
			{
				nRead = 0;
			}

			if (nRead <= 0)
			{
				lock (_queLine)
				{
					if (_serialPort == p_SerialPort)
						_bIsLost = true;
				}
				return;
			}

			for (int i = 0; i < nRead; i++)
			{
				if (buffer[i] != '\n')
				{
					sbLine.Append((char)buffer[i]);
					continue;
				}
				lock (_queLine)
					_queLine.Enqueue(sbLine.ToString());
				sbLine.Length = 0;
			}
		}
	}

	void Raise(EventHandler p_Event)
	{
		if (p_Event != null)
			p_Event(this, EventArgs.Empty);
	}
}
