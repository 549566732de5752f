/*
 * Drives a simulated drone from three analog channels and a digital port read from
 * _RobotConnector, or from the keyboard when _bKeyboardMode is set. Each frame, Update calibrates
 * the previous frame's raw readings against a running minimum and maximum, rescales them to
 * 0..1023 and averages them, then loads fresh readings. In keyboard mode, Update_InputKey runs
 * after that and overwrites the averaged and digital values, so the keys take effect. The middle
 * channel sets height, a left/right difference of more than 400 moves the drone sideways, and
 * digital bits 0 and 7 move it back and forward. Update_Control_1 or Update_Control_3 applies
 * these, and Update_UI then mirrors the drone onto map, height and direction widgets.
 */
using UnityEngine;

public class Game_Drone : MonoBehaviour {


	public RobotConnector _RobotConnector;
	public bool _bKeyboardMode = false;
	/// <summary>
	/// Keyboard throttle: W and S change it by 500 per second, clamped to 1..1023, and it replaces
	/// _nAnalog1024_Filter_M in keyboard mode. ResetDron sets it back to 0.
	/// </summary>
	float _fHight = 0;

	public int _nAnalog_L = 512;
	public int _nAnalog_M = 512;
	public int _nAnalog_R = 512;

	/// <summary>
	/// Number of frames each key has been held, reset to 0 on release; the code only tests zero
	/// versus nonzero.
	/// </summary>
	int _nKey_W = 0;
	int _nKey_S = 0;
	int _nKey_A = 0;
	int _nKey_D = 0;
	int _nKey_Up = 0;
	int _nKey_Down = 0;
	int _nKey_Left = 0;
	int _nKey_Right = 0;
	int _nKey_Space = 0;

	public UISprite _sprKey_W;
	public UISprite _sprKey_S;
	public UISprite _sprKey_A;
	public UISprite _sprKey_D;
	public UISprite _sprKey_Up;
	public UISprite _sprKey_Down;
	public UISprite _sprKey_Left;
	public UISprite _sprKey_Right;
	public UISprite _sprKey_Space;


	public bool _bIsControlType1 = false;
	public Transform _trMoveTarget;


	public UILabel _lblControlMode;

	public bool _bDigital_0 = false;
	public bool _bDigital_1 = false;
	public bool _bDigital_2 = false;
	public bool _bDigital_3 = false;
	public bool _bDigital_5 = false;
	public bool _bDigital_6 = false;
	public bool _bDigital_7 = false;

	public int _nAnalog1024_L = 512;
	public int _nAnalog1024_M = 512;
	public int _nAnalog1024_R = 512;
	/// <summary>
	/// One-slot ring buffers, so each average equals the latest converted value. All three share
	/// _nBufferCounter and are divided by the left buffer's length, so they must stay the same
	/// size.
	/// </summary>
	int[] _nAnalog1024_Buffer_L = new int[1];
	int[] _nAnalog1024_Buffer_M = new int[1];
	int[] _nAnalog1024_Buffer_R = new int[1];
	/// <summary>
	/// Averaged 0..1023 values that the control methods read; Update_InputKey overwrites them in
	/// keyboard mode.
	/// </summary>
	public int _nAnalog1024_Filter_L = 512;
	public int _nAnalog1024_Filter_M = 512;
	public int _nAnalog1024_Filter_R = 512;
	/// <summary>
	/// Running calibration per channel: [0] is the lowest raw reading seen and [1] the highest,
	/// both starting at 0.
	/// </summary>
	public int[] _nUseAnalog_L = new int[2];
	public int[] _nUseAnalog_M = new int[2];
	public int[] _nUseAnalog_R = new int[2];

	public float _fAnalogRatio_L;
	public float _fAnalogRatio_M;
	public float _fAnalogRatio_R;

	int _nBufferCounter = 0;



	void Start () {
	
	}
	
	void Update () {

		// These three steps use the raw values Update_InputData stored on the previous frame,
		// because it runs after them.
		Update_IRAnalog_MaxMin();
		Update_IRAnalog_1024Conv();
		Update_IRAnalog_1024NoiseFiltering();


		Update_InputData();
		// Must follow Update_InputData so that, in keyboard mode, key values replace this frame's
		// robot digital bits and averaged channels.
		Update_InputKey();

		if(_bIsControlType1)
		{
			Update_Control_1();
		}
		else
		{
			Update_Control_3();
		}

		Update_UI();
	}

	/// <summary>
	/// Each key sets its sprite to full alpha while held and to 80/255 otherwise. An opposing key
	/// pair acts only when exactly one key is held, so pressing both cancels.
	/// </summary>
	void Update_InputKey()
	{
		if(!_bKeyboardMode)
			return;

		if(Input.GetKey(KeyCode.W))
		{
			_nKey_W++;
			_sprKey_W.alpha = 1;
		}
		else
		{
			_nKey_W = 0;
			_sprKey_W.alpha = 80/255f;
		}

		if(Input.GetKey(KeyCode.S))
		{
			_nKey_S++;
			_sprKey_S.alpha = 1;
		}
		else
		{
			_nKey_S = 0;
			_sprKey_S.alpha = 80/255f;
		}

		if(Input.GetKey(KeyCode.A))
		{
			_nKey_A++;
			_sprKey_A.alpha = 1;
		}
		else
		{
			_nKey_A = 0;
			_sprKey_A.alpha = 80/255f;
		}

		if(Input.GetKey(KeyCode.D))
		{
			_nKey_D++;
			_sprKey_D.alpha = 1;
		}
		else
		{
			_nKey_D = 0;
			_sprKey_D.alpha = 80/255f;
		}

		if(Input.GetKey(KeyCode.UpArrow))
		{
			_nKey_Up++;
			_sprKey_Up.alpha = 1;
		}
		else
		{
			_nKey_Up = 0;
			_sprKey_Up.alpha = 80/255f;
		}

		if(Input.GetKey(KeyCode.DownArrow))
		{
			_nKey_Down++;
			_sprKey_Down.alpha = 1;
		}
		else
		{
			_nKey_Down = 0;
			_sprKey_Down.alpha = 80/255f;
		}

		if(Input.GetKey(KeyCode.RightArrow))
		{
			_nKey_Right++;
			_sprKey_Right.alpha = 1;
		}
		else
		{
			_nKey_Right = 0;
			_sprKey_Right.alpha = 80/255f;
		}

		if(Input.GetKey(KeyCode.LeftArrow))
		{
			_nKey_Left++;
			_sprKey_Left.alpha = 1;
		}
		else
		{
			_nKey_Left = 0;
			_sprKey_Left.alpha = 80/255f;
		}


		if(Input.GetKey(KeyCode.Space))
		{
			_nKey_Space++;
			_sprKey_Space.alpha = 1;
		}
		else
		{
			_nKey_Space = 0;
			_sprKey_Space.alpha = 80/255f;
		}

		// Example: holding W for 0.5 s from 0 raises _fHight to 250, which becomes a height of
		// 2000*250/1024 - 486 ≈ 2.3.
		if(_nKey_W > 0 && _nKey_S == 0)
		{
			_fHight += Time.deltaTime * 500;

			if(_fHight > 1023)
				_fHight = 1023;
		}
		else if(_nKey_W == 0 && _nKey_S > 0)
		{
			_fHight -= Time.deltaTime * 500;

			if(_fHight < 1)
				_fHight = 1;
		}

		_nAnalog1024_Filter_M = (int)_fHight;

		// A and D change the yaw _fCurZ at 250 degrees per second, with no wrap or clamp.
		if(_nKey_A > 0 && _nKey_D == 0)
		{
			_fCurZ -= Time.deltaTime * 250;
		}
		else if(_nKey_A == 0 && _nKey_D > 0)
		{
			_fCurZ += Time.deltaTime * 250;
		}


		// Up sets bit 7 and Down sets bit 0, which the controls read as forward and back. With
		// neither or both held, both bits are cleared.
		if(_nKey_Up > 0 && _nKey_Down == 0)
		{
			_bDigital_0 = false;
			_bDigital_7 = true;
		}
		else if(_nKey_Up == 0 && _nKey_Down > 0)
		{
			_bDigital_0 = true;
			_bDigital_7 = false;
		}
		else
		{
			_bDigital_0 = false;
			_bDigital_7 = false;
		}


		// Writing 1023 and 0 clears the 400 margin the control methods test for sideways motion.
		if(_nKey_Left > 0 && _nKey_Right == 0)
		{
			_nAnalog1024_Filter_L = 1023;
			_nAnalog1024_Filter_R = 0;
		}
		else if(_nKey_Left == 0 && _nKey_Right > 0)
		{
			_nAnalog1024_Filter_L = 0;
			_nAnalog1024_Filter_R = 1023;
		}
		else
		{
			_nAnalog1024_Filter_L = 0;
			_nAnalog1024_Filter_R = 0;
		}
	}
	/// <summary>
	/// Reads ADC channels 0, 1 and 2 as left, middle and right, and reads port C as a string of
	/// '0'/'1' characters, using characters 0–3 and 5–7. _strPortC needs at least 8 characters, or
	/// Substring throws ArgumentOutOfRangeException.
	/// </summary>
	void Update_InputData()
	{
		_nAnalog_L = _RobotConnector._nADC[0];
		_nAnalog_M = _RobotConnector._nADC[1];
		_nAnalog_R = _RobotConnector._nADC[2];


		_bDigital_0 = _RobotConnector._strPortC.Substring(0, 1) == "1" ? true : false;
		_bDigital_1 = _RobotConnector._strPortC.Substring(1, 1) == "1" ? true : false;
		_bDigital_2 = _RobotConnector._strPortC.Substring(2, 1) == "1" ? true : false;
		_bDigital_3 = _RobotConnector._strPortC.Substring(3, 1) == "1" ? true : false;
		_bDigital_5 = _RobotConnector._strPortC.Substring(5, 1) == "1" ? true : false;
		_bDigital_6 = _RobotConnector._strPortC.Substring(6, 1) == "1" ? true : false;
		_bDigital_7 = _RobotConnector._strPortC.Substring(7, 1) == "1" ? true : false;
	}

	/// <summary>
	/// Widens each channel's [min, max] window to include the current raw value; the window never
	/// shrinks. Example: a window of 100..900 gives a ratio of 800/1023*100 ≈ 78.2.
	/// </summary>
	void Update_IRAnalog_MaxMin()
	{
		_nUseAnalog_L[0] = _nUseAnalog_L[0] > _nAnalog_L ? _nAnalog_L : _nUseAnalog_L[0];
		_nUseAnalog_L[1] = _nUseAnalog_L[1] < _nAnalog_L ? _nAnalog_L : _nUseAnalog_L[1];	
		_fAnalogRatio_L = (_nUseAnalog_L[1] - _nUseAnalog_L[0]) / 1023.0f * 100;
		
		_nUseAnalog_M[0] = _nUseAnalog_M[0] > _nAnalog_M ? _nAnalog_M : _nUseAnalog_M[0];
		_nUseAnalog_M[1] = _nUseAnalog_M[1] < _nAnalog_M ? _nAnalog_M : _nUseAnalog_M[1];	
		_fAnalogRatio_M = (_nUseAnalog_M[1] - _nUseAnalog_M[0]) / 1023.0f * 100;


		_nUseAnalog_R[0] = _nUseAnalog_R[0] > _nAnalog_R ? _nAnalog_R : _nUseAnalog_R[0];
		_nUseAnalog_R[1] = _nUseAnalog_R[1] < _nAnalog_R ? _nAnalog_R : _nUseAnalog_R[1];	
		_fAnalogRatio_R = (_nUseAnalog_R[1] - _nUseAnalog_R[0]) / 1023.0f * 100;
	}
	/// <summary>
	/// Rescales the raw value within its window to 0..1023 and rounds. Example: window 100..900 and
	/// raw 300 give 200/800*1023 = 255.75, which rounds to 256.
	/// </summary>
	void Update_IRAnalog_1024Conv()
	{
		_nAnalog1024_L = (int)Mathf.Round((_nAnalog_L - _nUseAnalog_L[0]) / (float)(_nUseAnalog_L[1] - _nUseAnalog_L[0]) * 1023);
		_nAnalog1024_M = (int)Mathf.Round((_nAnalog_M - _nUseAnalog_M[0]) / (float)(_nUseAnalog_M[1] - _nUseAnalog_M[0]) * 1023);
		_nAnalog1024_R = (int)Mathf.Round((_nAnalog_R - _nUseAnalog_R[0]) / (float)(_nUseAnalog_R[1] - _nUseAnalog_R[0]) * 1023);
	}

	void Update_IRAnalog_1024NoiseFiltering()
	{
		// Stores the newest sample at the shared index, then advances the index and wraps it to 0
		// after the last slot.
		_nAnalog1024_Buffer_L[_nBufferCounter] = _nAnalog1024_L;
		_nAnalog1024_Buffer_M[_nBufferCounter] = _nAnalog1024_M;
		_nAnalog1024_Buffer_R[_nBufferCounter] = _nAnalog1024_R;
		_nBufferCounter++;
		if(_nBufferCounter > _nAnalog1024_Buffer_L.Length - 1)
		{
			_nBufferCounter = 0;
		}

		int nTmpSum_L = 0;
		int nTmpSum_M = 0;
		int nTmpSum_R = 0;

		for(int i=0;i<_nAnalog1024_Buffer_L.Length;i++)
		{
			nTmpSum_L += _nAnalog1024_Buffer_L[i]; 
			nTmpSum_M += _nAnalog1024_Buffer_M[i]; 
			nTmpSum_R += _nAnalog1024_Buffer_R[i]; 
		}

		_nAnalog1024_Filter_L = (int)(nTmpSum_L / (float)_nAnalog1024_Buffer_L.Length);
		_nAnalog1024_Filter_M = (int)(nTmpSum_M / (float)_nAnalog1024_Buffer_L.Length);
		_nAnalog1024_Filter_R = (int)(nTmpSum_R / (float)_nAnalog1024_Buffer_L.Length);
	}

	/// <summary>
	/// -486 is what 2000*M/1024 - 486 gives for M = 0; M = 1023 gives about 1512.
	/// </summary>
	public float _fTarget_Hight = -486;
	public float _Cur_Hight = -486;

	public Transform _trDrone;
	public Transform _trInnerDrone;
	public float _fCurLR = 0;
	public float _fCurZ = 0;
	float _fAngLR;
	float _fCurAngLR;
	float _fAngFB;
	float _fCurAngFB;
	float _fSin;
	/// <summary>
	/// Forward/back target; 1079 is the lower end of the 1079..5079 range the controls clamp to.
	/// </summary>
	public float _fCurFB = 1079;

	public Transform _trDronDirection;
	public Transform _trDronHight;
	public Transform _trDronX;
	public Transform _trDronY;

	float _fTarget_Xp;
	float _fTarget_Xm;
	float _fTarget_Yp;
	float _fTarget_Ym;
	float _fTarget_Zp;
	float _fTarget_Zm;
	public Transform _trDirectionTarget;
	public Transform _trDirectionUI;
	public Transform _trDirectionUIOffset;

	/// <summary>
	/// Style 1: sideways and forward/back inputs set per-frame offsets of 700 per second on
	/// _trMoveTarget, and the drone's world x and z ease toward that target, so motion stops when
	/// input stops. Yaw is on _trDrone and tilt on _trInnerDrone.
	/// </summary>
	public void Update_Control_1()
	{
		// Keeps the middle channel at 1 or more, so a zero reading gives a height of about -484.05
		// instead of -486.
		if(_nAnalog1024_Filter_M == 0)
			_nAnalog1024_Filter_M = 1;

		_Cur_Hight = 2000 * _nAnalog1024_Filter_M / 1024f - 486;

		// Hover bob of 0..20, set only while neither W nor S is held; any sideways or forward/back
		// input below sets it to 0.
		if(_nKey_W == 0 && _nKey_S == 0)
			_fSin = (Mathf.Sin(Time.time * 5) + 1) * 10;



		// One side wins only if it exceeds the other by more than 400. Example: L=1023 and R=0
		// give 623 > 0, so the drone moves left and tilts -10 degrees.
		if(_nAnalog1024_Filter_L - 400 > _nAnalog1024_Filter_R)
		{
			_fCurLR = -Time.deltaTime * 700;
			_fAngLR = -10;
			_fSin = 0;
		}
		else if(_nAnalog1024_Filter_R - 400 > _nAnalog1024_Filter_L)
		{
			_fCurLR = Time.deltaTime * 700;
			_fAngLR = 10;
			_fSin = 0;
		}
		else
		{
			_fCurLR = 0;	
			_fAngLR = 0;
		}

		if(_bDigital_0 && !_bDigital_7)
		{
			_fCurFB = -Time.deltaTime * 700;
			_fAngFB = -10;
			_fSin = 0;
		}
		else if(!_bDigital_0 && _bDigital_7)
		{
			_fCurFB = Time.deltaTime * 700;
			_fAngFB = 10;
			_fSin = 0;
		}
		else
		{
			_fCurFB = 0;	
			_fAngFB = 0;
		}

		// Moves y a Time.deltaTime*10 share of the remaining gap toward height plus bob each
		// frame.
		_trDrone.localPosition = new Vector3(_trDrone.localPosition.x, _trDrone.localPosition.y + (_Cur_Hight + _fSin - _trDrone.localPosition.y) * Time.deltaTime * 10, _trDrone.localPosition.z);

		_trMoveTarget.localPosition = new Vector3(_fCurLR, 0, _fCurFB);
		_trDrone.position = new Vector3(_trDrone.position.x + (_trMoveTarget.position.x - _trDrone.position.x) * Time.deltaTime * 10, _trDrone.position.y, _trDrone.position.z + (_trMoveTarget.position.z - _trDrone.position.z) * Time.deltaTime * 10);

		// Keeps the drone within x -2000..2000 and z 1079..5079 after the world-space move.
		if(_trDrone.localPosition.x > 2000)
		{
			_trDrone.localPosition = new Vector3(2000, _trDrone.localPosition.y, _trDrone.localPosition.z);
		}
		else if(_trDrone.localPosition.x < -2000)
		{
			_trDrone.localPosition = new Vector3(-2000, _trDrone.localPosition.y, _trDrone.localPosition.z);
		}

		if(_trDrone.localPosition.z > 5079)
		{
			_trDrone.localPosition = new Vector3(_trDrone.localPosition.x, _trDrone.localPosition.y, 5079);
		}
		else if(_trDrone.localPosition.z < 1079)
		{
			_trDrone.localPosition = new Vector3(_trDrone.localPosition.x, _trDrone.localPosition.y, 1079);
		}


		// Tilt eases toward ±10 or 0 by a Time.deltaTime*5 share per frame.
		_fCurAngLR = _fCurAngLR + (_fAngLR - _fCurAngLR) * Time.deltaTime * 5;
		_fCurAngFB = _fCurAngFB + (_fAngFB - _fCurAngFB) * Time.deltaTime * 5;

		_trDrone.localEulerAngles = new Vector3(0, _fCurZ, 0);
		_trInnerDrone.localEulerAngles = new Vector3(_fCurAngFB, 0, -_fCurAngLR);
		_trDrone.localEulerAngles = new Vector3(0, _trDrone.localEulerAngles.y, 0);

		if(_bDigital_3 && !_bKeyboardMode)
		{
			ResetDron();
		}
	}


	/// <summary>
	/// Style 3: _fCurLR and _fCurFB accumulate at 1000 per second and are clamped, so the drone
	/// holds its place when input stops, and the local position eases toward them. Yaw is on
	/// _trInnerDrone and tilt on _trDrone, which is why Update_UI picks the transform by style.
	/// </summary>
	public void Update_Control_3()
	{
		if(_nAnalog1024_Filter_M == 0)
			_nAnalog1024_Filter_M = 1;


		if(!_bKeyboardMode)
		{
			// Height steps toward the target at 500 per second and bobs only once within 50 of it.
			// Example: going from -486 to a target of 1000 takes a little under 3 s.
			_fTarget_Hight = 2000 * _nAnalog1024_Filter_M / 1024f - 486;

			if(_Cur_Hight - 50 > _fTarget_Hight)
			{
				_Cur_Hight = _Cur_Hight - Time.deltaTime * 500;
			}
			else if(_Cur_Hight + 50 < _fTarget_Hight)
			{
				_Cur_Hight = _Cur_Hight + Time.deltaTime * 500;
			}
			else
			{
				_fSin = (Mathf.Sin(Time.time * 5) + 1) * 10;
			}
		}
		else
		{
			_Cur_Hight = 2000 * _nAnalog1024_Filter_M / 1024f - 486;

			if(_nKey_W == 0 && _nKey_S == 0)
				_fSin = (Mathf.Sin(Time.time * 5) + 1) * 10;
		}



		if(_nAnalog1024_Filter_L - 400 > _nAnalog1024_Filter_R)
		{
			_fCurLR = _fCurLR - Time.deltaTime * 1000;
			_fAngLR = -10;
			_fSin = 0;
		}
		else if(_nAnalog1024_Filter_R - 400 > _nAnalog1024_Filter_L)
		{
			_fCurLR = _fCurLR + Time.deltaTime * 1000;
			_fAngLR = 10;
			_fSin = 0;
		}
		else
		{
			// With no clear side input, the tilt levels out but _fCurLR keeps its value.
			_fAngLR = 0;
		}

		if(_fCurLR > 2000)
		{
			_fCurLR = 2000;
		}
		else if(_fCurLR < -2000)
		{
			_fCurLR = -2000;
		}

		if(_bDigital_0 && !_bDigital_7)
		{
			_fCurFB = _fCurFB - Time.deltaTime * 1000;
			_fAngFB = -10;
			_fSin = 0;
		}
		else if(!_bDigital_0 && _bDigital_7)
		{
			_fCurFB = _fCurFB + Time.deltaTime * 1000;
			_fAngFB = 10;
			_fSin = 0;
		}
		else
		{
			_fAngFB = 0;
		}

		if(_fCurFB > 5079)
		{
			_fCurFB = 5079;
		}
		else if(_fCurFB < 1079)
		{
			_fCurFB = 1079;
		}

		_trDrone.localPosition = new Vector3(
			_trDrone.localPosition.x + (_fCurLR - _trDrone.localPosition.x) * Time.deltaTime * 10,
			_trDrone.localPosition.y + (_Cur_Hight + _fSin - _trDrone.localPosition.y) * Time.deltaTime * 10,
			_trDrone.localPosition.z + (_fCurFB - _trDrone.localPosition.z) * Time.deltaTime * 10);

		_fCurAngLR = _fCurAngLR + (_fAngLR - _fCurAngLR) * Time.deltaTime * 5;
		_fCurAngFB = _fCurAngFB + (_fAngFB - _fCurAngFB) * Time.deltaTime * 5;

		_trInnerDrone.localEulerAngles = new Vector3(0, _fCurZ, 0);
		_trDrone.localEulerAngles = new Vector3(_fCurAngFB, 0, -_fCurAngLR);
		_trInnerDrone.localEulerAngles = new Vector3(0, _trInnerDrone.localEulerAngles.y, 0);


		if(_bDigital_3 && !_bKeyboardMode)
		{
			ResetDron();
		}
	}

	/// <summary>
	/// Toggles between styles 1 and 3, shows the style number in _lblControlMode, then resets the
	/// drone's targets.
	/// </summary>
	public void Change_ControlMode()
	{
		_bIsControlType1 = !_bIsControlType1;

		if(_bIsControlType1)
		{
			_lblControlMode.text = "1";
		}
		else
		{
			_lblControlMode.text = "3";
		}

		ResetDron();
	}

	void Update_UI()
	{	
		if(_bIsControlType1)
		{
			// The compass turns by the negative yaw of whichever transform holds yaw in the
			// current style.
			_trDronDirection.localEulerAngles = new Vector3(0, 0, -_trDrone.localEulerAngles.y);
		}
		else
		{
			_trDronDirection.localEulerAngles = new Vector3(0, 0, -_trInnerDrone.localEulerAngles.y);
		}

		// Height is offset so that y = 528.5 maps to 0. x and z scale by 0.0145, and z is centred
		// on 3079, the middle of 1079..5079, so both map axes span ±29.
		_trDronHight.localPosition = new Vector3(0, (_trDrone.localPosition.y - 528.5f) * 0.02893f, 0);
		_trDronX.localPosition = new Vector3(_trDrone.localPosition.x * 0.0145f, 0, 0);
		_trDronY.localPosition = new Vector3(0, (_trDrone.localPosition.z - 3079) * 0.0145f, 0);


		// The direction arrow reads the keys directly in either mode; each key adds ±50 on one
		// axis, and opposite keys cancel.
		if(Input.GetKey(KeyCode.W))
		{
			_fTarget_Yp = 50;
		}
		else
		{
			_fTarget_Yp = 0;
		}
		
		if(Input.GetKey(KeyCode.S))
		{
			_fTarget_Ym = -50;
		}
		else
		{
			_fTarget_Ym = 0;
		}
		
		if(Input.GetKey(KeyCode.UpArrow))
		{
			_fTarget_Zp = 50;
		}
		else
		{
			_fTarget_Zp = 0;
		}
		
		if(Input.GetKey(KeyCode.DownArrow))
		{
			_fTarget_Zm = -50;
		}
		else
		{
			_fTarget_Zm = 0;
		}
		
		if(Input.GetKey(KeyCode.LeftArrow))
		{ 
			_fTarget_Xp = -50;
		}
		else
		{
			_fTarget_Xp = 0;
		}
		
		if(Input.GetKey(KeyCode.RightArrow))
		{
			_fTarget_Xm = 50;
		}
		else
		{
			_fTarget_Xm = 0;
		}
		
		_trDirectionTarget.localPosition = new Vector3(_fTarget_Xp + _fTarget_Xm, _fTarget_Yp + _fTarget_Ym, _fTarget_Zp + _fTarget_Zm);
		
		// With no key held, the arrow offset is raised by 1000 on y; otherwise it stays at zero.
		if(_trDirectionTarget.localPosition == Vector3.zero)
		{
			_trDirectionUIOffset.localPosition = new Vector3(0, 1000, 0);
		}
		else
		{
			_trDirectionUIOffset.localPosition = Vector3.zero;
		}
		
		_trDirectionUI.LookAt(_trDirectionTarget);
		
		// Turns the arrow with the yaw of whichever transform holds yaw in the current style.
		_trDirectionUIOffset.localEulerAngles = new Vector3(0, (_bIsControlType1 ? _trDrone : _trInnerDrone).localEulerAngles.y, 0);
	}



	/// <summary>
	/// Enables keyboard input and resets the drone, keeping the current control style.
	/// </summary>
	public void Mode_Keyboard()
	{
		_bKeyboardMode = true;
		ResetDron();
	}

	/// <summary>
	/// Normal mode always returns to control style 3, and the mode label shows it.
	/// </summary>
	public void Mode_Normal()
	{
		_bKeyboardMode = false;
		_bIsControlType1 = false;
		_lblControlMode.text = "3";
		ResetDron();
	}

	/// <summary>
	/// Resets the targets and yaw to start values: height -486, forward 1079, centred sideways,
	/// heading 0. Only style 1 moves the transform immediately; in style 3, Update_Control_3 eases
	/// the drone back.
	/// </summary>
	public void ResetDron()
	{
		_fCurLR = 0;
		_Cur_Hight = -486;
		_fCurFB = 1079;
		_fCurZ = 0;
		_fHight = 0;
		if(_bIsControlType1)
		{
			_trDrone.localPosition = new Vector3(0, _trDrone.position.y, _fCurFB);
		}
	}
	
	/// <summary>
	/// Public reset that only calls ResetDron.
	/// </summary>
	public void GameReset()
	{
		ResetDron();
	}
}
