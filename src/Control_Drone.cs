/*
 * Drives a physics drone from robot board inputs. Each frame, Update copies the ADC array and the
 * port C/D bit strings from RobotConnector into the port fields. Eight Each_Control_Drone objects
 * (up, down, turn left/right, forward, back, left, right) map those ports to output values.
 * FixedUpdate turns paired outputs into forces and torque on the Rigidbody, but only once
 * _Control_Input._bIsStart is true. Port links can be set one at a time through the selected
 * control, or all at once with AutoSetting and AllClear, both of which also flip the movement
 * mode.
 */
using UnityEngine;

public class Control_Drone : MonoBehaviour {
	public RobotConnector _RobotConnector;
	public Control_Input _Control_Input;

	// 버튼 inupt
	public bool _bPortC_0 = false;
	/// <summary>
	/// Button states for port C bits 0–7 and port D bits 2–6, rewritten every frame by
	/// Update_InputData.
	/// </summary>
	public bool _bPortC_1 = false;
	public bool _bPortC_2 = false;
	public bool _bPortC_3 = false;
	public bool _bPortC_4 = false;
	public bool _bPortC_5 = false;
	public bool _bPortC_6 = false;
	public bool _bPortC_7 = false;
	public bool _bPortD_2 = false;
	public bool _bPortD_3 = false;
	public bool _bPortD_4 = false;
	public bool _bPortD_5 = false;
	public bool _bPortD_6 = false;
	
	// 아날로그 input
	public int _nPortA_0 = 512;
	/// <summary>
	/// Analog readings copied from _RobotConnector._nADC; they hold 512 only until the first
	/// Update.
	/// </summary>
	public int _nPortA_1 = 512;
	public int _nPortA_2 = 512;
	public int _nPortA_3 = 512;
	public int _nPortA_4 = 512;
	public int _nPortA_5 = 512;
	public int _nPortA_6 = 512;
	public int _nPortA_7 = 512;

	// 조이스틱 모드
	public bool _bIsAbsolute = true;

	// 조이스틱
	public Each_Control_Drone _scrEachControl_U;
	/// <summary>
	/// The eight per-direction controls are read as opposing pairs (U/D, TR/TL, F/B, L/R) in
	/// FixedUpdate_AddForce.
	/// </summary>
	public Each_Control_Drone _scrEachControl_D;
	public Each_Control_Drone _scrEachControl_TL;
	public Each_Control_Drone _scrEachControl_TR;
	public Each_Control_Drone _scrEachControl_F;
	public Each_Control_Drone _scrEachControl_B;
	public Each_Control_Drone _scrEachControl_L;
	public Each_Control_Drone _scrEachControl_R;

	/// <summary>
	/// The control that the Link_Port_* buttons act on; it stays null until Select_EachControl is
	/// called.
	/// </summary>
	public Each_Control_Drone _scrCur_EachControl;

	// GameObject
	public Rigidbody _rbDrone;
	/// <summary>
	/// _trUp, _trLeft and _trForward are measured from _trDrone's position to get the drone's
	/// current axes in world space.
	/// </summary>
	public Transform _trDrone;
	public Transform _trUp;
	public Transform _trLeft;
	public Transform _trForward;

	// 각도
	public Vector3 _v3Drone_Up = Vector3.zero;
	public Vector3 _v3Drone_Left = Vector3.zero;
	public Vector3 _v3Drone_Forward = Vector3.zero;

	// 위로 가는 힘
	public float _fForceU = 0.0f;
	
	// y축으로 회전하는 힘
	public float _fSpinY = 0.0f;
	
	// 옆으로 가는 힘 (상대, 절대)
	public float _fForceL = 0.0f;
	/// <summary>
	/// These force fields are not written by FixedUpdate_AddForce, which uses locals of the same
	/// names.
	/// </summary>
	public float _fForceF = 0.0f;
	public float _fForceL_A = 0.0f;
	public float _fForceF_A = 0.0f;

	// 모드 체크
	public UILabel _UILblModeNum;

	// Tail3 체크
	public Transform _trCaseDroneTail3;
	
	private void Start() {
	}

	/// <summary>
	/// Only one selection mark is shown at a time: the previous control's mark is hidden before the
	/// new one is shown. p_Scr must be non-null, because its mark is enabled without a check.
	/// </summary>
	public void Select_EachControl( Each_Control_Drone p_Scr ) {
		if ( _scrCur_EachControl != null ) {
			// 전에 셀렉트된 스프라이트 끔
			_scrCur_EachControl._UISprSelectMark.enabled = false;
		}
		// 현재 셀렉트 오브젝트 반환
		_scrCur_EachControl = p_Scr;
		// 셀렉트된 스프라이트 켬
		_scrCur_EachControl._UISprSelectMark.enabled = true;
	}

	// 셀렉트된 스프라이트에 포트 적용
	public void Link_Port_A0() {
		// Port buttons pressed before any control is selected do nothing.
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		// Unlink runs first so the control's old port binding is dropped before the new label and
		// port are set.
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortA 0";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Analog ( 0 );
	}
	/// <summary>
	/// Analog links pass the ADC index (0–7) to Set_Analog.
	/// </summary>
	public void Link_Port_A1() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortA 1";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Analog ( 1 );
	}
	public void Link_Port_A2() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortA 2";

		// 컨트롤러 체크
		_scrCur_EachControl.Set_Analog ( 2 );
	}	
	public void Link_Port_A3() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortA 3";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Analog ( 3 );
	}
	public void Link_Port_A4() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortA 4";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Analog ( 4 );
	}
	public void Link_Port_A5() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortA 5";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Analog ( 5 );
	}
	public void Link_Port_A6() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortA 6";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Analog ( 6 );
	}
	public void Link_Port_A7() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortA 7";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Analog ( 7 );
	}
	/// <summary>
	/// Digital links pass a code to Set_Digital: 10 plus the bit for port C and 20 plus the bit for
	/// port D, so C0 is 10 and D2 is 22.
	/// </summary>
	public void Link_Port_C0() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortC 0";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital ( 10 );
	}
	public void Link_Port_C1() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortC 1";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital ( 11 );
	}
	public void Link_Port_C2() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortC 2";

		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital( 12 );
	}
	/// <summary>
	/// Bits C3 and C4 share one link, code 13, so 14 is never passed.
	/// </summary>
	public void Link_Port_C34() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortC 3,4";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital ( 13 );
	}
	/// <summary>
	/// C5 keeps the 10-plus-bit scheme (15) even though 14 is unused.
	/// </summary>
	public void Link_Port_C5() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortC 5";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital ( 15 );
	}
	public void Link_Port_C6() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortC 6";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital ( 16 );
	}
	public void Link_Port_C7() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortC 7";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital ( 17 );
	}
	public void Link_Port_D2() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortD 2";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital ( 22 );
	}
	public void Link_Port_D3() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortD 3";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital ( 23 );
	}
	public void Link_Port_D4() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortD 4";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital ( 24 );
	}
	public void Link_Port_D5() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortD 5";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital ( 25 );
	}
	public void Link_Port_D6() {
		if ( _scrCur_EachControl == null ) {
			return;
		}
		
		_scrCur_EachControl.Unlink();
		
		// 클릭한 버튼 표시
		_scrCur_EachControl._UILblPortName.text = "PortD 6";
		
		// 컨트롤러 체크
		_scrCur_EachControl.Set_Digital ( 26 );
	}
	
	/// <summary>
	/// The label shows "3" after switching to absolute mode and "1" after switching to relative
	/// mode. Callers that need a specific mode set _bIsAbsolute to the opposite value first.
	/// </summary>
	public void ChangeControlType() {
		_bIsAbsolute = !(_bIsAbsolute);
		
		if ( _bIsAbsolute == true ) {
			_UILblModeNum.text = "3";
		} else {
			_UILblModeNum.text = "1";
		}
	}
	/// <summary>
	/// Input is refreshed every rendered frame, while forces are applied in FixedUpdate, so physics
	/// always uses the most recent frame's readings.
	/// </summary>
	private void Update() {
		Update_InputData ();
		// Resets the tail object's world rotation every frame so it does not turn with the drone.
		_trCaseDroneTail3.eulerAngles = Vector3.zero;
	}
	
	/// <summary>
	/// No force or torque is applied until _Control_Input._bIsStart is true. Input is still read in
	/// Update regardless.
	/// </summary>
	private void FixedUpdate() {
		if ( _Control_Input._bIsStart == false ) {
			return;
		}
		FixedUpdate_AddForce ();
	}
	
	/// <summary>
	/// For ports C and D, each string character is one bit with the highest bit first: index 7 of
	/// _strPortC is C0 and index 0 is C7.
	/// </summary>
	private void Update_InputData() {
		// 아날로그 값 대입
		_nPortA_0 = _RobotConnector._nADC [ 0 ];
		_nPortA_1 = _RobotConnector._nADC [ 1 ];
		_nPortA_2 = _RobotConnector._nADC [ 2 ];
		_nPortA_3 = _RobotConnector._nADC [ 3 ];
		_nPortA_4 = _RobotConnector._nADC [ 4 ];
		_nPortA_5 = _RobotConnector._nADC [ 5 ];
		_nPortA_6 = _RobotConnector._nADC [ 6 ];
		_nPortA_7 = _RobotConnector._nADC [ 7 ];

		// 디지탈 값 대입
		_bPortC_0 = ( _RobotConnector._strPortC.Substring ( 7, 1 ) == "1" ) ? true : false;
		// Substring needs _strPortC to be at least 8 characters long. Any character other than "1"
		// reads as false.
		_bPortC_1 = ( _RobotConnector._strPortC.Substring ( 6, 1 ) == "1" ) ? true : false;
		_bPortC_2 = ( _RobotConnector._strPortC.Substring ( 5, 1 ) == "1" ) ? true : false;
		_bPortC_3 = ( _RobotConnector._strPortC.Substring ( 4, 1 ) == "1" ) ? true : false;
		_bPortC_4 = ( _RobotConnector._strPortC.Substring ( 3, 1 ) == "1" ) ? true : false;
		_bPortC_5 = ( _RobotConnector._strPortC.Substring ( 2, 1 ) == "1" ) ? true : false;
		_bPortC_6 = ( _RobotConnector._strPortC.Substring ( 1, 1 ) == "1" ) ? true : false;
		_bPortC_7 = ( _RobotConnector._strPortC.Substring ( 0, 1 ) == "1" ) ? true : false;
		// _strPortD needs at least 5 characters; index 4 is D2 and index 0 is D6.
		_bPortD_2 = ( _RobotConnector._strPortD.Substring ( 4, 1 ) == "1" ) ? true : false;
		_bPortD_3 = ( _RobotConnector._strPortD.Substring ( 3, 1 ) == "1" ) ? true : false;
		_bPortD_4 = ( _RobotConnector._strPortD.Substring ( 2, 1 ) == "1" ) ? true : false;
		_bPortD_5 = ( _RobotConnector._strPortD.Substring ( 1, 1 ) == "1" ) ? true : false;
		_bPortD_6 = ( _RobotConnector._strPortD.Substring ( 0, 1 ) == "1" ) ? true : false;
	}
	
	/// <summary>
	/// Each axis takes the difference of two opposing outputs. Lift and travel use a factor of 100
	/// and yaw uses 0.001, all scaled by fixedDeltaTime. Example: U=2, D=0 with a 0.02 step gives
	/// 2·100·0.02 = 4 times the up vector. Lift always uses the drone's own up axis, and the axis
	/// vector's length is the child's distance from the drone. In absolute mode, forward and
	/// sideways forces use the world axes times 0.003333, so they ignore the drone's yaw. In
	/// relative mode, they use the drone's own forward and left vectors.
	/// </summary>
	private void FixedUpdate_AddForce() {
		// 위로 가는 방향 (무조건 절대)
		_v3Drone_Up = _trUp.position - _trDrone.position;

		// 옆으로 가는 방향 (상대모드만 씀)
		_v3Drone_Left = _trLeft.position - _trDrone.position;

		// 앞으로 가는 방향 (상대모드만 씀)
		_v3Drone_Forward = _trForward.position - _trDrone.position;

		// 드론 위로 가는 힘
		float fForceU = (_scrEachControl_U._nFinalOutValue - _scrEachControl_D._nFinalOutValue ) * 100.0f;

		// y축으로 회전하는 힘
		float fSpinY = (_scrEachControl_TR._nFinalOutValue - _scrEachControl_TL._nFinalOutValue ) * 0.001f;

		// 드론 앞으로 가는 힘
		float fForceF = (_scrEachControl_F._nFinalOutValue - _scrEachControl_B._nFinalOutValue ) * 100f;

		// 드론 옆으로 가는 힘
		float fForceL = (_scrEachControl_L._nFinalOutValue - _scrEachControl_R._nFinalOutValue ) * 100f;

		// 드론 위로 가는 함수
		_rbDrone.AddForce( _v3Drone_Up * (fForceU * Time.fixedDeltaTime) );

		// 드론 y축 기준으로 회전하는 함수
		_rbDrone.AddTorque( _trDrone.up * (fSpinY * Time.fixedDeltaTime) );

		// 절대모드일때
		if ( _bIsAbsolute == true ) {
			// 드론 앞으로 가는 함수
			_rbDrone.AddForce( Vector3.forward * 0.003333f * (fForceF * Time.fixedDeltaTime) );
			
			// 드론 옆으로 가는 함수
			_rbDrone.AddForce( Vector3.left * 0.003333f * (fForceL * Time.fixedDeltaTime) );
		} else {
			// 드론 앞으로 가는 함수
			_rbDrone.AddForce( _v3Drone_Forward * (fForceF * Time.fixedDeltaTime) );

			// 드론 옆으로 가는 함수
			_rbDrone.AddForce( _v3Drone_Left * (fForceL * Time.fixedDeltaTime) );
		}
	}

	/// <summary>
	/// Applies a fixed preset: U, D, B, L and R are bound to digital port C bits, while TL, TR and
	/// F are bound to analog ports 2, 0 and 1.
	/// </summary>
	public void AutoSetting() {
		// 상승
		_scrEachControl_U._UILblPortName.text = "PortC 1";
		// Unlike the Link_Port_* buttons, this does not call Unlink before binding.
		_scrEachControl_U.Set_Digital( 11 );
		// Toggling only when reversed leaves each digital control non-reversed, whatever its
		// previous state.
		if ( _scrEachControl_U._bIsReverse == true ) {
			_scrEachControl_U.Toggle_InputValue();
		}
		// Change_Power is called after _nPower is set, so the new power of 2 takes effect on the
		// control.
		_scrEachControl_U._nPower = 2;
		_scrEachControl_U.Change_Power();

		// 하강 
		_scrEachControl_D._UILblPortName.text = "PortC 6";
		_scrEachControl_D.Set_Digital( 16 );
		if ( _scrEachControl_D._bIsReverse == true ) {
			_scrEachControl_D.Toggle_InputValue();
		}
		_scrEachControl_D._nPower = 2;
		_scrEachControl_D.Change_Power();

		//-----------------------------------------------------

		// 왼쪽 회전
		_scrEachControl_TL._UILblPortName.text = "PortA 2";
		_scrEachControl_TL.Set_Analog( 2 );
		// The analog controls are left reversed: they are toggled only when not already reversed.
		if ( _scrEachControl_TL._bIsReverse == false ) {
			_scrEachControl_TL.Toggle_InputValue();
		}
		// _bUseDigital is cleared before Change_Anlog so the control switches to analog handling,
		// and the slider values 0.2 and 0.8 are set after that.
		_scrEachControl_TL._bUseDigital = false;
		_scrEachControl_TL.Change_Anlog();
		_scrEachControl_TL._UISlUp.value = 0.2f;
		_scrEachControl_TL._UISlDown.value = 0.8f;
		_scrEachControl_TL._nPower = 2;
		_scrEachControl_TL.Change_Power();

		// 오른쪽 회전
		_scrEachControl_TR._UILblPortName.text = "PortA 0";
		_scrEachControl_TR.Set_Analog( 0 );
		if ( _scrEachControl_TR._bIsReverse == false ) {
			_scrEachControl_TR.Toggle_InputValue();
		}
		_scrEachControl_TR._bUseDigital = false;
		_scrEachControl_TR.Change_Anlog();
		_scrEachControl_TR._UISlUp.value = 0.2f;
		_scrEachControl_TR._UISlDown.value = 0.8f;
		_scrEachControl_TR._nPower = 2;
		_scrEachControl_TR.Change_Power();

		//-----------------------------------------------------

		// 전진 
		_scrEachControl_F._UILblPortName.text = "PortA 1";
		_scrEachControl_F.Set_Analog( 1 );
		if ( _scrEachControl_F._bIsReverse == false ) {
			_scrEachControl_F.Toggle_InputValue();
		}
		_scrEachControl_F._bUseDigital = false;
		_scrEachControl_F.Change_Anlog();
		_scrEachControl_F._UISlUp.value = 0.2f;
		_scrEachControl_F._UISlDown.value = 0.8f;
		_scrEachControl_F._nPower = 2;
		_scrEachControl_F.Change_Power();

		// 후진
		_scrEachControl_B._UILblPortName.text = "PortC 3,4";
		// Backward uses the shared C3/C4 code 13, the same one used by Link_Port_C34.
		_scrEachControl_B.Set_Digital( 13 );
		if ( _scrEachControl_B._bIsReverse == true ) {
			_scrEachControl_B.Toggle_InputValue();
		}
		_scrEachControl_B._nPower = 2;
		_scrEachControl_B.Change_Power();
		
		// 좌 
		_scrEachControl_L._UILblPortName.text = "PortC 7";
		_scrEachControl_L.Set_Digital( 17 );
		if ( _scrEachControl_L._bIsReverse == true ) {
			_scrEachControl_L.Toggle_InputValue();
		}
		_scrEachControl_L._nPower = 2;
		_scrEachControl_L.Change_Power();
		
		// 우 
		_scrEachControl_R._UILblPortName.text = "PortC 0";
		_scrEachControl_R.Set_Digital( 10 );
		if ( _scrEachControl_R._bIsReverse == true ) {
			_scrEachControl_R.Toggle_InputValue();
		}
		_scrEachControl_R._nPower = 2;
		_scrEachControl_R.Change_Power();

		//-----------------------------------------------------

		// 상대 모드
		_bIsAbsolute = true;
		// Setting _bIsAbsolute to true and then toggling it leaves the drone in relative mode,
		// with the label showing "1".
		ChangeControlType ();
	}
	/// <summary>
	/// Unlinks all eight direction controls but does not reset their power, reverse or slider
	/// settings.
	/// </summary>
	public void AllClear() {
		// 상승
		_scrEachControl_U.Unlink();
		// 하강 
		_scrEachControl_D.Unlink();
		
		// 왼쪽 회전
		_scrEachControl_TL.Unlink();
		// 오른쪽 회전
		_scrEachControl_TR.Unlink();
		
		// 전진 
		_scrEachControl_F.Unlink();
		// 후진
		_scrEachControl_B.Unlink();
		
		// 좌 
		_scrEachControl_L.Unlink();
		// 우 
		_scrEachControl_R.Unlink();
		
		// 절대 모드
		_bIsAbsolute = false;
		// Setting _bIsAbsolute to false and then toggling it leaves the drone in absolute mode,
		// with the label showing "3".
		ChangeControlType ();
	}
}
