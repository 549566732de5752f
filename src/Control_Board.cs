/*
 * Tilts a board model on screen from robot sensor input. Each frame it copies the analog readings
 * and the Port C and Port D bit strings from RobotConnector, then works out a tilt. Once
 * Control_Input reports a start, it takes the difference between the minus and plus
 * Each_Control_Board outputs on each axis and smooths it with a ring buffer. The handlers below
 * set which port the selected Each_Control_Board reads, and the preset methods configure all four
 * at once.
 */
using UnityEngine;
using System;

public class Control_Board : MonoBehaviour
{	

	// Declare Object.
	
	public RobotConnector _RobotConnector;

	/// <summary>
	/// Update_Rotation reads _bIsStart and _bIsBoard from this reference each frame, so it must be
	/// assigned or Update throws.
	/// </summary>
	public Control_Input _Control_Input;
		
	// 디지탈 핀 데이터 선언
	public bool _bPortC_0 = false;
	public bool _bPortC_1 = false;
	public bool _bPortC_2 = false;
	public bool _bPortC_3 = false;
	public bool _bPortC_4 = false;
	public bool _bPortC_5 = false;
	public bool _bPortC_6 = false;
	public bool _bPortC_7 = false;
	
	/// <summary>
	/// Port D is mirrored only for bits 2 to 6, read from the first five characters of _strPortD.
	/// </summary>
	public bool _bPortD_2 = false;
	public bool _bPortD_3 = false;
	public bool _bPortD_4 = false;
	public bool _bPortD_5 = false;
	public bool _bPortD_6 = false;
	
	// 아날로그 핀 데이터 선언
	public int _nPortA_0 = 512;
	public int _nPortA_1 = 512;
	public int _nPortA_2 = 512;
	public int _nPortA_3 = 512;
	public int _nPortA_4 = 512;
	public int _nPortA_5 = 512;
	public int _nPortA_6 = 512;
	public int _nPortA_7 = 512;

	/// <summary>
	/// These four are paired per axis: the tilt on X is XM output minus XP output, and Y is YM
	/// minus YP, so raising a minus control and a plus control by the same amount cancels out.
	/// </summary>
	public Each_Control_Board _scrEachControl_XM;
	public Each_Control_Board _scrEachControl_XP;
	public Each_Control_Board _scrEachControl_YM;
	public Each_Control_Board _scrEachControl_YP;

	/// <summary>
	/// The Link_Port handlers below act on this one; while it is null they do nothing.
	/// </summary>
	public Each_Control_Board _scrCur_EachControl;

	public Transform _trBaseBoard;

	public UILabel _lblBufferLevel;
	/// <summary>
	/// Next write slot in both ring buffers, kept below their length and reset to 0 whenever the
	/// buffers are reallocated.
	/// </summary>
	private int _nBufferCounter = 0;

	public int _nAngX = 0;
	public int _nAngY = 0;
	/// <summary>
	/// Averages of the last buffer-length samples of _nAngX and _nAngY, and these are what actually
	/// drive the rotation.
	/// </summary>
	public int _nAngX_F = 0;
	public int _nAngY_F = 0;

	public Vector3 _v3Angle = Vector3.zero;
	public float _fRotationSpeed = 2f;

	private int _nBufferLevel = 1;
	/// <summary>
	/// Starts at length 1, so until Change_BoardBuffer runs there is no smoothing and each frame's
	/// value is used as is.
	/// </summary>
	public int[] _nAnalog1024_BufferX = new int[1];
	public int[] _nAnalog1024_BufferY = new int[1];


	void Start ()
	{
	}

	
	/// <summary>
	/// Moves the selection mark from the previously selected control to p_Scr, so only one mark is
	/// shown at a time.
	/// </summary>
	public void Select_EachControl(Each_Control_Board p_Scr)
	{
		if(_scrCur_EachControl != null) _scrCur_EachControl._UISprSelectMark.enabled = false;

		_scrCur_EachControl = p_Scr;

		_scrCur_EachControl._UISprSelectMark.enabled = true;
	}

	#region 이벤트
	/// <summary>
	/// Each analog handler unlinks the current control first, so it drops its old port, then
	/// relabels it and binds it to ADC channel n through Set_Analog(n).
	/// </summary>
	public void Link_Port_A0()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortA 0";
		_scrCur_EachControl.Set_Analog(0);
	}
	public void Link_Port_A1()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortA 1";
		_scrCur_EachControl.Set_Analog(1);
	}
	public void Link_Port_A2()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortA 2";
		_scrCur_EachControl.Set_Analog(2);
	}
	public void Link_Port_A3()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortA 3";
		_scrCur_EachControl.Set_Analog(3);
	}
	public void Link_Port_A4()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortA 4";
		_scrCur_EachControl.Set_Analog(4);
	}
	public void Link_Port_A5()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortA 5";
		_scrCur_EachControl.Set_Analog(5);
	}
	public void Link_Port_A6()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortA 6";
		_scrCur_EachControl.Set_Analog(6);
	}
	public void Link_Port_A7()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortA 7";
		_scrCur_EachControl.Set_Analog(7);
	}
	
	/// <summary>
	/// The digital codes passed to Set_Digital put the port in the tens (1 for C, 2 for D) and the
	/// bit in the units: C0 is 10 and D6 is 26.
	/// </summary>
	public void Link_Port_C0()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortC 0";
		_scrCur_EachControl.Set_Digital(10);
	}
	public void Link_Port_C1()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortC 1";
		_scrCur_EachControl.Set_Digital(11);
	}
	public void Link_Port_C2()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortC 2";
		_scrCur_EachControl.Set_Digital(12);
	}
	/// <summary>
	/// Pins C3 and C4 are linked together as code 13, and no handler passes 14.
	/// </summary>
	public void Link_Port_C34()
	{
		if(_scrCur_EachControl == null) return;
	
		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortC 3,4";
		_scrCur_EachControl.Set_Digital(13);
	}
	public void Link_Port_C5()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortC 5";
		_scrCur_EachControl.Set_Digital(15);
	}
	public void Link_Port_C6()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortC 6";
		_scrCur_EachControl.Set_Digital(16);
	}
	public void Link_Port_C7()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortC 7";
		_scrCur_EachControl.Set_Digital(17);
	}
	
	public void Link_Port_D2()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortD 2";
		_scrCur_EachControl.Set_Digital(22);
	}
	public void Link_Port_D3()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortD 3";
		_scrCur_EachControl.Set_Digital(23);
	}
	public void Link_Port_D4()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortD 4";
		_scrCur_EachControl.Set_Digital(24);
	}
	public void Link_Port_D5()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortD 5";
		_scrCur_EachControl.Set_Digital(25);
	}
	public void Link_Port_D6()
	{
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();

		_scrCur_EachControl._UILblPortName.text = "PortD 6";
		_scrCur_EachControl.Set_Digital(26);
	}
	#endregion
	
	
	/// <summary>
	/// Input is refreshed before rotation within the same frame.
	/// </summary>
	void Update()
	{
		Update_InputData();
		Update_Rotation();
	}
	
	/// <summary>
	/// Assumes _nADC has at least 8 entries, _strPortC at least 8 characters and _strPortD at least
	/// 5, or the indexing throws.
	/// </summary>
	private void Update_InputData()
	{
		_nPortA_0 = _RobotConnector._nADC[0];
		_nPortA_1 = _RobotConnector._nADC[1];
		_nPortA_2 = _RobotConnector._nADC[2];
		_nPortA_3 = _RobotConnector._nADC[3];
		_nPortA_4 = _RobotConnector._nADC[4];
		_nPortA_5 = _RobotConnector._nADC[5];
		_nPortA_6 = _RobotConnector._nADC[6];
		_nPortA_7 = _RobotConnector._nADC[7];
		
		// The string runs from the high bit down, so bit 0 is the last character (index 7) and bit
		// 7 is index 0. Only the character "1" reads as true.
		_bPortC_0 = _RobotConnector._strPortC.Substring(7, 1) == "1" ? true : false;
		_bPortC_1 = _RobotConnector._strPortC.Substring(6, 1) == "1" ? true : false;
		_bPortC_2 = _RobotConnector._strPortC.Substring(5, 1) == "1" ? true : false;
		_bPortC_3 = _RobotConnector._strPortC.Substring(4, 1) == "1" ? true : false;
		_bPortC_4 = _RobotConnector._strPortC.Substring(3, 1) == "1" ? true : false;
		_bPortC_5 = _RobotConnector._strPortC.Substring(2, 1) == "1" ? true : false;
		_bPortC_6 = _RobotConnector._strPortC.Substring(1, 1) == "1" ? true : false;
		_bPortC_7 = _RobotConnector._strPortC.Substring(0, 1) == "1" ? true : false;
		
		// Same order for Port D: index 4 is bit 2 and index 0 is bit 6.
		_bPortD_2 = _RobotConnector._strPortD.Substring(4, 1) == "1" ? true : false;
		_bPortD_3 = _RobotConnector._strPortD.Substring(3, 1) == "1" ? true : false;
		_bPortD_4 = _RobotConnector._strPortD.Substring(2, 1) == "1" ? true : false;
		_bPortD_5 = _RobotConnector._strPortD.Substring(1, 1) == "1" ? true : false;
		_bPortD_6 = _RobotConnector._strPortD.Substring(0, 1) == "1" ? true : false;
	}
	
	private void Update_Rotation()
	{
		// Before start the board keeps its last angle and the buffers are not fed.
		if(!_Control_Input._bIsStart) return;

		_nAngX = _scrEachControl_XM._nFinalOutValue - _scrEachControl_XP._nFinalOutValue;
		_nAngY = _scrEachControl_YM._nFinalOutValue - _scrEachControl_YP._nFinalOutValue;

		// The newest sample overwrites the oldest slot, then the index wraps to 0 after the last
		// slot.
		_nAnalog1024_BufferX[_nBufferCounter] = _nAngX;
		_nAnalog1024_BufferY[_nBufferCounter] = _nAngY;

		_nBufferCounter++;
		if(_nBufferCounter > _nAnalog1024_BufferX.Length - 1) _nBufferCounter = 0;

		_nAngX_F = 0;
		_nAngY_F = 0;
		for(int i = 0; i < _nAnalog1024_BufferX.Length; i++)
		{
			_nAngX_F += _nAnalog1024_BufferX[i];
			_nAngY_F += _nAnalog1024_BufferY[i];
		}
		// The average truncates toward zero through the int cast. For example, with 9 slots
		// holding one sample of 95 and eight zeros, 95/9 is 10.55, which gives 10.
		_nAngX_F = (int)((float)_nAngX_F / _nAnalog1024_BufferX.Length);
		_nAngY_F = (int)((float)_nAngY_F / _nAnalog1024_BufferY.Length);

		// When board mode is off, all four control outputs and the averages are forced to 0 every
		// frame, so the board returns flat. The buffers still hold the samples written this frame.
		if(!_Control_Input._bIsBoard)
		{
			_scrEachControl_XM._nFinalOutValue = 0;
			_scrEachControl_XP._nFinalOutValue = 0;
			_scrEachControl_YM._nFinalOutValue = 0;
			_scrEachControl_YP._nFinalOutValue = 0;
			_nAngX_F = 0;
			_nAngY_F = 0;
		}

		// Each averaged unit is 0.45 degrees. X drives roll about z and Y drives pitch about x, so
		// an _nAngX_F of 100 gives 45 degrees about z.
		_v3Angle = new Vector3(_nAngY_F * 0.45f, 0f, _nAngX_F * 0.45f);
		_trBaseBoard.localEulerAngles = _v3Angle;
	}

	/// <summary>
	/// Advances the level in the cycle 1, 2, 3, 1 and shows it on the label. The presets below set
	/// a level and then call this, so the level they end with is the next one in the cycle.
	/// </summary>
	public void Change_BoardBuffer()
	{
		if(_nBufferLevel == 1) _nBufferLevel = 2;
		else if(_nBufferLevel == 2) _nBufferLevel = 3;
		else if(_nBufferLevel == 3) _nBufferLevel = 1;

		_lblBufferLevel.text = _nBufferLevel.ToString();

		// Length is level cubed plus 1: level 1 gives 2 slots, 2 gives 9 and 3 gives 28. The new
		// arrays start zeroed, so the average ramps up from 0 as fresh samples fill them.
		_nAnalog1024_BufferX = new int[_nBufferLevel * _nBufferLevel * _nBufferLevel + 1];
		_nAnalog1024_BufferY = new int[_nBufferLevel * _nBufferLevel * _nBufferLevel + 1];
		// The counter resets with the new arrays so it cannot index past a shorter buffer.
		_nBufferCounter = 0;
	}

	#region 자동설정관련
	// 좌우 자동설정
	public void AutoSetting_LR()
	{
		// X Minus
		_scrEachControl_XM._UILblPortName.text = "PortA 0";
		// Left/right preset: XM reads A0 and XP reads A2, both reversed and analog, with sliders
		// at 0.2 and 0.8 and power 4. The Y pair is unlinked.
		_scrEachControl_XM.Set_Analog(0);
		// Toggle is called only when _bIsReverse is false, so running the preset again does not
		// flip a control that is already reversed.
		if(!_scrEachControl_XM._bIsReverse) _scrEachControl_XM.Toggle_InputValue();

		_scrEachControl_XM._bUseDigital = false;
		_scrEachControl_XM.Change_Anlog();

		// The sliders are written before Change_Power is called.
		_scrEachControl_XM._UISlUp.value = 0.2f;
		_scrEachControl_XM._UISlDown.value = 0.8f;
		_scrEachControl_XM._nPower = 4;
		_scrEachControl_XM.Change_Power();

		// X Plus
		_scrEachControl_XP._UILblPortName.text = "PortA 2";
		_scrEachControl_XP.Set_Analog(2);
		if(!_scrEachControl_XP._bIsReverse) _scrEachControl_XP.Toggle_InputValue();

		_scrEachControl_XP._bUseDigital = false;
		_scrEachControl_XP.Change_Anlog();

		_scrEachControl_XP._UISlUp.value = 0.2f;
		_scrEachControl_XP._UISlDown.value = 0.8f;
		_scrEachControl_XP._nPower = 4;
		_scrEachControl_XP.Change_Power();

		// Y Clear
		_scrEachControl_YM.Unlink();
		_scrEachControl_YP.Unlink();

		// Setting 1 and then cycling leaves the buffer at level 2, which is 9 slots.
		_nBufferLevel = 1;
		Change_BoardBuffer();
	}

	// 위아래 자동설정
	public void AutoSetting_FB()
	{
		// X Minus
		_scrEachControl_XM.Unlink();

		// X Plus
		_scrEachControl_XP.Unlink();

		// Y Minus
		_scrEachControl_YM._UILblPortName.text = "PortA 0";
		// Front/back preset: the same settings as the left/right one, applied to the Y pair, with
		// the X pair unlinked.
		_scrEachControl_YM.Set_Analog(0);
		if(!_scrEachControl_YM._bIsReverse) _scrEachControl_YM.Toggle_InputValue();

		_scrEachControl_YM._bUseDigital = false;
		_scrEachControl_YM.Change_Anlog();

		_scrEachControl_YM._UISlUp.value = 0.2f;
		_scrEachControl_YM._UISlDown.value = 0.8f;
		_scrEachControl_YM._nPower = 4;
		_scrEachControl_YM.Change_Power();

		// Y Plus
		_scrEachControl_YP._UILblPortName.text = "PortA 2";
		_scrEachControl_YP.Set_Analog(2);
		if(!_scrEachControl_YP._bIsReverse) _scrEachControl_YP.Toggle_InputValue();

		_scrEachControl_YP._bUseDigital = false;
		_scrEachControl_YP.Change_Anlog();

		_scrEachControl_YP._UISlUp.value = 0.2f;
		_scrEachControl_YP._UISlDown.value = 0.8f;
		_scrEachControl_YP._nPower = 4;
		_scrEachControl_YP.Change_Power();

		// Ends at level 2, which is 9 slots.
		_nBufferLevel = 1;
		Change_BoardBuffer();
	}

	public void AutoSetting()
	{
		// X Minus
		_scrEachControl_XM._UILblPortName.text = "PortA 0";
		// Joystick-style preset: each axis pair shares one channel (A0 for X, A2 for Y). The minus
		// side is forced non-reversed and the plus side reversed, so one reading drives both
		// directions, with sliders at 0.5 and 0.8.
		_scrEachControl_XM.Set_Analog(0);
		if(_scrEachControl_XM._bIsReverse) _scrEachControl_XM.Toggle_InputValue();

		_scrEachControl_XM._bUseDigital = false;
		_scrEachControl_XM.Change_Anlog();

		_scrEachControl_XM._UISlUp.value = 0.5f;
		_scrEachControl_XM._UISlDown.value = 0.8f;
		_scrEachControl_XM._nPower = 4;
		_scrEachControl_XM.Change_Power();

		// X Plus
		_scrEachControl_XP._UILblPortName.text = "PortA 0";
		_scrEachControl_XP.Set_Analog(0);
		if(!_scrEachControl_XP._bIsReverse) _scrEachControl_XP.Toggle_InputValue();

		_scrEachControl_XP._bUseDigital = false;
		_scrEachControl_XP.Change_Anlog();

		_scrEachControl_XP._UISlUp.value = 0.5f;
		_scrEachControl_XP._UISlDown.value = 0.8f;
		_scrEachControl_XP._nPower = 4;
		_scrEachControl_XP.Change_Power();

		// Y Minus
		_scrEachControl_YM._UILblPortName.text = "PortA 2";
		_scrEachControl_YM.Set_Analog(2);
		if(_scrEachControl_YM._bIsReverse) _scrEachControl_YM.Toggle_InputValue();

		_scrEachControl_YM._bUseDigital = false;
		_scrEachControl_YM.Change_Anlog();

		_scrEachControl_YM._UISlUp.value = 0.5f;
		_scrEachControl_YM._UISlDown.value = 0.8f;
		_scrEachControl_YM._nPower = 4;
		_scrEachControl_YM.Change_Power();

		// Y Plus
		_scrEachControl_YP._UILblPortName.text = "PortA 2";
		_scrEachControl_YP.Set_Analog(2);
		if(!_scrEachControl_YP._bIsReverse) _scrEachControl_YP.Toggle_InputValue();

		_scrEachControl_YP._bUseDigital = false;
		_scrEachControl_YP.Change_Anlog();

		_scrEachControl_YP._UISlUp.value = 0.5f;
		_scrEachControl_YP._UISlDown.value = 0.8f;
		_scrEachControl_YP._nPower = 4;
		_scrEachControl_YP.Change_Power();

		// Setting 2 and then cycling leaves the buffer at level 3, the heaviest smoothing with 28
		// slots.
		_nBufferLevel = 2;
		Change_BoardBuffer();
	}
	
	// 자동 설정 리셋
	public void AllClear()
	{
		// Unlinks all four controls, which clears every port assignment.
		_scrEachControl_XM.Unlink();
		_scrEachControl_XP.Unlink();
		_scrEachControl_YM.Unlink();
		_scrEachControl_YP.Unlink();

		// Setting 3 and then cycling wraps to level 1, which is 2 slots.
		_nBufferLevel = 3;
		Change_BoardBuffer();
	}
	#endregion
}
