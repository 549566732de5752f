/*
 * Each frame this copies the robot's analog and digital port values. It keeps a 0.5 s visibility
 * timer for each of three AR objects and shows their icons. Two analog inputs step the selection
 * through visible objects, and switch presses on port C act on the selected object: stand colour,
 * fan speed and swing, or a keyed door. Update reads input before the timers, selection and press
 * counters. LateUpdate then applies objects 2 and 3 using counters already advanced this frame.
 */
using UnityEngine;

public class Control_AR : MonoBehaviour 
{
	public RobotConnector _RobotConnector; 

	/// <summary>
	/// Each bool mirrors one character of _strPortC, most significant bit first: bit 0 comes from
	/// index 7 and bit 7 from index 0.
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

	/// <summary>
	/// Press counters go up every frame an input is held and reset to 0 on release, so a value of 1
	/// marks only the first frame of a press.
	/// </summary>
	public int _nPressCheckL;
	public int _nPressCheckM;
	public int _nPressCheckR;
	public int _nPressCheckD0;
	public int _nPressCheckD1;
	public int _nPressCheckD2;
	public int _nPressCheckD3;
	public int _nPressCheckD5;
	public int _nPressCheckD6;
	public int _nPressCheckD7;

	/// <summary>
	/// Start at 512 and are overwritten from _nADC every frame; the selection code treats a reading
	/// below 100 as pressed.
	/// </summary>
	public int _nPortA_0 = 512;
	public int _nPortA_1 = 512;
	public int _nPortA_2 = 512;
	public int _nPortA_3 = 512;
	public int _nPortA_4 = 512;
	public int _nPortA_5 = 512;
	public int _nPortA_6 = 512;
	public int _nPortA_7 = 512;

	/// <summary>
	/// One-based selection: 0 means nothing is selected, and 1 to 3 select objects 0 to 2.
	/// </summary>
	public int			_nCelectObjNum = 0;
	/// <summary>
	/// Seconds until an object counts as gone. The timer is refreshed to 0.5 while the object is
	/// active, so a short tracking loss keeps its icon and selection.
	/// </summary>
	public float[]		_fObjectState = new float[3];

	public GameObject[] _goARObject = new GameObject[3];
	public GameObject[]	_goARIcon = new GameObject[3];
	public UISprite[]	_sprARSelectMark  = new UISprite[3];
	public GameObject[]	_sprARSelectBox  = new GameObject[3];

	// AR_Object_1
	public Material		_matAR01_Stand;

	// AR_Object_2
	public Transform	_trAR02_Fan;
	public Transform	_trAR02_Head;
	public int			_nSpeed;
	public float		_fRotation;
	public bool			_bIsRotation;

	// AR_Object_3
	public Material		_matState;
	public Material		_matKey1;
	public Material		_matKey2;
	public Material		_matKey3;
	public Material		_matKey4;
	public Material		_matKey5;
	public Transform	_trDoor;
	private float		_fCurDoorAng;		
	public bool			_bIsOpen;	
	/// <summary>
	/// Advances only when keys are pressed in the order C3, C5, C2, C6, C1; at 5, C0 can open the
	/// door.
	/// </summary>
	private int			_nKeyNum;
	private bool[]		_bKeyState = new bool[5];

	/// <summary>
	/// Starts the lock looking closed: the state material and all five key materials are red.
	/// </summary>
	void Start () 
	{
		_matState.color = new Color(1.0f,0.0f,0.0f);
		_matKey5.color = new Color(1.0f,0.0f,0.0f);
		_matKey4.color = new Color(1.0f,0.0f,0.0f);
		_matKey3.color = new Color(1.0f,0.0f,0.0f);
		_matKey2.color = new Color(1.0f,0.0f,0.0f);
		_matKey1.color = new Color(1.0f,0.0f,0.0f);
	}

	void Update () 
	{
		Update_InputData();

		Update_ObjectActiveTimer();

		Update_ObjectActiveIcon();

		Update_SelectObject();

		Update_ControlObject();

		Update_ARObj01();
	}

	void LateUpdate()
	{
		LateUpdate_ARObj02();
		LateUpdate_ARObj03();
	}

	void Update_InputData()
	{
		_nPortA_0 = _RobotConnector._nADC[0];
		_nPortA_1 = _RobotConnector._nADC[1];
		_nPortA_2 = _RobotConnector._nADC[2];
		_nPortA_3 = _RobotConnector._nADC[3];
		_nPortA_4 = _RobotConnector._nADC[4];
		_nPortA_5 = _RobotConnector._nADC[5];
		_nPortA_6 = _RobotConnector._nADC[6];
		_nPortA_7 = _RobotConnector._nADC[7];

		// _strPortC must have at least 8 characters and _strPortD at least 5, or Substring throws.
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

	void Update_ObjectActiveTimer()
	{
		// Example: while visible the timer stays at 0.5; at 60 fps it reaches 0 about 30 frames
		// after the object disappears and is then held at 0.
		for(int i = 0; i < _fObjectState.Length; i++)
		{
			if(_goARObject[i].activeInHierarchy)
				_fObjectState[i] = 0.5f;

			_fObjectState[i] -= Time.deltaTime;
			if(_fObjectState[i] < 0.0f)
				_fObjectState[i] = 0.0f;
		}
	}

	void Update_ObjectActiveIcon()
	{
		for(int i = 0; i < _fObjectState.Length; i++)
		{
			if(_fObjectState[i] > 0.0f)
			{
				_goARIcon[i].SetActive( true );
			}
			else
			{
				_goARIcon[i].SetActive( false );
			}
		}
	}

	void Update_SelectObject()
	{
		// Port A2 below 100 counts as held; the selection moves only on the first held frame.
		if( _nPortA_2 < 100 )
			_nPressCheckL++;
		else
			_nPressCheckL = 0;

		if(_nPressCheckL == 1)
		{
			bool bIsChange = false;
			// Wrapping from -1 to Length (3) makes the downward scan consider every object.
			_nCelectObjNum -= 1;
			if(_nCelectObjNum < 0.0f)
				_nCelectObjNum = _fObjectState.Length;

			for(int i = _fObjectState.Length - 1; i >= 0; i--) 
			{
				// Selects the highest visible index at or below the new value minus one and clears
				// every other mark. From 0 the value wraps to 3, so the last visible object is
				// chosen. From 1 it becomes 0, no index qualifies, and the selection falls back to
				// none.
				if(_fObjectState[i] > 0.0f && (_nCelectObjNum - 1) >= i && bIsChange != true)
				{
					bIsChange = true;
					_sprARSelectMark[i].enabled = true;
					_sprARSelectBox[i].SetActive( true );
					_nCelectObjNum = i + 1;
				}else{
					_sprARSelectMark[i].enabled = false;
					_sprARSelectBox[i].SetActive( false );
				}
			}

			if(bIsChange != true)
				_nCelectObjNum = 0;
		}

		if( _nPortA_0 < 100 )
			_nPressCheckR++;
		else
			_nPressCheckR = 0;

		if(_nPressCheckR == 1)
		{
			bool bIsChange = false;

			// Example: from 0 the value becomes 1, so the scan picks the first visible object.
			// From 3 it becomes 4, nothing qualifies, and the selection returns to 0.
			_nCelectObjNum += 1;
			for(int i = 0; i < _fObjectState.Length; i++) 
			{
				if(_fObjectState[i] > 0.0f && (_nCelectObjNum - 1) <= i && bIsChange != true)
				{
					bIsChange = true;
					_sprARSelectMark[i].enabled = true;
					_sprARSelectBox[i].SetActive( true );
					_nCelectObjNum = i + 1;
				}else{
					_sprARSelectMark[i].enabled = false;
					_sprARSelectBox[i].SetActive( false );
				}
			}
			if(bIsChange != true)
				_nCelectObjNum = 0;
		}

		// Drops the selection and hides every mark once the selected object's timer has run out.
		if(_nCelectObjNum != 0)
		{
			if(_fObjectState[_nCelectObjNum - 1] == 0.0f)
			{
				_nCelectObjNum = 0;
				for(int i = 0; i < _fObjectState.Length; i++) 
				{
					_sprARSelectMark[i].enabled = false;
					_sprARSelectBox[i].SetActive( false );
				}
			}
		}
	}

	void Update_ControlObject()
	{
		// Each handler acts when its counter equals 1, so holding a switch triggers only once.
		if( _bPortC_0 == true )
			_nPressCheckD0++;
		else
			_nPressCheckD0 = 0;
		if( _bPortC_1 == true )
			_nPressCheckD1++;
		else
			_nPressCheckD1 = 0;
		if( _bPortC_2 == true )
			_nPressCheckD2++;
		else
			_nPressCheckD2 = 0;
		if( _bPortC_3 == true )
			_nPressCheckD3++;
		else
			_nPressCheckD3 = 0;
		if( _bPortC_5 == true )
			_nPressCheckD5++;
		else
			_nPressCheckD5 = 0;
		if( _bPortC_6 == true )
			_nPressCheckD6++;
		else
			_nPressCheckD6 = 0;
		if( _bPortC_7 == true )
			_nPressCheckD7++;
		else
			_nPressCheckD7 = 0;
	}

	/// <summary>
	/// Switches C0 to C7 (without C4) set the stand material from a pale yellow down through darker
	/// shades to black.
	/// </summary>
	void Update_ARObj01()
	{
		if(_nCelectObjNum == 1)
		{
			if(_nPressCheckD0 == 1)
				_matAR01_Stand.color = new Color(245.0f / 255.0f, 242.0f/255.0f, 133.0f/255.0f);
			if(_nPressCheckD1 == 1)
				_matAR01_Stand.color = new Color(204.0f / 255.0f, 202.0f/255.0f, 110.0f/255.0f);
			if(_nPressCheckD2 == 1)
				_matAR01_Stand.color = new Color(173.0f / 255.0f, 171.0f/255.0f, 94.0f/255.0f);
			if(_nPressCheckD3 == 1)
				_matAR01_Stand.color = new Color(140.0f / 255.0f, 134.0f/255.0f, 76.0f/255.0f);
			if(_nPressCheckD5 == 1)
				_matAR01_Stand.color = new Color(109.0f / 255.0f, 109.0f/255.0f, 59.0f/255.0f);
			if(_nPressCheckD6 == 1)
				_matAR01_Stand.color = new Color(78.0f / 255.0f, 78.0f/255.0f, 44.0f/255.0f);
			if(_nPressCheckD7 == 1)
				_matAR01_Stand.color = new Color(0.0f / 255.0f, 0.0f/255.0f, 0.0f/255.0f);
		}
	}

	void LateUpdate_ARObj02()
	{
		// The fan turns at _nSpeed×200 degrees per second whether or not it is selected; speed 0
		// stops it.
		_trAR02_Fan.Rotate(0.0f, 0.0f, _nSpeed * Time.deltaTime * 200.0f);
		if(_bIsRotation == true)
		{
			// The head swings between -90 and +90 degrees as the sine of a phase that advances at
			// _nSpeed×0.5 per second, so speed 2 gives one full cycle in about 6.3 s.
			_fRotation += Time.deltaTime * _nSpeed * 0.5f;
			_trAR02_Head.localEulerAngles = new Vector3(0.0f,Mathf.Sin(_fRotation) * 90.0f,0.0f);
		}
		if(_nCelectObjNum == 2)
		{
			// C0 toggles the swing; C1 to C7 (without C4) set speed 5 down to 0.
			if(_nPressCheckD0 == 1)	_bIsRotation = !_bIsRotation;
			if(_nPressCheckD1 == 1)	_nSpeed = 5;
			if(_nPressCheckD2 == 1)	_nSpeed = 4;
			if(_nPressCheckD3 == 1)	_nSpeed = 3;
			if(_nPressCheckD5 == 1)	_nSpeed = 2;
			if(_nPressCheckD6 == 1)	_nSpeed = 1;
			if(_nPressCheckD7 == 1)	_nSpeed = 0;
		}
	}

	void LateUpdate_ARObj03()
	{
		// The door angle moves at 100 degrees per second toward 140 when open or 0 when closed,
		// and is clamped at those ends.
		if(_bIsOpen == true)
		{
			if(_fCurDoorAng < 140.0f)
				_fCurDoorAng +=  Time.deltaTime * 100.0f;
			else
				_fCurDoorAng = 140.0f;
		}
		else
		{
			if(_fCurDoorAng > 0.0f)
				_fCurDoorAng -= Time.deltaTime * 100.0f;
			else
				_fCurDoorAng = 0.0f;
		}			
		_trDoor.localEulerAngles = new Vector3(0.0f, 0.0f, _fCurDoorAng);

		if(_nCelectObjNum == 3)
		{
			if(_nPressCheckD0 == 1 && _nKeyNum == 5)
			{
				_bIsOpen = true;
				_matState.color = new Color(0.0f,1.0f,0.0f);
			}
			// Each key press turns its material green. A key pressed out of order still lights up
			// but doesn't advance _nKeyNum.
			if(_nPressCheckD1 == 1)
			{
				_matKey5.color = new Color(0.0f,1.0f,0.0f);
				if(_nKeyNum == 4)
					_nKeyNum = 5;
			}
			if(_nPressCheckD2 == 1)
			{
				_matKey4.color = new Color(0.0f,1.0f,0.0f);
				if(_nKeyNum == 2)
					_nKeyNum = 3;
			}
			if(_nPressCheckD3 == 1)
			{
				_matKey3.color = new Color(0.0f,1.0f,0.0f);
				if(_nKeyNum == 0)
					_nKeyNum = 1;
			}
			if(_nPressCheckD5 == 1)
			{
				_matKey2.color = new Color(0.0f,1.0f,0.0f);
				if(_nKeyNum == 1)
					_nKeyNum = 2;
			}
			if(_nPressCheckD6 == 1)
			{
				_matKey1.color = new Color(0.0f,1.0f,0.0f);
				if(_nKeyNum == 3)
					_nKeyNum = 4;
			}
			// C7 relocks: it closes the door, turns every material red and restarts the sequence
			// at 0.
			if(_nPressCheckD7 == 1)
			{
				_bIsOpen = false;
				_matState.color = new Color(1.0f,0.0f,0.0f);
				_matKey5.color = new Color(1.0f,0.0f,0.0f);
				_matKey4.color = new Color(1.0f,0.0f,0.0f);
				_matKey3.color = new Color(1.0f,0.0f,0.0f);
				_matKey2.color = new Color(1.0f,0.0f,0.0f);
				_matKey1.color = new Color(1.0f,0.0f,0.0f);
				_nKeyNum = 0;
			}
		}
	}
}
