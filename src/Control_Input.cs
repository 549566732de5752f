/*
 * Lets the user build a scene on a grid of board cells and switches the scene between edit and
 * play. Clicking a cell makes it current, and buttons or a held Space key either build a block in
 * it (cube, cylinder, slashed cube) or move one of the single shared props (base board, drone,
 * bowling pins, ball) onto it. Start_Edit flips _bIsStart between play (Set_CodingPlay) and edit
 * (Set_EditMode), which resets props to their saved spots. Each frame Update rotates the camera
 * rig on drag, steps the zoom and reads Space and the arrow keys. The Show*InputBox methods raise
 * a setting flag that freezes camera input until HideInputBox clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Control_Input : MonoBehaviour {

	
	/// <summary>
	/// True means play mode; it begins true, so dragging, zooming and the Space-key item panel stay
	/// off until Start_Edit flips it.
	/// </summary>
	public bool _bIsStart = true;
	public Main _Main;
	public Control_Drone _Control_Drone;
	public UISprite _UISprStartIcon;
	public Transform _trCameraOuter;
	public Auto_CamPosition _Auto_CamPosition;
	public Auto_CamZoom _Auto_CamZoom;
	public Transform _trBaseBoard;

	// BG Btn
	public GameObject _goGroundBtns;
	public GameObject _goGroundObject;
	public GameObject _goGround;
	/// <summary>
	/// One script per grid cell; OnOff_BGCell and Change_BGCellspr walk every element, so every
	/// slot must be assigned.
	/// </summary>
	public Each_BGCell[] _scrBG_Cell = new Each_BGCell[100];

	public GameObject _goBGSelectEffect;

	/// <summary>
	/// The remembered object type, height and rotation; with Space held, ClickBG stamps them onto
	/// the next clicked cell, copying the cell clicked before.
	/// </summary>
	public EObject _eSelObject;
	public int _nSelObjectHight = 0;
	public float _nSelObjectRotation = 0;
	public Each_BGCell _curScrBG_Cell;

	// SelectItem UI
	public GameObject[] _goSelectItemUI = new GameObject[8];
	public UILabel _lblCubeHight;
	public UILabel _lblCylinderHight;
	public UILabel _lblCubeSlashHight;

	// Drag Screen
	public bool _bIsDrag = false;
	public float _fClickX;
	public float _fClickY;
	public float _fDistanceX;
	public float _fDistanceY;
	public float _fCurCamX;
	public float _fCurCamY;

	public Transform _trGrpObject;

	public GameObject _goObj_Cube;
	public GameObject _goObj_Cylinder;
	public GameObject _goObj_CubeSlash;

	#region Drone
	public GameObject _goBtnCamMode;
	public ECAMMODE _curCamMode = ECAMMODE.FIX;
	public UILabel _lblCamModeNumber;

	/// <summary>
	/// These _bIs* prop flags become true when Put_Object places the prop; nothing in this file
	/// sets them back to false.
	/// </summary>
	public bool _bIsDrone;
	public GameObject _goDrone;
	public Transform _trDroneTail;
	public Transform _trDroneTail3;
	/// <summary>
	/// World position recorded by Put_Object and restored by Reset_DronePosition.
	/// </summary>
	public Vector3 _v3PosDrone;
	public Each_BGCell _selScrDrone;
	#endregion

	#region BaseBoard
	public bool _bIsBoard;
	public GameObject _goUIBaseBoard;
	public Each_BGCell _selScrBaseBoard;
	#endregion

	#region Ball
	public bool _bIsBall;
	public GameObject _goBall;
	public Rigidbody _rbBall;
	public Each_BGCell _selScrBall;
	public Vector3 _v3PosBall;
	#endregion

	#region BowlingPin
	public bool _bIsBowlingPin;
	public GameObject _goGrpBowlingPin;
	public Transform[] _trBowlingPin = new Transform[10];
	public Rigidbody[] _rbBowlingPin = new Rigidbody[10];
	public Each_BGCell _selScrBowlingPin;
	public Vector3 _v3PosBowlingPin;
	#endregion
	// Setting
	#region Input Setting
	public bool _bIsBaseBoardSetting;
	public GameObject _goBtnBaseBoardSetting;
	public GameObject _goControl_Input_BaseBoard;

	public bool _bIsDroneSetting;
	public GameObject _goBtnDroneSetting;
	public GameObject _goControl_Input_Drone;

	public bool _bIsBallSetting;
	public GameObject _goBtnBallSetting;
	public GameObject _goControl_Input_Ball;
	#endregion
	/// <summary>
	/// HideInputBox runs before the three SetActive(false) calls below, so the board UI, drone and
	/// ball end up hidden even if their flags are already set; the pin group is left as
	/// HideInputBox leaves it.
	/// </summary>
	void Start(){
		_goBtnBaseBoardSetting.SetActive(false);
		_goBtnDroneSetting.SetActive(false);
		_goBtnBallSetting.SetActive(false);
		HideInputBox();
		_goUIBaseBoard.SetActive(false);
		_goDrone.SetActive(false);
		_goBall.SetActive(false);

		_goBtnCamMode.SetActive(false);
	}

	/// <summary>
	/// Cycles FIX to TRACE3 to TRACE1 and back to FIX, and only once a drone is placed; the label
	/// shows the trace number and is cleared for FIX. ZOOM, set by Set_EditMode, matches no branch
	/// and is left unchanged.
	/// </summary>
	public void Rotate_CamMode(){
		if(_bIsDrone == false)
			return;

		if(_curCamMode == ECAMMODE.FIX){
			Change_CamMode(ECAMMODE.TRACE3);
			_lblCamModeNumber.text = "3";
		}else if(_curCamMode == ECAMMODE.TRACE3){
			Change_CamMode(ECAMMODE.TRACE1);
			_lblCamModeNumber.text = "1";
		}else if(_curCamMode == ECAMMODE.TRACE1){
			Change_CamMode(ECAMMODE.FIX);
			_lblCamModeNumber.text = string.Empty;
		}
	}
	/// <summary>
	/// Only the two trace modes retarget the zoom script, to the drone's tail transforms; FIX and
	/// ZOOM just record the mode and leave _trTarget as it was.
	/// </summary>
	public void Change_CamMode(ECAMMODE p_CamMode){
		_curCamMode = p_CamMode;
		if(_curCamMode == ECAMMODE.TRACE1)
			_Auto_CamZoom._trTarget = _trDroneTail;
		else if(_curCamMode == ECAMMODE.TRACE3)
			_Auto_CamZoom._trTarget = _trDroneTail3;
	}

	#region Play Mode
	/// <summary>
	/// Play mode: hides the grid buttons, moves the camera to (500,160,500) at a 15 degree tilt,
	/// shows the run-time input panel for each placed prop and hides the setting buttons.
	/// </summary>
	public void Set_CodingPlay(){
		_goGroundBtns.SetActive(false);
		_goGround.SetActive(true);
		_Auto_CamPosition.Set_Destination(new Vector3(500,160,500),7);
		_Auto_CamPosition.Set_Angle(new Vector3(15,0,0),7);

		_trBaseBoard.localEulerAngles = Vector3.zero;

		_bIsDrag = false;

		if(_bIsDrone)
			_goBtnCamMode.SetActive(true);

		if(_bIsBoard)
			_goControl_Input_BaseBoard.SetActive(true);
		if(_bIsDrone)
			_goControl_Input_Drone.SetActive(true);
		if(_bIsBall)
			_goControl_Input_Ball.SetActive(true);

		_goBtnBaseBoardSetting.SetActive(false);
		_goBtnDroneSetting.SetActive(false);
		_goBtnBallSetting.SetActive(false);
		HideInputBox();

		_goUIBaseBoard.SetActive(false);

		// Back to FIX so Update_Zoom, which holds _fPosZ at -1000 only while in play and in FIX,
		// takes over the zoom.
		Change_CamMode(ECAMMODE.FIX);
		_lblCamModeNumber.text = string.Empty;
	}
	#endregion
	#region Edit Mode
	/// <summary>
	/// Edit mode: shows the grid buttons, moves the camera to (500,100,500) at a 70 degree tilt,
	/// re-enables every cell's collider, shows the setting buttons for placed props and returns
	/// drone, pins and ball to their saved start.
	/// </summary>
	public void Set_EditMode(){
		_goGroundBtns.SetActive(true);
		_goGround.SetActive(false);
		_Auto_CamPosition.Set_Destination(new Vector3(500,100,500),7);
		_Auto_CamPosition.Set_Angle(new Vector3(70,0,0),7);

		_trBaseBoard.localEulerAngles = Vector3.zero;

		OnOff_BGCell(true);

		_bIsDrag = false;

		_goBtnCamMode.SetActive(false);

		_goControl_Input_BaseBoard.SetActive(false);
		_goControl_Input_Drone.SetActive(false);
		_goControl_Input_Ball.SetActive(false);


		if(_bIsBoard)
			_goBtnBaseBoardSetting.SetActive(true);
		if(_bIsDrone)
			_goBtnDroneSetting.SetActive(true);
		if(_bIsBall)
			_goBtnBallSetting.SetActive(true);


		Change_CamMode(ECAMMODE.ZOOM);

		if(_bIsBoard)
			_goUIBaseBoard.SetActive(true);

		if(_bIsDrone)
			Reset_DronePosition();
		if(_bIsBowlingPin)
			Reset_BowlingPinPosition();
		if(_bIsBall)
			Reset_BallPosition();
	}

	/// <summary>
	/// Velocities are zeroed before the teleport so motion from the play run does not carry into
	/// the restored pose.
	/// </summary>
	void Reset_DronePosition(){
		_Control_Drone._rbDrone.angularVelocity = Vector3.zero;
		_Control_Drone._rbDrone.velocity = Vector3.zero;
		_goDrone.transform.position = _v3PosDrone;
		_goDrone.transform.localEulerAngles = Vector3.zero;
	}
	/// <summary>
	/// Lays the ten pins out relative to the pin group in rows of 1, 2, 3 and 4, rows 15 apart in z
	/// and pins 18 apart in x; e.g. the back row sits at x -27, -9, 9, 27 and z 15. Every pin gets
	/// the same (-90,0,0) local rotation.
	/// </summary>
	public void Reset_BowlingPinPosition(){
		for(int i=0;i<10;i++){
			_rbBowlingPin[i].angularVelocity = Vector3.zero;
			_rbBowlingPin[i].velocity = Vector3.zero;
			_trBowlingPin[i].localEulerAngles = new Vector3(-90,0,0);
		}
		_trBowlingPin[0].localPosition = new Vector3(0,0,-30);
		_trBowlingPin[1].localPosition = new Vector3(-9,0,-15);
		_trBowlingPin[2].localPosition = new Vector3(9,0,-15);
		_trBowlingPin[3].localPosition = new Vector3(-18,0,0);
		_trBowlingPin[4].localPosition = new Vector3(0,0,0);
		_trBowlingPin[5].localPosition = new Vector3(18,0,0);
		_trBowlingPin[6].localPosition = new Vector3(-27,0,15);
		_trBowlingPin[7].localPosition = new Vector3(-9,0,15);
		_trBowlingPin[8].localPosition = new Vector3(9,0,15);
		_trBowlingPin[9].localPosition = new Vector3(27,0,15);
	}
	void Reset_BallPosition(){
		_rbBall.angularVelocity = Vector3.zero;
		_rbBall.velocity = Vector3.zero;
		_goBall.transform.position = _v3PosBall;
		_goBall.transform.localEulerAngles = Vector3.zero;
	}
	#endregion

	#region BG Cell
	/// <summary>
	/// Makes the clicked cell current and moves the highlight onto it. With Space held it stamps
	/// the remembered object onto the cell; otherwise it adopts the cell's object type. Either way
	/// the remembered height and rotation are then read back from the cell, so the next Space-click
	/// copies this cell.
	/// </summary>
	public void ClickBG(int p_Num,Transform p_Transform,Each_BGCell p_Scr){
		Open_BGCellItemUI();

		_goBGSelectEffect.transform.position = p_Transform.position;

		_curScrBG_Cell = p_Scr;

		Hide_AllItemUI();

		// Example: after selecting a cube at level 3, holding Space and clicking another cell
		// takes the default branch, builds a cube there, then sets level 3 and the remembered
		// rotation.
		if(Input.GetKey(KeyCode.Space)){
			switch(_eSelObject){
			case EObject.BOARD:
				Put_Object(_eSelObject);
				break;
			case EObject.DRONE:
				Put_Object(_eSelObject);
				break;
			case EObject.BOWLINGPIN:
				Put_Object(_eSelObject);
				// Pins also take the remembered rotation; the other props do not.
				_curScrBG_Cell.Set_Rotation(_nSelObjectRotation);
				break;
			case EObject.BALL:
				Put_Object(_eSelObject);
				break;
			default:
				// Create_Object sees Space held and so skips its reset to level 1; Set_Hight then
				// applies the remembered height.
				Create_Object(_eSelObject);
				_curScrBG_Cell.Set_Hight(_nSelObjectHight);
				_curScrBG_Cell.Set_Rotation(_nSelObjectRotation);
				break;
			}
			ShowSelItemUI();
		}else{
			_eSelObject = _curScrBG_Cell._eCurObject;
		}

		_nSelObjectHight = _curScrBG_Cell._nLevel;
		_nSelObjectRotation = _curScrBG_Cell._fRotation;
	}
	/// <summary>
	/// Turns every cell's button collider on or off, which decides whether the grid takes clicks.
	/// </summary>
	public void OnOff_BGCell(bool p_OnOff){
		foreach(Each_BGCell scrCell in _scrBG_Cell)
			scrCell._colBtn.enabled = p_OnOff;
	}
	public void Change_BGCellspr(bool p_Over){
		string tmpName;
		if(p_Over)
			tmpName = "Img_Grid2";
		else
			tmpName = "Img_Grid1";

		foreach(Each_BGCell scrCell in _scrBG_Cell)
			scrCell._UISpr.spriteName = tmpName;
	}

	public void Open_BGCellItemUI(){
		_Main._goControlUI_TL.SetActive(true);
	}
	/// <summary>
	/// The highlight is parked at y 10000 rather than deactivated, and every cell's sprite goes
	/// back to the plain grid image.
	/// </summary>
	public void Close_BGCellItemUI(){
		_Main._goControlUI_TL.SetActive(false);
		_goBGSelectEffect.transform.localPosition = new Vector3(0,10000,0);
		Change_BGCellspr(false);
	}

	/// <summary>
	/// Replaces whatever the current cell holds: destroys its block, clears any prop via the cell's
	/// Clear_* methods, then builds the CUBE, CYLINDER or CUBESLASH prefab under _trGrpObject at
	/// the cell's position. For NONE no prefab is built, so the cell ends empty yet still records
	/// the type. Needs _curScrBG_Cell set by ClickBG first.
	/// </summary>
	public void Create_Object(EObject p_eObject){
		Destroy(_curScrBG_Cell._goObject);

		if(_curScrBG_Cell._bIsPutBoard)
			_curScrBG_Cell.Clear_Board();
		if(_curScrBG_Cell._bIsPutDrone)
			_curScrBG_Cell.Clear_Drone();
		if(_curScrBG_Cell._bIsPutBowlingPin)
			_curScrBG_Cell.Clear_BowlingPin();
		if(_curScrBG_Cell._bIsPutBall)
			_curScrBG_Cell.Clear_Ball();

		switch(p_eObject){
		case EObject.CUBE:
			_curScrBG_Cell._goObject = Instantiate(_goObj_Cube);
			break;
		case EObject.CYLINDER:
			_curScrBG_Cell._goObject = Instantiate(_goObj_Cylinder);
			break;
		case EObject.CUBESLASH:
			_curScrBG_Cell._goObject = Instantiate(_goObj_CubeSlash);
			_curScrBG_Cell._Each_CubeShash = _curScrBG_Cell._goObject.GetComponent<Each_CubeShash>();
			break;
		default:
			break;
		}

		if(_curScrBG_Cell._goObject != null){
			_curScrBG_Cell._goObject.transform.parent = _trGrpObject;
			_curScrBG_Cell._goObject.transform.localScale = Vector3.one;
			_curScrBG_Cell._goObject.transform.position = _curScrBG_Cell.transform.position;
		}

		_curScrBG_Cell._eCurObject = p_eObject;
		_eSelObject = p_eObject;
		
		// Without Space a new block starts at level 1 with rotation 0; with Space, ClickBG applies
		// the remembered values after this returns.
		if(Input.GetKey(KeyCode.Space) == false){
			if(p_eObject == EObject.CUBE || p_eObject == EObject.CYLINDER || p_eObject == EObject.CUBESLASH){
				_curScrBG_Cell._nLevel = 1;
				_curScrBG_Cell._fRotation = 0;
			}
			_nSelObjectHight = _curScrBG_Cell._nLevel;
			_nSelObjectRotation = _curScrBG_Cell._fRotation;	
		}
	}

	/// <summary>
	/// Clears the cell as Create_Object does, then moves the one shared prop object onto it. If
	/// that prop sat on another cell, that cell is cleared and the _selScr* reference moves here.
	/// The prop is snapped to the cell and shifted by a local (50,0,-50), the ball also raised 15,
	/// and the resulting world position is saved for the Reset_* methods.
	/// </summary>
	public void Put_Object(EObject p_eObject){
		Destroy(_curScrBG_Cell._goObject);

		if(_curScrBG_Cell._bIsPutBoard)
			_curScrBG_Cell.Clear_Board();
		if(_curScrBG_Cell._bIsPutDrone)
			_curScrBG_Cell.Clear_Drone();
		if(_curScrBG_Cell._bIsPutBowlingPin)
			_curScrBG_Cell.Clear_BowlingPin();
		if(_curScrBG_Cell._bIsPutBall)
			_curScrBG_Cell.Clear_Ball();

		switch(p_eObject){
		case EObject.BOARD:
			// The same cell was already cleared above, so only a different previous cell is
			// cleared here.
			if(_selScrBaseBoard != null && _selScrBaseBoard != _curScrBG_Cell)
				_selScrBaseBoard.Clear_Board();

			_selScrBaseBoard = _curScrBG_Cell;
			_bIsBoard = true;

			_goBtnBaseBoardSetting.SetActive(true);

			_goUIBaseBoard.SetActive(true);

			_goUIBaseBoard.transform.position = _curScrBG_Cell.transform.position;
			_goUIBaseBoard.transform.localPosition = _goUIBaseBoard.transform.localPosition + new Vector3(50, 0, -50);

			_curScrBG_Cell._bIsPutBoard = true;
			_curScrBG_Cell._eCurObject = p_eObject;
			_eSelObject = p_eObject;
			break;
		case EObject.DRONE:
			if(_selScrDrone != null && _selScrDrone != _curScrBG_Cell)
				_selScrDrone.Clear_Drone();

			_selScrDrone = _curScrBG_Cell;
			_bIsDrone = true;

			_goBtnDroneSetting.SetActive(true);
			_goDrone.SetActive(true);

			_goDrone.transform.position = _curScrBG_Cell.transform.position;
			_goDrone.transform.localPosition = _goDrone.transform.localPosition + new Vector3(50, 0, -50);
			_v3PosDrone = _goDrone.transform.position;

			_curScrBG_Cell._bIsPutDrone = true;
			_curScrBG_Cell._eCurObject = p_eObject;
			_eSelObject = p_eObject;
			break;
		case EObject.BOWLINGPIN:
			if(_selScrBowlingPin != null && _selScrBowlingPin != _curScrBG_Cell)
				_selScrBowlingPin.Clear_BowlingPin();

			_selScrBowlingPin = _curScrBG_Cell;

			// Pins are laid out before the group moves, so the saved group position matches a
			// standing rack.
			Reset_BowlingPinPosition();
			_bIsBowlingPin = true;

			_goGrpBowlingPin.SetActive(true);

			_goGrpBowlingPin.transform.position = _curScrBG_Cell.transform.position;
			_goGrpBowlingPin.transform.localEulerAngles = Vector3.zero;
			_goGrpBowlingPin.transform.localPosition = _goGrpBowlingPin.transform.localPosition + new Vector3(50, 0, -50);
			_v3PosBowlingPin = _goGrpBowlingPin.transform.position;

			_curScrBG_Cell._bIsPutBowlingPin = true;
			_curScrBG_Cell._eCurObject = p_eObject;
			_eSelObject = p_eObject;
			break;
		case EObject.BALL:
			if(_selScrBall != null && _selScrBall != _curScrBG_Cell)
				_selScrBall.Clear_Ball();

			_selScrBall = _curScrBG_Cell;
			_bIsBall = true;

			_goBtnBallSetting.SetActive(true);
			_goBall.SetActive(true);

			_goBall.transform.position = _curScrBG_Cell.transform.position;
			_goBall.transform.localEulerAngles = Vector3.zero;
			_goBall.transform.localPosition = _goBall.transform.localPosition + new Vector3(50, 15, -50);
			_v3PosBall = _goBall.transform.position;

			_curScrBG_Cell._bIsPutBall = true;
			_curScrBG_Cell._eCurObject = p_eObject;
			_eSelObject = p_eObject;
			break;
		default:
			break;
		}
	}

	public void Use_Board(){
		Put_Object(EObject.BOARD);
	}
	public void Put_Drone(){
		Put_Object(EObject.DRONE);
	}
	public void Put_BowlingPin(){
		Put_Object(EObject.BOWLINGPIN);
	}
	public void Put_Ball(){
		Put_Object(EObject.BALL);
	}
	
	/// <summary>
	/// Empties the current cell by building NONE.
	/// </summary>
	public void Clear_Obj(){
		Create_Object(EObject.NONE);
	}
	/// <summary>
	/// Ignored while Space is held; a Space-click goes through ClickBG's stamping path instead.
	/// </summary>
	public void Create_Cube1(){
		if(Input.GetKey(KeyCode.Space))
			return;

		Create_Object(EObject.CUBE);
	}
	public void Create_Cylinder1(){
		if(Input.GetKey(KeyCode.Space))
			return;

		Create_Object(EObject.CYLINDER);
	}
	public void Create_CubeSlash1(){
		if(Input.GetKey(KeyCode.Space))
			return;

		Create_Object(EObject.CUBESLASH);
	}
	#endregion
	#region Select_Item_UI
	/// <summary>
	/// Expects all eight slots to be assigned.
	/// </summary>
	public void Hide_AllItemUI(){
		foreach(GameObject goTmp in _goSelectItemUI)
			goTmp.SetActive(false);
	}
	/// <summary>
	/// Shows the one panel for the current cell's object and, for blocks, writes the cell's level
	/// into that panel's label; callers hide every panel first.
	/// </summary>
	public void ShowSelItemUI(){
		if(_curScrBG_Cell == null)
			return;

		switch(_curScrBG_Cell._eCurObject){
		case EObject.BOARD:
			_goSelectItemUI[0].SetActive(true);
			break;
		case EObject.DRONE:
			_goSelectItemUI[1].SetActive(true);
			break;
		case EObject.BOWLINGPIN:
			_goSelectItemUI[2].SetActive(true);
			break;
		case EObject.BALL:
			_goSelectItemUI[3].SetActive(true);
			break;

		case EObject.CYLINDER:
			_goSelectItemUI[4].SetActive(true);
			_lblCylinderHight.text = _curScrBG_Cell._nLevel+"";
			break;
		case EObject.CUBE:
			_goSelectItemUI[5].SetActive(true);
			_lblCubeHight.text = _curScrBG_Cell._nLevel+"";
			break;
		case EObject.CUBESLASH:
			_goSelectItemUI[6].SetActive(true);
			_lblCubeSlashHight.text = _curScrBG_Cell._nLevel+"";
			break;
		case EObject.NONE:
			_goSelectItemUI[7].SetActive(true);
			break;
		default:
			break;
		}
	}
	#endregion
	
	void Update(){
		Update_RotateScreen();
		Update_Zoom();
		Update_KeyInput();
	}
	#region Drag_Screen
	/// <summary>
	/// Drags only in edit mode with no setting panel open. A press within 120 px of the left edge
	/// or 70 px of the top starts no drag, and starting one turns off the automatic camera mover so
	/// it does not pull against the drag.
	/// </summary>
	void Update_RotateScreen(){
		if(_bIsStart)
			return;
		if(_bIsBaseBoardSetting)
			return;
		if(_bIsDroneSetting)
			return;
		if(_bIsBallSetting)
			return;

		if(Input.GetMouseButtonDown(0)){
			if(Input.mousePosition.x < 120)
				return;
			if(Screen.height - Input.mousePosition.y < 70)
				return;

			if(_Auto_CamPosition.enabled)
				_Auto_CamPosition.DisableScript();

			_bIsDrag = true;
			_fClickX = Input.mousePosition.x;
			_fClickY = Input.mousePosition.y;
			_fCurCamX = _trCameraOuter.localEulerAngles.x;
			_fCurCamY = _trCameraOuter.localEulerAngles.y;
		}
		if(Input.GetMouseButtonUp(0)){
			_bIsDrag = false;
		}



		if(_bIsDrag == false)
			return;

		// A drag across the full screen height tilts 100 degrees and across the full width turns
		// 300; e.g. on a 1080-high screen, moving up 216 px gives 20, so pitch drops 20 from its
		// value at the click.
		_fDistanceX = (Input.mousePosition.y - _fClickY)/Screen.height * 100;
		_fDistanceY = (-(Input.mousePosition.x - _fClickX))/Screen.width * 300;

		float fCamX = _fCurCamX - _fDistanceX;
		float fCamY = _fCurCamY - _fDistanceY;

		// Pitch is held between 5 and 90 degrees; yaw is not limited.
		if(fCamX < 5)
			fCamX = 5;
		else if(fCamX > 90)
			fCamX = 90;

		_trCameraOuter.localEulerAngles = new Vector3(fCamX,fCamY,0);

	}

	/// <summary>
	/// In play mode with FIX, holds _fPosZ at -1000 every frame. In edit mode each scroll step
	/// moves it by 100, checked before the step: starting from -1000, five steps in reach -500 and
	/// stop; out stops at -1500.
	/// </summary>
	void Update_Zoom(){
		if(_bIsStart){
			if(_curCamMode == ECAMMODE.FIX)
				_Auto_CamZoom._fPosZ = -1000;
			return;
		}
		if(_bIsBaseBoardSetting)
			return;
		if(_bIsDroneSetting)
			return;
		if(_bIsBallSetting)
			return;
		if(Input.mousePosition.x < 120)
			return;
		if(Screen.height - Input.mousePosition.y < 70)
			return;

		if(Input.mouseScrollDelta.y > 0 && _Auto_CamZoom._fPosZ < -500)
			_Auto_CamZoom._fPosZ += 100;
		else if(Input.mouseScrollDelta.y < 0 && _Auto_CamZoom._fPosZ > -1500)
			_Auto_CamZoom._fPosZ -= 100;
	}
	#endregion
	#region KeyInput
	/// <summary>
	/// Space down shows the current cell's panel in edit mode; Space up hides every panel.
	/// </summary>
	void Update_KeyInput(){
		if(Input.GetKeyDown(KeyCode.Space)){
			if(_bIsStart == false){
				Hide_AllItemUI();
				ShowSelItemUI();
			}
		}else if(Input.GetKeyUp(KeyCode.Space)){
			Hide_AllItemUI();
		}
		
		// Arrow keys need a current cell, so nothing more happens before the first ClickBG.
		if(_curScrBG_Cell == null)
			return;


		// The else-if chain handles at most one arrow per frame; each change is copied back into
		// the remembered height or rotation for later Space-clicks.
		if(Input.GetKeyDown(KeyCode.UpArrow)){
			_curScrBG_Cell.Key_Up();
			_nSelObjectHight = _curScrBG_Cell._nLevel;
		}else if(Input.GetKeyUp(KeyCode.DownArrow)){
			_curScrBG_Cell.Key_Down();
			_nSelObjectHight = _curScrBG_Cell._nLevel;
		}else if(Input.GetKeyDown(KeyCode.LeftArrow)){
			_curScrBG_Cell.Key_Left();
			_nSelObjectRotation = _curScrBG_Cell._fRotation;
		}else if(Input.GetKeyUp(KeyCode.RightArrow)){
			_curScrBG_Cell.Key_Right();
			_nSelObjectRotation = _curScrBG_Cell._fRotation;
		}
	}
	#endregion

	/// <summary>
	/// Opens the central setting panel with only the board input, hides the grid buttons, cell UI,
	/// setting buttons, props and ground objects, and the raised flag freezes camera input.
	/// </summary>
	public void ShowBoardInputBox(){
		_bIsBaseBoardSetting = true;
		_Main._goControlUI_C.SetActive(true);
		_Main._goControlUI_C.transform.localPosition = new Vector3(0,0,0);

		_goControl_Input_BaseBoard.SetActive(true);
		_goControl_Input_Drone.SetActive(false);
		_goControl_Input_Ball.SetActive(false);

		_goGroundBtns.SetActive(false);
		Close_BGCellItemUI();

		_goBtnBaseBoardSetting.SetActive(false);
		_goBtnDroneSetting.SetActive(false);
		_goBtnBallSetting.SetActive(false);

		_goUIBaseBoard.SetActive(false);
		_goDrone.SetActive(false);
		_goBall.SetActive(false);
		_goGrpBowlingPin.SetActive(false);

		_goGroundObject.SetActive(false);
	}
	/// <summary>
	/// Same as ShowBoardInputBox, but raises the drone flag and shows only the drone input.
	/// </summary>
	public void ShowDroneInputBox(){
		_bIsDroneSetting = true;
		_Main._goControlUI_C.SetActive(true);
		_Main._goControlUI_C.transform.localPosition = new Vector3(0,0,0);

		_goControl_Input_BaseBoard.SetActive(false);
		_goControl_Input_Drone.SetActive(true);
		_goControl_Input_Ball.SetActive(false);

		_goGroundBtns.SetActive(false);
		Close_BGCellItemUI();

		_goBtnBaseBoardSetting.SetActive(false);
		_goBtnDroneSetting.SetActive(false);
		_goBtnBallSetting.SetActive(false);

		_goUIBaseBoard.SetActive(false);
		_goDrone.SetActive(false);
		_goBall.SetActive(false);
		_goGrpBowlingPin.SetActive(false);

		_goGroundObject.SetActive(false);
	}
	/// <summary>
	/// Same as ShowBoardInputBox, but raises the ball flag and shows only the ball input.
	/// </summary>
	public void ShowBallInputBox(){
		_bIsBallSetting = true;
		_Main._goControlUI_C.SetActive(true);
		_Main._goControlUI_C.transform.localPosition = new Vector3(0,0,0);

		_goControl_Input_BaseBoard.SetActive(false);
		_goControl_Input_Drone.SetActive(false);
		_goControl_Input_Ball.SetActive(true);

		_goGroundBtns.SetActive(false);
		Close_BGCellItemUI();

		_goBtnBaseBoardSetting.SetActive(false);
		_goBtnDroneSetting.SetActive(false);
		_goBtnBallSetting.SetActive(false);

		_goUIBaseBoard.SetActive(false);
		_goDrone.SetActive(false);
		_goBall.SetActive(false);
		_goGrpBowlingPin.SetActive(false);

		_goGroundObject.SetActive(false);
	}
	/// <summary>
	/// Clears all three setting flags, parks the central panel at y 1000 rather than deactivating
	/// it, and shows the ground objects and placed props again; in edit mode it also restores the
	/// grid buttons and setting buttons.
	/// </summary>
	public void HideInputBox(){
		_bIsBaseBoardSetting = false;
		_bIsDroneSetting = false;
		_bIsBallSetting = false;

		_Main._goControlUI_C.transform.localPosition = new Vector3(0,1000,0);

		_goGroundObject.SetActive(true);

		Hide_AllItemUI();

		if(_bIsBoard)
			_goUIBaseBoard.SetActive(true);
		if(_bIsDrone)
			_goDrone.SetActive(true);
		if(_bIsBall)
			_goBall.SetActive(true);
		if(_bIsBowlingPin)
			_goGrpBowlingPin.SetActive(true);

		if(_bIsStart == false){
			_goGroundBtns.SetActive(true);

			if(_bIsBoard)
				_goBtnBaseBoardSetting.SetActive(true);
			if(_bIsDrone)
				_goBtnDroneSetting.SetActive(true);
			if(_bIsBall)
				_goBtnBallSetting.SetActive(true);
		}
	}
	/// <summary>
	/// Icon_Edit is shown while in play mode and Icon_Start while in edit mode.
	/// </summary>
	public void Start_Edit(){
		_bIsStart = !_bIsStart;
		if(_bIsStart){
			_UISprStartIcon.spriteName = "Icon_Edit";
			Set_CodingPlay();
			Close_BGCellItemUI();
		}else{
			_UISprStartIcon.spriteName = "Icon_Start";
			Set_EditMode();

		}
	}

	/// <summary>
	/// Always enters play mode, whatever the current state, instead of toggling as Start_Edit does.
	/// </summary>
	public void GameReset(){
		_bIsStart = true;
		_UISprStartIcon.spriteName = "Icon_Edit";
		Set_CodingPlay();
		Close_BGCellItemUI();

		_trBaseBoard.localEulerAngles = Vector3.zero;
		_bIsDrag = false;
	}
}
