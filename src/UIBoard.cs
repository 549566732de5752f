/*
 * Mirrors a robot's sensor readings on a Unity panel and sends its output commands. Each frame,
 * Update reads the analog and digital values cached on RobotConnector and tracks a min/max window
 * for each of the three IR channels. It then rescales those channels into 0..1023 inside their
 * windows and smooths them with a shared ring buffer. The results move bars, labels, a light and
 * seven AutoMove cubes. UI event handlers set analog-to-digital cut levels, toggle the Port C and
 * Port D LEDs and drive two DC motor sliders, and every output reaches the robot as a three-byte
 * Main.Send call. The LED buffers also mask the matching digital inputs, so a pin driven as an
 * output shows through the LED path instead of its read value.
 */
using UnityEngine;

/// <summary>
/// Every reference below is dereferenced without a null check by Start, Update or the handlers, so
/// each one used there must be assigned before the component runs.
/// </summary>
public class UIBoard : MonoBehaviour {
    
    #region 멤버변수
    /// <summary>
    /// Source of all readings: _nADC needs at least eight entries, _strPortC at least eight
    /// characters and _strPortD at least five, because Update_InputData indexes them directly.
    /// </summary>
    public RobotConnector   _RobotConnector = null;
    /// <summary>
    /// Every output goes through _Main.Send(channel, direction, value); in this class channels 1
    /// and 2 carry the motors, 3 carries Port C and 4 carries Port D.
    /// </summary>
    public Main             _Main = null;
    
    // Analog
    public UISlider         _UISlAnalog_L   = null;
    public UISlider         _UISlAnalog_M   = null;
    public UISlider         _UISlAnalog_R   = null;
    public UISlider         _UISlPortA_3    = null;
    public UISlider         _UISlPortA_4    = null;
    public UISlider         _UISlPortA_5    = null;
    public UISlider         _UISlPortA_6    = null;
    public UISlider         _UISlPortA_7    = null;
    
    // Ratio
    public float _fAnalogRatio_L;
	public float _fAnalogRatio_M;
	public float _fAnalogRatio_R;
	
	/// <summary>
	/// Next write slot in the three smoothing ring buffers; one counter serves all three so they
	/// stay in step, and Change_IRAnalogBuffer resets it whenever the buffers are reallocated.
	/// </summary>
	private int _nBufferCounter;
    
    /// <summary>
    /// Slider whose value sets the smoothing buffer length in Change_IRAnalogBuffer.
    /// </summary>
    public UISlider _scrBufferValue;
    
    // Digital
    public bool _bDigital_1 = false;
    public bool _bDigital_2 = false;
    public bool _bDigital_3 = false;
    public bool _bDigital_4 = false;
    public bool _bDigital_5 = false;
    public bool _bDigital_6 = false;
    public bool _bDigital_7 = false;
    public bool _bDigital_8 = false;
    /// <summary>
    /// Port D inputs D2..D6, decoded from the Port D string and masked the same way by
    /// _b5PortD_Out.
    /// </summary>
    public bool _bPortD_2   = false;
    public bool _bPortD_3   = false;
    public bool _bPortD_4   = false;
    public bool _bPortD_5   = false;
    public bool _bPortD_6   = false; 
    
    // AtoD Convert
    public bool _bConvDigi_0    = false;
    public bool _bConvDigi_1    = false;
    public bool _bConvDigi_2    = false;
    public bool _bConvDigi_3    = false;
    public bool _bConvDigi_4    = false;
    public bool _bConvDigi_5    = false;
    public bool _bConvDigi_6    = false;
    public bool _bConvDigi_7    = false;
	#endregion
	
	#region 멤버변수
	/// <summary>
	/// Raw IR bars, placed at a height of a quarter of the reading.
	/// </summary>
	public Transform    _trAnalog_L = null;
	public Transform    _trAnalog_M = null;
	public Transform    _trAnalog_R = null;
	/// <summary>
	/// Bars for the smoothed, rescaled IR values.
	/// </summary>
	public Transform    _trAnalog1024_L = null;
	public Transform    _trAnalog1024_M = null;
	public Transform    _trAnalog1024_R = null;

	public UILabel      _lblAnalog_L   = null;
	public UILabel      _lblAnalog_M   = null;
	public UILabel      _lblAnalog_R   = null;
	public UILabel      _lblAnalog1024_L = null;
	public UILabel      _lblAnalog1024_M = null;
	public UILabel      _lblAnalog1024_R = null;
	
	/// <summary>
	/// Bars that draw each channel's min/max window.
	/// </summary>
	public Transform    _trUseAnalog_L   = null;
	public Transform    _trUseAnalog_M   = null;
	public Transform    _trUseAnalog_R   = null;
	
	public UILabel      _lblAnalogRatio_L   = null;
	public UILabel      _lblAnalogRatio_M   = null;
	public UILabel      _lblAnalogRatio_R   = null;
	
	/// <summary>
	/// Labels for the left, middle and right cut levels; the Port A cut levels have no label here.
	/// </summary>
	public UILabel      _lblCut_L   = null;
	public UILabel      _lblCut_M   = null;
	public UILabel      _lblCut_R   = null;
	
	/// <summary>
	/// Input indicators; Update_IRDigitalUI switches 4 and 5 together, while Update_LED_Out can
	/// turn either on alone.
	/// </summary>
	public UISprite _UISprDigital_1 = null;
    public UISprite _UISprDigital_2 = null;
    public UISprite _UISprDigital_3 = null;
    public UISprite _UISprDigital_4 = null;
    public UISprite _UISprDigital_5 = null;
    public UISprite _UISprDigital_6 = null;
    public UISprite _UISprDigital_7 = null;
    public UISprite _UISprDigital_8 = null;
    
    // Port D Bar UI
    public UISprite _UISprBar_D2 = null;
    public UISprite _UISprBar_D3 = null;
    public UISprite _UISprBar_D4 = null;
    public UISprite _UISprBar_D5 = null;
    public UISprite _UISprBar_D6 = null;
    
    public UILabel _UIlblOn_D2  = null;
    public UILabel _UIlblOn_D3  = null;
    public UILabel _UIlblOn_D4  = null;
    public UILabel _UIlblOn_D5  = null;
    public UILabel _UIlblOn_D6  = null;
    public UILabel _UIlblOff_D2 = null;
    public UILabel _UIlblOff_D3 = null;
    public UILabel _UIlblOff_D4 = null;
    public UILabel _UIlblOff_D5 = null;
    public UILabel _UIlblOff_D6 = null;

    // Port A Bar UI
    public Transform _trBar_A3 = null;
    public Transform _trBar_A4 = null;
    public Transform _trBar_A5 = null;
    public Transform _trBar_A6 = null;
    public Transform _trBar_A7 = null;

    public UILabel _UIlblValue_A3 = null;
    public UILabel _UIlblValue_A4 = null;
    public UILabel _UIlblValue_A5 = null;
    public UILabel _UIlblValue_A6 = null;
    public UILabel _UIlblValue_A7 = null;
    
    /// <summary>
    /// On/Off label pairs for the eight converted results, in the same order as _bConvDigi_0.._7.
    /// </summary>
    public UILabel _UILblConDigiL_On  = null;
    public UILabel _UILblConDigiM_On  = null;
    public UILabel _UILblConDigiR_On  = null;
    public UILabel _UILblConDigi3_On = null;
    public UILabel _UILblConDigi4_On = null;
    public UILabel _UILblConDigi5_On = null;
    public UILabel _UILblConDigi6_On = null;
    public UILabel _UILblConDigi7_On = null;
    
    public UILabel _UILblConDigiL_Off  = null;
    public UILabel _UILblConDigiM_Off  = null;
    public UILabel _UILblConDigiR_Off  = null;
    public UILabel _UILblConDigi3_Off = null;
    public UILabel _UILblConDigi4_Off = null;
    public UILabel _UILblConDigi5_Off = null;
    public UILabel _UILblConDigi6_Off = null;
    public UILabel _UILblConDigi7_Off = null;
    
    // Dc Motor
    public UISlider     _UISlider_Motor1 = null;
    public UISlider     _UISlider_Motor2 = null;
    public Transform     _trMotorBar1    = null;
    public Transform     _trMotorBar2    = null;
    public UILabel      _lblMotorValue1    = null;
    public UILabel      _lblMotorValue2    = null;
    public int          _nMotor1         = 0;
    public int          _nMotor2         = 0;
    
    // Cube
    public Transform        _trLight = null;
    public AutoMove         _scrCube1 = null;
    public AutoMove         _scrCube2 = null;
    public AutoMove         _scrCube3 = null;
    public AutoMove         _scrCube4 = null;
    public AutoMove         _scrCube5 = null;
    public AutoMove         _scrCube6 = null;
    public AutoMove         _scrCube7 = null;

	#endregion

    #region 멤버변수
    /// <summary>
    /// Per-channel window: index 0 holds the lowest and index 1 the highest reading seen since the
    /// last Reset_MaxMin. Starting from {0,0}, the minimum stays 0 for non-negative readings until
    /// a reset.
    /// </summary>
    public int[]        _nUseAnalog_L = new int[2];
	public int[]        _nUseAnalog_M = new int[2];
	public int[]        _nUseAnalog_R = new int[2];

    // Analogue Buffer
	public int _nAnalog_L = 512;
    public int _nAnalog_M = 512;
    public int _nAnalog_R = 512;
    /// <summary>
    /// IR readings rescaled into their min/max window, before smoothing.
    /// </summary>
    public int _nAnalog1024_L = 512;
	public int _nAnalog1024_M = 512;
	public int _nAnalog1024_R = 512;
	/// <summary>
	/// Smoothing ring buffers; Change_IRAnalogBuffer replaces these one-slot arrays in Start.
	/// </summary>
	private int[] _nAnalog1024_Buffer_L = new int[1];
	private int[] _nAnalog1024_Buffer_M = new int[1];
	private int[] _nAnalog1024_Buffer_R = new int[1];
	
    // Analogue Port A Buffer
	public int _nAnalog1024_Filter_L = 512;
    public int _nAnalog1024_Filter_M = 512;
    public int _nAnalog1024_Filter_R = 512;
    /// <summary>
    /// Raw Port A readings taken from _nADC[3..7].
    /// </summary>
    public int _nPortA_3 = 512;
    public int _nPortA_4 = 512;
    public int _nPortA_5 = 512;
    public int _nPortA_6 = 512;
    public int _nPortA_7 = 512;
    
    // Analogue Convert AtoD
	public int _nCut_L = 512;
    public int _nCut_M = 512;
    public int _nCut_R = 512;
    public int _nCut_A3 = 512;
    public int _nCut_A4 = 512;
    public int _nCut_A5 = 512;
    public int _nCut_A6 = 512;
    public int _nCut_A7 = 512;
    
    // LED Buffer
    public bool[] _b8LED_Out = new bool[8];
    public bool[] _b5PortD_Out = new bool[5];

    // LED UI
    public UISprite[] _UISpr8LED_Out = new UISprite[8];
    public UISprite[] _UISpr5PortD_Out = new UISprite[5];
	#endregion
    /***************************************************************
    - 최초 실행 함수
	****************************************************************/
    void Start() {
    	// Sizes the smoothing buffers from the slider before the first Update, so _scrBufferValue
    	// must be assigned by then.
    	Change_IRAnalogBuffer();
    }
    
	/***************************************************************
    - 업데이트 함수
	****************************************************************/
	void Update() {
		// The display steps run before Update_InputData, so each frame shows the values read in
		// the previous frame; the first frame uses the field defaults.
		Update_IRAnalogueUI();
		// Order matters here: the window is widened first so the rescale sees a reading inside it,
		// the filter then averages that rescaled value, and only then is it drawn.
		Update_IRAnalog_MaxMin();
		Update_IRAnalog_1024Conv();
		Update_IRAnalog_1024NoiseFiltering();
        Update_IRAnalog_1024UI();
        
		// Update_LED_Out runs later in this frame, so an LED that is on keeps its input sprite
		// shown even though its input flag was forced false.
		Update_IRDigitalUI();
		Update_PortDUI();
		Update_PortAUI();
		Control_Light();
		Control_Cube();
		Update_Convert_AtoD();
		
		Update_InputData();
		Update_MotorSlide();
		Update_LED_Out();
	}

    /***************************************************************
    - 입력 값들(데이터) 갱신
	****************************************************************/
    void Update_InputData() {
        // IR Analog
        _nAnalog_L = _RobotConnector._nADC[0];
        _nAnalog_M = _RobotConnector._nADC[1];
        _nAnalog_R = _RobotConnector._nADC[2];
        
        // Port C
        _bDigital_1 = (_RobotConnector._strPortC.Substring(7, 1) == "1") ? true : false;
        _bDigital_2 = (_RobotConnector._strPortC.Substring(6, 1) == "1") ? true : false;
        _bDigital_3 = (_RobotConnector._strPortC.Substring(5, 1) == "1") ? true : false;
        _bDigital_4 = (_RobotConnector._strPortC.Substring(4, 1) == "1") ? true : false;
        _bDigital_5 = (_RobotConnector._strPortC.Substring(3, 1) == "1") ? true : false;
        _bDigital_6 = (_RobotConnector._strPortC.Substring(2, 1) == "1") ? true : false;
        _bDigital_7 = (_RobotConnector._strPortC.Substring(1, 1) == "1") ? true : false;
        _bDigital_8 = (_RobotConnector._strPortC.Substring(0, 1) == "1") ? true : false;
        
        // Port D
        _bPortD_2 = (_RobotConnector._strPortD.Substring(4, 1) == "1") ? true : false;
        _bPortD_3 = (_RobotConnector._strPortD.Substring(3, 1) == "1") ? true : false;
        _bPortD_4 = (_RobotConnector._strPortD.Substring(2, 1) == "1") ? true : false;
        _bPortD_5 = (_RobotConnector._strPortD.Substring(1, 1) == "1") ? true : false;
        _bPortD_6 = (_RobotConnector._strPortD.Substring(0, 1) == "1") ? true : false;
        
        // Port A
        _nPortA_3 = _RobotConnector._nADC[3];
        _nPortA_4 = _RobotConnector._nADC[4];
        _nPortA_5 = _RobotConnector._nADC[5];
        _nPortA_6 = _RobotConnector._nADC[6];
        _nPortA_7 = _RobotConnector._nADC[7];
        
        // LED Port C
        if(_b8LED_Out[0])
        {
            _bDigital_1 = false;
        }
        if(_b8LED_Out[1])
        {
            _bDigital_2 = false;
        }
        if(_b8LED_Out[2])
        {
            _bDigital_3 = false;
        }
        if(_b8LED_Out[3])
        {
            _bDigital_4 = false;
        }
        if(_b8LED_Out[4])
        {
            _bDigital_5 = false;
        }
        if(_b8LED_Out[5])
        {
            _bDigital_6 = false;
        }
        if(_b8LED_Out[6])
        {
            _bDigital_7 = false;
        }
        if(_b8LED_Out[7])
        {
            _bDigital_8 = false;
        }
        
        // LED Port D
        if(_b5PortD_Out[0])
        {
            _bPortD_2 = false;
        }
        if(_b5PortD_Out[1])
        {
            _bPortD_3 = false;
        }
        if(_b5PortD_Out[2])
        {
            _bPortD_4 = false;
        }
        if(_b5PortD_Out[3])
        {
            _bPortD_5 = false;
        }
        if(_b5PortD_Out[4])
        {
            _bPortD_6 = false;
        }
    }
    
    /***************************************************************
    - IR Analog UI를 갱신
	****************************************************************/
	void Update_IRAnalogueUI() {
		// Height is a quarter of the raw reading; for example, 1023 places the bar at 255.75.
		_trAnalog_L.localPosition = new Vector3(0.0f, _nAnalog_L*0.25f, 0.0f);
		_trAnalog_M.localPosition = new Vector3(0.0f, _nAnalog_M*0.25f, 0.0f);
		_trAnalog_R.localPosition = new Vector3(0.0f, _nAnalog_R*0.25f, 0.0f);
		
		// Text 출력
		_lblAnalog_L.text   = _nAnalog_L.ToString();
        _lblAnalog_M.text   = _nAnalog_M.ToString();
        _lblAnalog_R.text   = _nAnalog_R.ToString();
	}

    /***************************************************************
    - IR Digital UI를 갱신
    ****************************************************************/
    void Update_IRDigitalUI() {
        // Each sprite is written only when it differs from its flag.
        if(_bDigital_1 != _UISprDigital_1.enabled)
        {   
            _UISprDigital_1.enabled = _bDigital_1;
        }
        
        if(_bDigital_2 != _UISprDigital_2.enabled)
        {   
            _UISprDigital_2.enabled = _bDigital_2;
        }
        
        if(_bDigital_3 != _UISprDigital_3.enabled)
        {   
            _UISprDigital_3.enabled = _bDigital_3;
        }
        
        // Inputs 4 and 5 share one indicator state: either one being on shows both sprites, and
        // Control_Cube handles cube 4 the same way.
        if(_bDigital_4 || _bDigital_5)
        {   
            _UISprDigital_4.enabled = true;
            _UISprDigital_5.enabled = true;
        }
        else
        {   
            _UISprDigital_4.enabled = false;
            _UISprDigital_5.enabled = false;
        }
        
        if(_bDigital_6 != _UISprDigital_6.enabled)
        {   
            _UISprDigital_6.enabled = _bDigital_6;
        }
        
        if(_bDigital_7 != _UISprDigital_7.enabled)
        {   
            _UISprDigital_7.enabled = _bDigital_7;
        }
        
        if(_bDigital_8 != _UISprDigital_8.enabled)
        {   
            _UISprDigital_8.enabled = _bDigital_8;
        }
    }

    /***************************************************************
    - Port D를 갱신
    ****************************************************************/
    void Update_PortDUI() {
        // The bar and the On label follow the flag and the Off label takes the opposite; nothing
        // is written while the bar already matches.
        if(_bPortD_2 != _UISprBar_D2.enabled)
        {   
            _UISprBar_D2.enabled    = _bPortD_2;
            _UIlblOn_D2.enabled     = _bPortD_2;
            
            if(_bPortD_2) {
                _UIlblOff_D2.enabled     = false;
            }
            else {
                _UIlblOff_D2.enabled     = true;
            }
        }
        
        if(_bPortD_3 != _UISprBar_D3.enabled)
        {   
            _UISprBar_D3.enabled    = _bPortD_3;
            _UIlblOn_D3.enabled     = _bPortD_3;
            
            if(_bPortD_3) {
                _UIlblOff_D3.enabled     = false;
            }
            else {
                _UIlblOff_D3.enabled     = true;
            }
        }
        
        if(_bPortD_4 != _UISprBar_D4.enabled)
        {   
            _UISprBar_D4.enabled    = _bPortD_4;
            _UIlblOn_D4.enabled     = _bPortD_4;
            
            if(_bPortD_4) {
                _UIlblOff_D4.enabled     = false;
            }
            else {
                _UIlblOff_D4.enabled     = true;
            }
        }

        if(_bPortD_5 != _UISprBar_D5.enabled)
        {   
            _UISprBar_D5.enabled    = _bPortD_5;
            _UIlblOn_D5.enabled     = _bPortD_5;
            
            if(_bPortD_5) {
                _UIlblOff_D5.enabled     = false;
            }
            else {
                _UIlblOff_D5.enabled     = true;
            }
        }

        if(_bPortD_6 != _UISprBar_D6.enabled)
        {   
            _UISprBar_D6.enabled    = _bPortD_6;
            _UIlblOn_D6.enabled     = _bPortD_6;
            
            if(_bPortD_6) {
                _UIlblOff_D6.enabled     = false;
            }
            else {
                _UIlblOff_D6.enabled     = true;
            }
        }
    }

    /***************************************************************
    - Port A를 갱신
    ****************************************************************/
    void Update_PortAUI() {
        // Bar UI
        _trBar_A3.localScale = new Vector3( (_nPortA_3 / 1023.0f)*11.8f ,1,1 );
        _trBar_A4.localScale = new Vector3( (_nPortA_4 / 1023.0f)*11.8f ,1,1 );
        _trBar_A5.localScale = new Vector3( (_nPortA_5 / 1023.0f)*11.8f ,1,1 );
        _trBar_A6.localScale = new Vector3( (_nPortA_6 / 1023.0f)*11.8f ,1,1 );
        _trBar_A7.localScale = new Vector3( (_nPortA_7 / 1023.0f)*11.8f ,1,1 );

        // Label UI
        _UIlblValue_A3.text  = _nPortA_3.ToString();
        _UIlblValue_A4.text  = _nPortA_4.ToString();
        _UIlblValue_A5.text  = _nPortA_5.ToString();
        _UIlblValue_A6.text  = _nPortA_6.ToString();
        _UIlblValue_A7.text  = _nPortA_7.ToString();
    }
    
	/***************************************************************
    - 최대/최소 기준을 잡음
    ****************************************************************/
    void Update_IRAnalog_MaxMin() {
    	// Left    		
		_nUseAnalog_L[0] = (_nUseAnalog_L[0] > _nAnalog_L) ? _nAnalog_L : _nUseAnalog_L[0];
		_nUseAnalog_L[1] = (_nUseAnalog_L[1] < _nAnalog_L) ? _nAnalog_L : _nUseAnalog_L[1];
    	
    	// Position
    	_trUseAnalog_L.localPosition = new Vector3(0, (int)(0.254154447f * _nUseAnalog_L[0]) - 130.0f, 0);	
    	
    	// Scale
    	_trUseAnalog_L.localScale = new Vector3(1, (_nUseAnalog_L[1] - _nUseAnalog_L[0]) / 1023.0f, 1);
    	
    	
    	// Ratio
		_fAnalogRatio_L = ((_nUseAnalog_L[1] - _nUseAnalog_L[0])/1023.0f) * 100.0f;
    	_lblAnalogRatio_L.text = string.Format("{0:f0}", _fAnalogRatio_L) + "%";
    	
    	
    	// MIDDLE	
		_nUseAnalog_M[0] = (_nUseAnalog_M[0] > _nAnalog_M) ? _nAnalog_M : _nUseAnalog_M[0];
		_nUseAnalog_M[1] = (_nUseAnalog_M[1] < _nAnalog_M) ? _nAnalog_M : _nUseAnalog_M[1];
    	
    	// Position
    	_trUseAnalog_M.localPosition = new Vector3(0, (int)(0.254154447f * _nUseAnalog_M[0]) - 130.0f, 0);	
    	
    	// Scale
    	_trUseAnalog_M.localScale = new Vector3(1, (_nUseAnalog_M[1] - _nUseAnalog_M[0]) / 1023.0f, 1);
    	
    	
    	// Ratio
		_fAnalogRatio_M = ((_nUseAnalog_M[1] - _nUseAnalog_M[0])/1023.0f) * 100.0f;
    	_lblAnalogRatio_M.text = string.Format("{0:f0}", _fAnalogRatio_M) + "%";
    	
		// Right
		_nUseAnalog_R[0] = (_nUseAnalog_R[0] > _nAnalog_R) ? _nAnalog_R : _nUseAnalog_R[0];
		_nUseAnalog_R[1] = (_nUseAnalog_R[1] < _nAnalog_R) ? _nAnalog_R : _nUseAnalog_R[1];

		// Position
		_trUseAnalog_R.localPosition = new Vector3(0, (int)(0.254154447f * _nUseAnalog_R[0]) - 130.0f, 0);

		// Scale
		_trUseAnalog_R.localScale = new Vector3(1, (_nUseAnalog_R[1] - _nUseAnalog_R[0]) / 1023.0f, 1);

		
		// Ratio
		_fAnalogRatio_R = ((_nUseAnalog_R[1] - _nUseAnalog_R[0])/1023.0f) * 100.0f;
    	_lblAnalogRatio_R.text = string.Format("{0:f0}", _fAnalogRatio_R) + "%";
	}
	
	/***************************************************************
	- Reset Max / Min Range
	****************************************************************/
	public void Reset_MaxMin() {
		// Restores a narrow 502..522 window on all three channels, which widens again as readings
		// fall outside it.
		_nUseAnalog_L[0] = 502;
		_nUseAnalog_L[1] = 522;
		
		_nUseAnalog_M[0] = 502;
		_nUseAnalog_M[1] = 522;
		
		_nUseAnalog_R[0] = 502;
		_nUseAnalog_R[1] = 522;
	}
	
	/***************************************************************
    - IR Analog을 (0~1024) 변환
    ****************************************************************/
    void Update_IRAnalog_1024Conv() {
    	// Maps the reading's place inside its window onto 0..1023 and rounds. For example, a
    	// window of 100..900 with a reading of 300 gives 200/800*1023 = 255.75, stored as 256.
    	// Because the window was widened earlier in the frame, the result stays within 0..1023
    	// whenever the window has nonzero width.
    	_nAnalog1024_L = (int)Mathf.Round((_nAnalog_L - _nUseAnalog_L[0]) / (float)(_nUseAnalog_L[1] - _nUseAnalog_L[0]) * 1023.0f);
		_nAnalog1024_M = (int)Mathf.Round((_nAnalog_M - _nUseAnalog_M[0]) / (float)(_nUseAnalog_M[1] - _nUseAnalog_M[0]) * 1023.0f);
		_nAnalog1024_R = (int)Mathf.Round((_nAnalog_R - _nUseAnalog_R[0]) / (float)(_nUseAnalog_R[1] - _nUseAnalog_R[0]) * 1023.0f);
    }
    
	/***************************************************************
    - IR Analog Buffer 갱신
    ****************************************************************/
    public void Change_IRAnalogBuffer() {
    	// Length is the slider value times 50, truncated, plus one: 0 gives one slot and no
    	// smoothing, 0.5 gives 26 and 1 gives 51. The new arrays start all zero, so the average is
    	// pulled toward 0 until every slot is refilled.
    	_nAnalog1024_Buffer_L  = new int[(int)(_scrBufferValue.value*50)+1];
		_nAnalog1024_Buffer_M  = new int[(int)(_scrBufferValue.value*50)+1];
		_nAnalog1024_Buffer_R  = new int[(int)(_scrBufferValue.value*50)+1];

		// Buffer Counter Reset
		_nBufferCounter = 0;
	}
	
	/***************************************************************
    - IR Analog 1024 잡음 Filtering을 함
    ****************************************************************/
	void Update_IRAnalog_1024NoiseFiltering() {
	    // 버퍼에 쓰기
	    _nAnalog1024_Buffer_L[_nBufferCounter] = _nAnalog1024_L;
		_nAnalog1024_Buffer_M[_nBufferCounter] = _nAnalog1024_M;
		_nAnalog1024_Buffer_R[_nBufferCounter] = _nAnalog1024_R;
		
		// 버퍼 인덱스 증가
		_nBufferCounter++;
		
		// 버퍼범위 나갈시 초기화
		if(_nBufferCounter > (_nAnalog1024_Buffer_L.Length - 1)) {
			_nBufferCounter = 0;
		}
		
		// Filtering
		int nSum_L = 0;
		int nSum_M = 0;
		int nSum_R = 0;
		
		// Sums every slot, including slots not yet rewritten since a resize. The loop uses the
		// left buffer's length for all three because Change_IRAnalogBuffer allocates them with
		// equal lengths.
		for(int i=0;i<_nAnalog1024_Buffer_L.Length;i++) {
			nSum_L = nSum_L + _nAnalog1024_Buffer_L[i];
			nSum_M = nSum_M + _nAnalog1024_Buffer_M[i];
			nSum_R = nSum_R + _nAnalog1024_Buffer_R[i];
		}

		// Buffer 값을 Filtering한 데이터
		_nAnalog1024_Filter_L = (int)((float)nSum_L/_nAnalog1024_Buffer_L.Length);
		_nAnalog1024_Filter_M = (int)((float)nSum_M/_nAnalog1024_Buffer_L.Length);
		_nAnalog1024_Filter_R = (int)((float)nSum_R/_nAnalog1024_Buffer_L.Length);
	}

    /***************************************************************
    - IR Analog (0~1024) 변환 UI값을 갱신
    ****************************************************************/
	void Update_IRAnalog_1024UI() {
		// Same quarter-height mapping as the raw bars, applied to the smoothed values.
		_trAnalog1024_L.localPosition = new Vector3(0.0f, _nAnalog1024_Filter_L*0.25f, 0.0f);
		_trAnalog1024_M.localPosition = new Vector3(0.0f, _nAnalog1024_Filter_M*0.25f, 0.0f);
		_trAnalog1024_R.localPosition = new Vector3(0.0f, _nAnalog1024_Filter_R*0.25f, 0.0f);
		
		_lblAnalog1024_L.text = _nAnalog1024_Filter_L.ToString();
        _lblAnalog1024_M.text = _nAnalog1024_Filter_M.ToString();
        _lblAnalog1024_R.text = _nAnalog1024_Filter_R.ToString();
	}

    /***************************************************************
    - IR Anlaog 적외선 센서 Value에 따라 조명 조정
    ****************************************************************/
	void Control_Light() {
	    // X tilt falls from 40 to 0 as the middle value goes from 0 to 1023. Y turns by (R -
	    // L)/1023*50, so L 1023 with R 0 gives -50, and equal L and R give 0.
	    _trLight.localEulerAngles = new Vector3(40.0f-(_nAnalog1024_Filter_M/1023.0f)*40.0f , (_nAnalog1024_Filter_L/1023.0f)*-50.0f + (_nAnalog1024_Filter_R/1023.0f)*50.0f ,0);
	}

    /***************************************************************
    - IR Digital 적외선 센서 Value에 따라 큐브 조정
    ****************************************************************/
	void Control_Cube() {
	    // Char 1 (P2)
	    if(_bDigital_1) {
	        // Each cube gets a _fPosY of -0.5 while its input is on and 1 while it is off.
	        _scrCube1._fPosY = -0.5f;
	    }
	    else {
	        _scrCube1._fPosY = 1;
	    }
	    
	    // Char 2 (P3)
	    if(_bDigital_2) {
	        _scrCube2._fPosY = -0.5f;
	    }
	    else {
	        _scrCube2._fPosY = 1;
	    }
	    
	    // Char 3 (P4)
	    if(_bDigital_3) {
	        _scrCube3._fPosY = -0.5f;
	    }
	    else {
	        _scrCube3._fPosY = 1;
	    }
	    
	    // Char 4 (P5, P4)
	    if(_bDigital_4 || _bDigital_5) {
	        // Cube 4 follows inputs 4 and 5 together, matching their shared sprites.
	        _scrCube4._fPosY = -0.5f;
	    }
	    else {
	        _scrCube4._fPosY = 1;
	    }
	    
	    // Char 5 (P6)
	    if(_bDigital_6) {
	        _scrCube5._fPosY = -0.5f;
	    }
	    else {
	        _scrCube5._fPosY = 1;
	    }
	    
	    // Char 6 (P7)
	    if(_bDigital_7) {
	        _scrCube6._fPosY = -0.5f;
	    }
	    else {
	        _scrCube6._fPosY = 1;
	    }
	    
	    // Char 7 (P1, P8)
	    if(_bDigital_8) {
	        _scrCube7._fPosY = -0.5f;
	    }
	    else {
	        _scrCube7._fPosY = 1;
	    }
	}

    /***************************************************************
    - AtoD Convert - Analog -> Digital 변환하는 기준을 조절
    - UI 이벤트 함수
    ****************************************************************/
    public void AtoD_CutValue0() {
        // UI handler: the slider value times 1023, rounded, becomes the cut level, so 0.5 gives
        // 511.5, which rounds to 512, and the label shows it.
        _nCut_L = (int)Mathf.Round(_UISlAnalog_L.value * 1023.0f);
        _lblCut_L.text = _nCut_L.ToString();
    }

    public void AtoD_CutValue1() {
        _nCut_M = (int)Mathf.Round(_UISlAnalog_M.value * 1023.0f);
        _lblCut_M.text = _nCut_M.ToString();
    }
    
    public void AtoD_CutValue2() {
        _nCut_R = (int)Mathf.Round(_UISlAnalog_R.value * 1023.0f);
        _lblCut_R.text = _nCut_R.ToString();
    }
    
    /// <summary>
    /// The Port A cut levels are stored without updating any label.
    /// </summary>
    public void AtoD_CutValue3() {
        _nCut_A3 = (int)Mathf.Round(_UISlPortA_3.value * 1023.0f);
    }
    
    public void AtoD_CutValue4() {
        _nCut_A4 = (int)Mathf.Round(_UISlPortA_4.value * 1023.0f);
    }
    
    public void AtoD_CutValue5() {
        _nCut_A5 = (int)Mathf.Round(_UISlPortA_5.value * 1023.0f);
    }
    
    public void AtoD_CutValue6() {
        _nCut_A6 = (int)Mathf.Round(_UISlPortA_6.value * 1023.0f);
    }
    
    public void AtoD_CutValue7() {
        _nCut_A7 = (int)Mathf.Round(_UISlPortA_7.value * 1023.0f);
    }

    /***************************************************************
    - AtoD Convert - Analog -> Digital 변환 연산
    - 입력된 AtoD 값을 이용해 변환된 Digital 데이터 추출
    ****************************************************************/
    void Update_Convert_AtoD() {
        // Analog Left
        if(_nAnalog_L > _nCut_L) {
            // A reading at or below its cut level converts to true and one above it to false; with
            // a cut of 512, 512 gives true and 513 gives false. The comparison uses the raw
            // readings, not the rescaled or smoothed ones.
            _bConvDigi_0 = false;
        }
        else {
            _bConvDigi_0 = true;
        }
        
        // Analog Middle
        if(_nAnalog_M > _nCut_M) {
            _bConvDigi_1 = false;
        }
        else {
            _bConvDigi_1 = true;
        }
        
        // Analog Right
        if(_nAnalog_R > _nCut_R) {
            _bConvDigi_2 = false;
        }
        else {
            _bConvDigi_2 = true;
        }

        // Analog Port A3
        if(_nPortA_3 > _nCut_A3) {
            _bConvDigi_3 = false;
        }
        else {
            _bConvDigi_3 = true;
        }
        
        // Analog Port A4
        if(_nPortA_4 > _nCut_A4) {
            _bConvDigi_4 = false;
        }
        else {
            _bConvDigi_4 = true;
        }
        
        // Analog Port A5
        if(_nPortA_5 > _nCut_A5) {
            _bConvDigi_5 = false;
        }
        else {
            _bConvDigi_5 = true;
        }
        
        // Analog Port A6
        if(_nPortA_6 > _nCut_A6) {
            _bConvDigi_6 = false;
        }
        else {
            _bConvDigi_6 = true;
        }
        
        // Analog Port A7
        if(_nPortA_7 > _nCut_A7) {
            _bConvDigi_7 = false;
        }
        else {
            _bConvDigi_7 = true;
        }
        
        // UI에 출력
        ////// Left
        _UILblConDigiL_On.enabled = _bConvDigi_0;
        // Each On label follows its result and its Off label shows the opposite; unlike the input
        // sprites, these are written every frame.
        if(_bConvDigi_0) {
            _UILblConDigiL_Off.enabled = false;
        }
        else {
            _UILblConDigiL_Off.enabled = true;
        }
        
        ////// Middle
        _UILblConDigiM_On.enabled = _bConvDigi_1;
        if(_bConvDigi_1) {
            _UILblConDigiM_Off.enabled = false;
        }
        else {
            _UILblConDigiM_Off.enabled = true;
        }
        
        ////// Right
        _UILblConDigiR_On.enabled = _bConvDigi_2;
        if(_bConvDigi_2) {
            _UILblConDigiR_Off.enabled = false;
        }
        else {
            _UILblConDigiR_Off.enabled = true;
        }
        
        ////// Port A3
        _UILblConDigi3_On.enabled = _bConvDigi_3;
        if(_bConvDigi_3) {
            _UILblConDigi3_Off.enabled = false;
        }
        else {
            _UILblConDigi3_Off.enabled = true;
        }
        
        ////// Port A4
        _UILblConDigi4_On.enabled = _bConvDigi_4;
        if(_bConvDigi_4) {
            _UILblConDigi4_Off.enabled = false;
        }
        else {
            _UILblConDigi4_Off.enabled = true;
        }
        
        ////// Port A5
        _UILblConDigi5_On.enabled = _bConvDigi_5;
        if(_bConvDigi_5) {
            _UILblConDigi5_Off.enabled = false;
        }
        else {
            _UILblConDigi5_Off.enabled = true;
        }
        
        ////// Port A6
        _UILblConDigi6_On.enabled = _bConvDigi_6;
        if(_bConvDigi_6) {
            _UILblConDigi6_Off.enabled = false;
        }
        else {
            _UILblConDigi6_Off.enabled = true;
        }
        
        ////// Port A7
        _UILblConDigi7_On.enabled = _bConvDigi_7;
        if(_bConvDigi_7) {
            _UILblConDigi7_Off.enabled = false;
        }
        else {
            _UILblConDigi7_Off.enabled = true;
        }                        
    }
    
    /***************************************************************
    - LED 출력
    - Port C 중 하나라도 출력이 됐을 경우 Digital UI 변경
    ****************************************************************/
    void Update_LED_Out() {
        // Forces an input sprite on while its LED output is on. It never turns a sprite off, so
        // Update_IRDigitalUI's result stands for LEDs that are off.
        if(_b8LED_Out[0]) {
            _UISprDigital_1.enabled = true;
        }
        if(_b8LED_Out[1]) {
            _UISprDigital_2.enabled = true;
        }
        if(_b8LED_Out[2]) {
            _UISprDigital_3.enabled = true;
        }
        if(_b8LED_Out[3]) {
            _UISprDigital_4.enabled = true;
        }
        if(_b8LED_Out[4]) {
            _UISprDigital_5.enabled = true;
        }
        if(_b8LED_Out[5]) {
            _UISprDigital_6.enabled = true;
        }
        if(_b8LED_Out[6]) {
            _UISprDigital_7.enabled = true;
        }
        if(_b8LED_Out[7]) {
            _UISprDigital_8.enabled = true;
        }
    }
    
    /***************************************************************
    - DC모터 슬라이드바
    ****************************************************************/
    void Update_MotorSlide() {
        // Value
        _nMotor1 = (int)Mathf.Round((_UISlider_Motor1.value - 0.5f) * 200.0f);
		// Slider values of 0..1 map to -100..100 around the centre: 0.5 gives 0, 0.25 gives -50
		// and 1 gives 100.
		_nMotor2 = (int)Mathf.Round((_UISlider_Motor2.value - 0.5f) * 200.0f);
		
		// Bar
		_trMotorBar1.localScale = new Vector3(_nMotor1 * 0.01f, 1, 1);
		// The bar's x scale runs from -1 to 1, and negative values flip the bar.
		_trMotorBar2.localScale = new Vector3(_nMotor2 * 0.01f, 1, 1);
		
		// Label
		_lblMotorValue1.text = _nMotor1.ToString();
		_lblMotorValue2.text = _nMotor2.ToString();
    }
    
    /***************************************************************
    - DC모터 Reset
    ****************************************************************/
    public void Reset_DCMotor1() {
        // Centres the slider and schedules the zero-speed command through the same delayed path a
        // slider change uses.
        _UISlider_Motor1.value = 0.5f;
        Change_DC_Moter1();
    }
    public void Reset_DCMotor2() {
        _UISlider_Motor2.value = 0.5f;
        Change_DC_Moter2();
    }
    
    /***************************************************************
    - LED 버퍼 갱신
    - UI 이벤트 함수
    ****************************************************************/
    public void LED0_Out() {
        // Each LED handler flips its buffer entry, shows it on its sprite and sends it. Port C
        // sends pin numbers equal to the index plus one, from 1 to 8.
        _b8LED_Out[0] = !_b8LED_Out[0];
        _UISpr8LED_Out[0].enabled = _b8LED_Out[0];
        
        Output_PortC(_b8LED_Out[0], 1);
    }
    
    public void LED1_Out() {
        _b8LED_Out[1] = !_b8LED_Out[1];
        _UISpr8LED_Out[1].enabled = _b8LED_Out[1];
        
        Output_PortC(_b8LED_Out[1], 2);
    }
    
    public void LED2_Out() {
        _b8LED_Out[2] = !_b8LED_Out[2];
        _UISpr8LED_Out[2].enabled = _b8LED_Out[2];
        
        Output_PortC(_b8LED_Out[2], 3);
    }
    
    public void LED3_Out() {
        _b8LED_Out[3] = !_b8LED_Out[3];
        _UISpr8LED_Out[3].enabled = _b8LED_Out[3];
        
        Output_PortC(_b8LED_Out[3], 4);
    }
    
    public void LED4_Out() {
        _b8LED_Out[4] = !_b8LED_Out[4];
        _UISpr8LED_Out[4].enabled = _b8LED_Out[4];
        
        Output_PortC(_b8LED_Out[4], 5);
    }
    
    public void LED5_Out() {
        _b8LED_Out[5] = !_b8LED_Out[5];
        _UISpr8LED_Out[5].enabled = _b8LED_Out[5];
        
        Output_PortC(_b8LED_Out[5], 6);
    }
    
    public void LED6_Out() {
        _b8LED_Out[6] = !_b8LED_Out[6];
        _UISpr8LED_Out[6].enabled = _b8LED_Out[6];
        
        Output_PortC(_b8LED_Out[6], 7);
    }
    
    public void LED7_Out() {
        _b8LED_Out[7] = !_b8LED_Out[7];
        _UISpr8LED_Out[7].enabled = _b8LED_Out[7];
        
        Output_PortC(_b8LED_Out[7], 8);
    }
    
    public void LEDPortD2_Out() {
        // The Port D handlers send pin numbers 3..7 for D2..D6, one more than each pin's suffix.
        _b5PortD_Out[0] = !_b5PortD_Out[0];
        _UISpr5PortD_Out[0].enabled = _b5PortD_Out[0];
        
        Output_PortD(_b5PortD_Out[0], 3);
    }
    
    public void LEDPortD3_Out() {
        _b5PortD_Out[1] = !_b5PortD_Out[1];
        _UISpr5PortD_Out[1].enabled = _b5PortD_Out[1];
        
        Output_PortD(_b5PortD_Out[1], 4);
    }
    
    public void LEDPortD4_Out() {
        _b5PortD_Out[2] = !_b5PortD_Out[2];
        _UISpr5PortD_Out[2].enabled = _b5PortD_Out[2];
        
        Output_PortD(_b5PortD_Out[2], 5);
    }
    
    public void LEDPortD5_Out() {
        _b5PortD_Out[3] = !_b5PortD_Out[3];
        _UISpr5PortD_Out[3].enabled = _b5PortD_Out[3];
        
        Output_PortD(_b5PortD_Out[3], 6);
    }
    
    public void LEDPortD6_Out() {
        _b5PortD_Out[4] = !_b5PortD_Out[4];
        _UISpr5PortD_Out[4].enabled = _b5PortD_Out[4];
        
        Output_PortD(_b5PortD_Out[4], 7);
    }    
    
    /***************************************************************
    - DC Motor - 슬라이드바 변할 경우 갱신
    ****************************************************************/
    public void Change_DC_Moter1()
    {   
       // Sends after 0.1 s. DC_Moter1 reads _nMotor1 when it fires, so it sends whatever
       // Update_MotorSlide has computed by then. Invoke finds the method by name, so this string
       // must change with any rename.
       Invoke("DC_Moter1", 0.1f);
    }
    
    public void Change_DC_Moter2()
    {
       Invoke("DC_Moter2", 0.1f);
    }
    
    /***************************************************************
    - DC Motor - 전송
    ****************************************************************/
    void DC_Moter1() {
        // Direction 3 with speed 0 for a value of 0, direction 2 with the magnitude for a negative
        // value, and direction 1 for a positive one; for example, -40 sends (1, 2, 40). With the
        // slider in 0..1 the magnitude is at most 100, which fits a byte.
        int nDirection = 3;
        int nSpeed = 0;
        if( _nMotor1 < 0 ) {
            nDirection = 2;
            nSpeed = _nMotor1 * -1;
        }
        else if( _nMotor1 > 0 ){
            nDirection = 1;
            nSpeed = _nMotor1;
        }
        
        _Main.Send(1,  (byte)nDirection,  (byte)nSpeed);
    }
    
    void DC_Moter2() {
        // Same mapping for motor 2, sent on channel 2.
        int nDirection = 3;
        int nSpeed = 0;
        if( _nMotor2 < 0 ) {
            nDirection = 2;
            nSpeed = _nMotor2 * -1;
        }
        else if( _nMotor2 > 0 ) {
            nDirection = 1;
            nSpeed = _nMotor2;
        }
        
        _Main.Send(2,  (byte)nDirection,  (byte)nSpeed);
    }

    /***************************************************************
    - LED - Port C 출력
    ****************************************************************/
    void Output_PortC(bool p_Value, int p_Number) {
        // Sends direction 2 while the LED state is on and 1 while it is off, with the pin number
        // as the value.
        int nDirection = 1;
        if(p_Value) {
            nDirection = 2;
        }
        
        _Main.Send(3,  (byte)nDirection,  (byte)p_Number);
    }
    
    /***************************************************************
    - LED - Port D 출력
    ****************************************************************/
    void Output_PortD(bool p_Value, int p_Number) {
        // Same encoding for Port D, sent on channel 4.
        int nDirection = 1;
        if(p_Value) {
            nDirection = 2;
        }
        
        _Main.Send(4,  (byte)nDirection,  (byte)p_Number);
    }

    /***************************************************************
    - 모든 출력 초기화
    ****************************************************************/
    public void OutputAllReset(bool p_OutputMode) {
        // true sends direction 2 to every Port C and Port D pin, and false sends 1.
        int nDirection = 0;
        if(p_OutputMode) {
            nDirection = 2;
        }
        else {
            nDirection = 1;
        }
        
        // DC 모터 정지
        _Main.Send(1, 3, 0);
        // Both motors get direction 3 with speed 0 at once, the same command DC_Moter1/2 send for
        // a zero value.
        _Main.Send(2, 3, 0);
        
        // Port C
        _Main.Send(3, (byte)nDirection, 1);
        // Uses Port C pins 1..8 and Port D pins 3..7, the same numbers the LED handlers send.
        _Main.Send(3, (byte)nDirection, 2);
        _Main.Send(3, (byte)nDirection, 3);
        _Main.Send(3, (byte)nDirection, 4);
        _Main.Send(3, (byte)nDirection, 5);
        _Main.Send(3, (byte)nDirection, 6);
        _Main.Send(3, (byte)nDirection, 7);
        _Main.Send(3, (byte)nDirection, 8);
        
        // Port D
        _Main.Send(4, (byte)nDirection, 3);
        _Main.Send(4, (byte)nDirection, 4);
        _Main.Send(4, (byte)nDirection, 5);
        _Main.Send(4, (byte)nDirection, 6);
        _Main.Send(4, (byte)nDirection, 7);
        
        // DC Moter Reset
        Reset_DCMotor1();
        // The slider resets also schedule a second stop command for each motor, 0.1 s later,
        // through Change_DC_Moter1/2.
        Reset_DCMotor2();
        
        // Port C
        _UISpr8LED_Out[0].enabled = false;
        // The local LED buffers and sprites are cleared whatever p_OutputMode was, so the next
        // toggle of any LED sets it on and sends direction 2.
        _b8LED_Out[0] = false;
        _UISpr8LED_Out[1].enabled = false;
        _b8LED_Out[1] = false;
        _UISpr8LED_Out[2].enabled = false;
        _b8LED_Out[2] = false;
        _UISpr8LED_Out[3].enabled = false;
        _b8LED_Out[3] = false;
        _UISpr8LED_Out[4].enabled = false;
        _b8LED_Out[4] = false;
        _UISpr8LED_Out[5].enabled = false;
        _b8LED_Out[5] = false;
        _UISpr8LED_Out[6].enabled = false;
        _b8LED_Out[6] = false;
        _UISpr8LED_Out[7].enabled = false;
        _b8LED_Out[7] = false;
        
        // Port D
        _UISpr5PortD_Out[0].enabled = false;
        _b5PortD_Out[0] = false;
        _UISpr5PortD_Out[1].enabled = false;
        _b5PortD_Out[1] = false;
        _UISpr5PortD_Out[2].enabled = false;
        _b5PortD_Out[2] = false;
        _UISpr5PortD_Out[3].enabled = false;
        _b5PortD_Out[3] = false;
        _UISpr5PortD_Out[4].enabled = false;
        _b5PortD_Out[4] = false;
    }
}
