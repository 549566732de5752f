/*
 * Copies robot port state each frame and lets UI buttons bind each of six Each_Control_Ball inputs
 * to an analog channel or digital port. Once _Control_Input._bIsStart is true, FixedUpdate turns
 * opposing input pairs into torque about the ball's up axis and into forces. In absolute mode the
 * forces act along world axes; otherwise they act toward the left and forward marker transforms.
 * AutoSetting presets four inputs and AllClear unlinks them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Control_Ball : MonoBehaviour {

	public RobotConnector _RobotConnector;
	public Control_Input _Control_Input;

	/// <summary>
	/// Mirrors one character of _strPortC each, most significant bit first; bit 0 is read from
	/// index 7.
	/// </summary>
	public bool _bPortC_0;
	public bool _bPortC_1;
	public bool _bPortC_2;
	public bool _bPortC_3;
	public bool _bPortC_4;
	public bool _bPortC_5;
	public bool _bPortC_6;
	public bool _bPortC_7;
	
	public bool _bPortD_2;
	public bool _bPortD_3;
	public bool _bPortD_4;
	public bool _bPortD_5;
	public bool _bPortD_6;

	public int _nPortA_0 = 512;
	public int _nPortA_1 = 512;
	public int _nPortA_2 = 512;
	public int _nPortA_3 = 512;
	public int _nPortA_4 = 512;
	public int _nPortA_5 = 512;
	public int _nPortA_6 = 512;
	public int _nPortA_7 = 512;


	public Each_Control_Ball _scrEachControl_TL;
	public Each_Control_Ball _scrEachControl_TR;

	public Each_Control_Ball _scrEachControl_F;
	public Each_Control_Ball _scrEachControl_B;
	
	public Each_Control_Ball _scrEachControl_L;
	public Each_Control_Ball _scrEachControl_R;
	
	/// <summary>
	/// The input that the Link_Port_* buttons act on; it is set by Select_EachControl and is null
	/// until then.
	/// </summary>
	public Each_Control_Ball _scrCur_EachControl;

	public Rigidbody _rbBall;
	public Transform _trBall;
	public Transform _trLeft;
	public Transform _trForward;
	public Vector3 _v3Ball_Left;
	public Vector3	_v3Ball_Forward;
	public float _fSpinY;
	public float _fForceL;
	public float _fForceF;
	public float _fForceL_A;
	public float _fForceF_A;

	/// <summary>
	/// True pushes along world forward and left, false along the marker vectors; the mode label
	/// shows 3 or 1 respectively.
	/// </summary>
	public bool _bIsAbsolute = true;
	public UILabel _UILblModeNum;
	public Transform _trCaseBallTail3;

	void Start ()
	{

	}

	/// <summary>
	/// Hides the previous input's mark before showing the new one; p_Scr must not be null.
	/// </summary>
	public void Select_EachControl( Each_Control_Ball p_Scr)
	{
		if(_scrCur_EachControl != null)
			_scrCur_EachControl._UISprSelectMark.enabled = false;
		_scrCur_EachControl = p_Scr;
		_scrCur_EachControl._UISprSelectMark.enabled = true;
	}

	/// <summary>
	/// Returns silently if nothing is selected; otherwise the old binding is removed before the
	/// label and analog channel are set.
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
	/// Digital codes are 10 plus the bit for port C and 20 plus the bit for port D; C3 and C4 share
	/// the single code 13.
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

	public void ChangeControlType()
	{
		_bIsAbsolute = !_bIsAbsolute;

		if(_bIsAbsolute == true)
		{
			_UILblModeNum.text = "3";
		}
		else
		{
			_UILblModeNum.text = "1";
		}
	}

	void Update () 
	{
		Update_InputData();

		// Holds this transform at zero world rotation every frame.
		_trCaseBallTail3.eulerAngles = Vector3.zero;
	}
	
	void FixedUpdate () 
	{
		if(_Control_Input._bIsStart != true) return;

		FixedUpdate_AddForce();
	}

	void Update_InputData()
	{
		// _strPortC must have at least 8 characters and _strPortD at least 5, or Substring throws.
		_nPortA_0 = _RobotConnector._nADC[0];
		_nPortA_1 = _RobotConnector._nADC[1];
		_nPortA_2 = _RobotConnector._nADC[2];
		_nPortA_3 = _RobotConnector._nADC[3];
		_nPortA_4 = _RobotConnector._nADC[4];
		_nPortA_5 = _RobotConnector._nADC[5];
		_nPortA_6 = _RobotConnector._nADC[6];
		_nPortA_7 = _RobotConnector._nADC[7];

		_bPortC_0 = (_RobotConnector._strPortC.Substring( 7, 1 ) == "1")? true : false;
		_bPortC_1 = (_RobotConnector._strPortC.Substring( 6, 1 ) == "1")? true : false;
		_bPortC_2 = (_RobotConnector._strPortC.Substring( 5, 1 ) == "1")? true : false;
		_bPortC_3 = (_RobotConnector._strPortC.Substring( 4, 1 ) == "1")? true : false;
		_bPortC_4 = (_RobotConnector._strPortC.Substring( 3, 1 ) == "1")? true : false;
		_bPortC_5 = (_RobotConnector._strPortC.Substring( 2, 1 ) == "1")? true : false;
		_bPortC_6 = (_RobotConnector._strPortC.Substring( 1, 1 ) == "1")? true : false;
		_bPortC_7 = (_RobotConnector._strPortC.Substring( 0, 1 ) == "1")? true : false;

		_bPortD_2 = (_RobotConnector._strPortD.Substring( 4, 1 ) == "1")? true : false;
		_bPortD_3 = (_RobotConnector._strPortD.Substring( 3, 1 ) == "1")? true : false;
		_bPortD_4 = (_RobotConnector._strPortD.Substring( 2, 1 ) == "1")? true : false;
		_bPortD_5 = (_RobotConnector._strPortD.Substring( 1, 1 ) == "1")? true : false;
		_bPortD_6 = (_RobotConnector._strPortD.Substring( 0, 1 ) == "1")? true : false;
	}

	void FixedUpdate_AddForce()
	{
		// Recomputed every physics step so the relative directions follow the markers as the ball
		// moves. These vectors aren't normalized, so in relative mode the marker distance also
		// scales the force.
		_v3Ball_Left = _trLeft.position - _trBall.position;
		_v3Ball_Forward = _trForward.position - _trBall.position;
		
		// Each axis is the difference of an opposing pair, so equal outputs cancel. Example: F=2
		// and B=0 give fForceF = 10000. In absolute mode this becomes 10000×0.003333×0.02 ≈ 0.67
		// at a 0.02 s step.
		float fSpinY		= (_scrEachControl_TR._nFinalOutValue - _scrEachControl_TL._nFinalOutValue) * 0.001f;
		float fForceF		= (_scrEachControl_F._nFinalOutValue - _scrEachControl_B._nFinalOutValue) * 5000.0f;
		float fForceL		= (_scrEachControl_L._nFinalOutValue - _scrEachControl_R._nFinalOutValue) * 5000.0f;

		// Torque is TR minus TL scaled by 0.001, applied about the ball's own up axis.
		_rbBall.AddTorque(_trBall.up * ( fSpinY * Time.fixedDeltaTime));

		if(_bIsAbsolute == true)
		{
			_rbBall.AddForce(Vector3.forward * 0.003333f * ( fForceF * Time.fixedDeltaTime));
			_rbBall.AddForce(Vector3.left * 0.003333f * ( fForceL * Time.fixedDeltaTime));
		}
		else
		{
			_rbBall.AddForce(_v3Ball_Forward * ( fForceF * Time.fixedDeltaTime));
			_rbBall.AddForce(_v3Ball_Left * ( fForceL * Time.fixedDeltaTime));
		}
	}

	/// <summary>
	/// Presets forward, left and right to analog ports A1, A0 and A2 in reversed analog mode with
	/// power 2. Backward is set to digital C3,4, not reversed, with power 2. Toggle_InputValue is
	/// guarded by _bIsReverse, so running this twice gives the same state. The TL and TR inputs are
	/// left as they were.
	/// </summary>
	public void AutoSetting()		
	{
		// Forward
		_scrEachControl_F._UILblPortName.text = "PortA 1";
		_scrEachControl_F.Set_Analog(1);
		if(_scrEachControl_F._bIsReverse != true)	_scrEachControl_F.Toggle_InputValue();
		_scrEachControl_F._bUseDigital = false;
		_scrEachControl_F.Change_Anlog();
		// UISlider values run from 0 to 1, so these thresholds sit at about 20% and 80% of the
		// 0–1023 analog range.
		_scrEachControl_F._UISlUp.value		= 204.0f / 1023.0f;
		_scrEachControl_F._UISlDown.value	= 819.0f / 1023.0f;
		_scrEachControl_F._nPower = 2;
		_scrEachControl_F.Change_Power();
		
		// Backward
		_scrEachControl_B._UILblPortName.text = "PortC 3,4";
		_scrEachControl_B.Set_Digital(13);
		if(_scrEachControl_B._bIsReverse != false)	_scrEachControl_B.Toggle_InputValue();
		_scrEachControl_B._nPower = 2;
		_scrEachControl_B.Change_Power();
		
		//Left
		_scrEachControl_L._UILblPortName.text = "PortA 0";
		_scrEachControl_L.Set_Analog(0);
		if(_scrEachControl_L._bIsReverse != true)	_scrEachControl_L.Toggle_InputValue();
		_scrEachControl_L._bUseDigital = false;
		_scrEachControl_L.Change_Anlog();
		_scrEachControl_L._UISlUp.value		= 204.0f / 1023.0f;
		_scrEachControl_L._UISlDown.value	= 819.0f / 1023.0f;
		_scrEachControl_L._nPower = 2;
		_scrEachControl_L.Change_Power();
		
		// Right
		_scrEachControl_R._UILblPortName.text = "PortA 2";
		_scrEachControl_R.Set_Analog(2);
		if(_scrEachControl_R._bIsReverse != true)	_scrEachControl_R.Toggle_InputValue();
		_scrEachControl_R._bUseDigital = false;
		_scrEachControl_R.Change_Anlog();
		_scrEachControl_R._UISlUp.value		= 204.0f / 1023.0f;
		_scrEachControl_R._UISlDown.value	= 819.0f / 1023.0f;
		_scrEachControl_R._nPower = 2;
		_scrEachControl_R.Change_Power();
	}

	/// <summary>
	/// Unlinks only the four directional inputs; the TL/TR inputs and _bIsAbsolute keep their
	/// settings.
	/// </summary>
	public void AllClear()
	{
		_scrEachControl_F.Unlink();
		_scrEachControl_B.Unlink();
		_scrEachControl_L.Unlink();
		_scrEachControl_R.Unlink();
	}
}
