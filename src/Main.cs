/*
 * Runs the main screen of a Unity app that talks to a board through a RobotConnector. It searches
 * serial ports, fills a popup list with the results, and connects or disconnects on button
 * presses, swapping the Connect and Disconnect buttons to match. The Game and Simulation category
 * groups are kept so that at most one is open. Each Mode_ method shows one of the twelve objects
 * in _goMode, resets that mode's script and sets which corner UI panels are visible. Each frame it
 * closes the categories on clicks below the top bar, watches the first three ADC readings to show
 * a board-active sprite, and shows a board-state panel while F1 is held.
 */
using UnityEngine;
using System.IO.Ports;

public class Main : MonoBehaviour
{
	public RobotConnector _RobotConnector;
	public UIPopupList _UIPortList;

	public UISprite _UISprConnectBtn;

	public GameObject _BtnConnect;
	public GameObject _BtnDisconnect;

	/// <summary>
	/// Search_Ports sets this flag, and it is cleared 0.1 s after OnSearchCompleted. While it is
	/// true, Connect_Port returns without connecting.
	/// </summary>
	bool _bProhibitionTime;		//Ban the consecutive Connect.

	public GameObject _goGrp_Game;
	public GameObject _goGrp_Simulation;

	/// <summary>
	/// These flags record whether each category group is open, so Category_Game and
	/// Category_Simulation can toggle it.
	/// </summary>
	bool _bIsOpen_GrpGame;
	bool _bIsOpen_GrpSimulation;

	/// <summary>
	/// This is true while the app runs in the 1024x600 window. It matches the resolution set in
	/// Awake.
	/// </summary>
	public bool bIsWindow = true;

	public UIBoard _UIBoard;
    public Game_Pong _scrGamePong;
	public Game_Fighter _scrGameFighter;
    public Game_Shuriken _scrGameShuriken;
	public Game_Maze _scrGame_Maze;
	public Game_Pump _scrGame_Pump;
	public Game_Drone _scrGame_Drone;
	public Simulation_Maze _scrSimulation_Maze;
    public Simulation_Line _scrSimulation_Line;
	public Simulation_Cliff _scrSimulation_Cliff;
	public Control_Input _scrControl_Input;
	public AR_Marker _scrAR_Marker;

	/// <summary>
	/// Each Mode_ method returns early when this already equals its target, so picking the current
	/// mode again does not reset it.
	/// </summary>
	public EMode _eCurMode;

	public GameObject _goMazeUI_TL;
	public GameObject _goMazeUI_TR;
	public GameObject _goLineUI_TL;
	public GameObject _goLineUI_TR;
	public GameObject _goLineUI_BR;
	public GameObject _goControlUI_BR;
	public GameObject _goControlUI_TL;
	public GameObject _goControlUI_T;
	public GameObject _goControlUI_TR;
	public GameObject _goControlUI_C;

	public GameObject _goARCam_TL;
	public GameObject _goARCam_TR;

	public GameObject _goBtnDeviceManager;

	public GameObject _goGrpHideMenu;

	/// <summary>
	/// These hold the current readings of ADC channels 0 to 2. The _Before fields keep the previous
	/// frame's readings, and the _Check fields keep the absolute change between the two. All of
	/// them start at 512.
	/// </summary>
	public int _nConfirm_A0 = 512;
	public int _nConfirm_A1 = 512;
	public int _nConfirm_A2 = 512;

	public int _nConfirm_A0_Before = 512;
	public int _nConfirm_A1_Before = 512;
	public int _nConfirm_A2_Before = 512;

	public int _nConfirm_A0_Check = 512;
	public int _nConfirm_A1_Check = 512;
	public int _nConfirm_A2_Check = 512;

	/// <summary>
	/// _bIsRunBoard tells whether the board-on sprite is shown. _nAnalogValidCount counts
	/// consecutive frames in which none of the three channels changed.
	/// </summary>
	public bool _bIsRunBoard = false;
	public int _nAnalogValidCount = 0;
	
	public UISprite _sprBoardOn;
	public GameObject _goBoardState;

	/// <summary>
	/// The indexes are 0 monitor, 1 pong, 2 fighter, 3 shuriken, 4 maze game, 5 pump, 6 drone, 7
	/// maze simulation, 8 line simulation, 9 cliff simulation, 10 control input and 11 AR. Every
	/// element must be assigned, because each Mode_ method calls SetActive on all of them.
	/// </summary>
	public GameObject[] _goMode = new GameObject[12];

	void Awake()
	{
		Screen.SetResolution(1024, 600, false);
	}

	// If you click the full screen button, change window state.
	public void ChangeWindowFull()
	{
		// Going back to window mode restores 1024x600. Full screen uses the monitor's current
		// resolution.
		bIsWindow = !bIsWindow;
		
		if(bIsWindow == true)
			Screen.SetResolution(1024, 600, false);
		else
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
	}
	
	// If you click the device manager button, open the device manager.
	public void DeviceManager()
	{
		// This launches the Windows Device Manager console. Start hides the button on the macOS
		// and Linux platforms it lists.
		System.Diagnostics.Process.Start("devmgmt.msc");
	}

	void Start()
	{
		// The handlers are attached before the first Search_Ports call, so the completion of that
		// search reaches OnSearchCompleted.
		_RobotConnector.OnConnected += OnConnected;
		_RobotConnector.OnConnectionFailed += OnConnectionFailed;
		_RobotConnector.OnDisconnected += OnDisconnected;
		_RobotConnector.OnSearchCompleted += OnSearchCompleted;

		Search_Ports();
		ToggleConnectingUI(true);
		Mode_Monitor();

		// The board-state panel stays hidden until F1 is pressed. The board-on sprite stays hidden
		// until an ADC reading changes.
		_goBoardState.SetActive(false);
		_sprBoardOn.enabled = false;

		switch (Application.platform)
		{
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.OSXDashboardPlayer:
			case RuntimePlatform.LinuxPlayer:
				_goBtnDeviceManager.SetActive(false);
				break;
			default:
				break;
		}
	}

	public void Search_Ports()
	{
		// Connecting is blocked until the search result has filled the port list.
		_bProhibitionTime = true;
		
		_RobotConnector.PortSearch();
	}

	void Clear_ProhibitionTime()
	{
		_bProhibitionTime = false;
	}

	public void Connect_Port()
	{
		// Both categories close before the prohibition check, so even a blocked press closes the
		// menus.
		CloseCategory_Game();
		CloseCategory_Simulation();

		if(_bProhibitionTime == true)
			return ;

		// When the search found no ports, the list holds only an empty string, so the next check
		// returns without connecting.
		_RobotConnector.portName = _UIPortList.value;

		if (_RobotConnector.portName == string.Empty) return;
		_RobotConnector.Connect();
		// The button switches to Disconnect right away, before the outcome is known.
		// OnConnectionFailed switches it back.
		ToggleConnectingUI(false);
		_UIBoard.OutputAllReset(false);
	}

	public void Disconnect_Port()
	{
		CloseCategory_Game();
		CloseCategory_Simulation();

		_RobotConnector.Disconnect();

		// The port list is searched again 0.2 s later. Invoke looks up Search_Ports by name, so
		// renaming that method breaks this call.
		Invoke("Search_Ports", 0.2f);
		ToggleConnectingUI(true);
	}

	void ToggleConnectingUI(bool p_Con)
	{
		_BtnConnect.SetActive(p_Con);
		_BtnDisconnect.SetActive(!p_Con);
	}

	public void WWW_TorteTix()					{	Application.OpenURL("http://www.vendor-home.example");				}
	public void WWW_DalrinexArduino()				{	Application.OpenURL("http://kit-home.example");					}
	public void WWW_SyneTia()					{	Application.OpenURL("http://www.partner-home.example");		}

	public void AppQuit()
	{
		Application.Quit();
	}

	//Pressed. Open "Category"
	public void Category_Game()
	{
		// Pressing the category button toggles the group between open and closed.
		if(_bIsOpen_GrpGame == true)		CloseCategory_Game();
		else						OpenCategory_Game();
	}

	public void OpenCategory_Game()
	{
		_bIsOpen_GrpGame = true;
		_goGrp_Game.SetActive(true);

		// Opening one group closes the other, which keeps at most one open.
		CloseCategory_Simulation();
	}

	public void CloseCategory_Game()
	{
		_bIsOpen_GrpGame = false;
		_goGrp_Game.SetActive(false);
		// The group's y is reset to -30 and its z to 0, keeping its x, so the next opening starts
		// from the same place.
		_goGrp_Game.transform.localPosition = new Vector3(_goGrp_Game.transform.localPosition.x, -30 ,0);
	}

	public void Category_Simulation()
	{
		if(_bIsOpen_GrpSimulation == true)	CloseCategory_Simulation();
		else					OpenCategory_Simulation();
	}

	public void OpenCategory_Simulation()
	{
		_bIsOpen_GrpSimulation = true;
		_goGrp_Simulation.SetActive(true);

		CloseCategory_Game();
	}

	public void CloseCategory_Simulation()
	{
		_bIsOpen_GrpSimulation = false;
		_goGrp_Simulation.SetActive(false);
		_goGrp_Simulation.transform.localPosition = new Vector3(_goGrp_Simulation.transform.localPosition.x, -30 ,0);
	}

	//Pressed. Change Mode and Reset.

	public void Mode_Monitor()
	{
		// Monitor mode closes both groups. Game modes close only the Game group, and simulation
		// modes close only the Simulation group.
		CloseCategory_Game();
		CloseCategory_Simulation();

		// Choosing the active mode again changes nothing, including the UI reset below.
		if(_eCurMode == EMode.MONITOR)
			return ;

		_eCurMode = EMode.MONITOR;

		// Every mode object is turned off first, and then only this mode's object is turned on.
		foreach(GameObject _go in _goMode)
			_go.SetActive(false);

		_goMode[0].SetActive(true);

		// Monitor mode hides all the maze, line, control and AR corner panels.
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);

		_goARCam_TL.SetActive(false);
		_goARCam_TR.SetActive(false);
        _UIBoard.OutputAllReset(false);
	}

	public void Mode_Game_Pong()
	{
		// Only the Game group is closed, because this mode is picked from it.
		CloseCategory_Game();

		if(_eCurMode == EMode.GAME_PONG)
			return ;

		_eCurMode = EMode.GAME_PONG;

		foreach(GameObject _go in _goMode)
			_go.SetActive(false);

		_goMode[1].SetActive(true);

		// The game script is reset after its object is activated.
		_scrGamePong.GameReset();

		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);

    	_goARCam_TL.SetActive(false);
		_goARCam_TR.SetActive(false);
        _UIBoard.OutputAllReset(false);
	}

	public void Mode_Game_Fighter()
	{
		CloseCategory_Game();
		
		if(_eCurMode == EMode.GAME_FIGHTER)
			return ;
		
		_eCurMode = EMode.GAME_FIGHTER;
		
		foreach(GameObject _go in _goMode)
			_go.SetActive(false);
		
		_goMode[2].SetActive(true);
		
		// This follows the same pattern as Pong, using index 2 and the fighter script.
		_scrGameFighter.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goARCam_TL.SetActive(false);
		_goARCam_TR.SetActive(false);
    	_UIBoard.OutputAllReset(false);
	}

	public void Mode_Game_Shuriken()
	{
		CloseCategory_Game();

		if(_eCurMode == EMode.GAME_SHURIKEN)
			return ;
		
		_eCurMode = EMode.GAME_SHURIKEN;
		
		foreach(GameObject _go in _goMode)
			_go.SetActive(false);
		
		_goMode[3].SetActive(true);
		
		// This follows the same pattern, using index 3 and the shuriken script.
		_scrGameShuriken.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goARCam_TL.SetActive(false);
		_goARCam_TR.SetActive(false);
		_UIBoard.OutputAllReset(false);
	}

	public void Mode_Game_Maze()
	{
		CloseCategory_Game();

		if(_eCurMode == EMode.GAME_MAZE)
			return ;
		
		_eCurMode = EMode.GAME_MAZE;
		
		foreach(GameObject _go in _goMode)
			_go.SetActive(false);
		
		_goMode[4].SetActive(true);
		
		// This resets the maze game script. The maze simulation panels stay hidden in this mode.
		_scrGame_Maze.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goARCam_TL.SetActive(false);
		_goARCam_TR.SetActive(false);
		_UIBoard.OutputAllReset(false);
	}

	public void Mode_Game_Pump()
	{
		CloseCategory_Game();

		if(_eCurMode == EMode.GAME_PUMP)
			return ;

		_eCurMode = EMode.GAME_PUMP;
		
		foreach(GameObject _go in _goMode)
			_go.SetActive(false);
		
		_goMode[5].SetActive(true);
		
		// This follows the same pattern, using index 5 and the pump script.
		_scrGame_Pump.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goARCam_TL.SetActive(false);
		_goARCam_TR.SetActive(false);
		_UIBoard.OutputAllReset(false);
	}

	public void Mode_Game_Drone()
	{
		CloseCategory_Game();

		if(_eCurMode == EMode.GAME_DRONE)
			return ;

		_eCurMode = EMode.GAME_DRONE;
		
		foreach(GameObject _go in _goMode)
			_go.SetActive(false);
		
		_goMode[6].SetActive(true);
		
		// This follows the same pattern, using index 6 and the drone script.
		_scrGame_Drone.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goARCam_TL.SetActive(false);
		_goARCam_TR.SetActive(false);
		_UIBoard.OutputAllReset(false);
	}

	public void Mode_Simulation_Maze()
	{
		// Only the Simulation group is closed, because this mode is picked from it.
		CloseCategory_Simulation();

		if(_eCurMode == EMode.SIMULATION_MAZE)
			return ;

		_eCurMode = EMode.SIMULATION_MAZE;

		foreach(GameObject _go in _goMode)
			_go.SetActive(false);

		_goMode[7].SetActive(true);

		_scrSimulation_Maze.GameReset();

		// The maze simulation is the only mode that shows the two maze corner panels.
		_goMazeUI_TL.SetActive(true);
		_goMazeUI_TR.SetActive(true);
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);

		_goARCam_TL.SetActive(false);
		_goARCam_TR.SetActive(false);
        _UIBoard.OutputAllReset(false);
	}

	public void Mode_Simulation_Line()
	{
		CloseCategory_Simulation();

		if(_eCurMode == EMode.SIMULATION_LINE)
			return ;
		
		_eCurMode = EMode.SIMULATION_LINE;
		
		foreach(GameObject _go in _goMode)
			_go.SetActive(false);
					
		_goMode[8].SetActive(true);
		
		_scrSimulation_Line.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		// The line simulation shows the three line panels in the top-left, top-right and
		// bottom-right corners.
		_goLineUI_TL.SetActive(true);
		_goLineUI_TR.SetActive(true);
		_goLineUI_BR.SetActive(true);
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goARCam_TL.SetActive(false);
		_goARCam_TR.SetActive(false);
    	_UIBoard.OutputAllReset(false);
	}

	public void Mode_Simulation_Cliff()
	{
		CloseCategory_Simulation();
		
		if(_eCurMode == EMode.SIMULATION_CLIFF)
			return ;
		
		_eCurMode = EMode.SIMULATION_CLIFF;
		
		foreach(GameObject _go in _goMode)
			_go.SetActive(false);
		
		_goMode[9].SetActive(true);
		
		// The cliff simulation shows none of the corner panels.
		_scrSimulation_Cliff.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);

		_goARCam_TL.SetActive(false);
		_goARCam_TR.SetActive(false);
        _UIBoard.OutputAllReset(false);
	}

	public void Mode_Control_Input()
	{
		CloseCategory_Game();
		CloseCategory_Simulation();

		if(_eCurMode == EMode.CONTROL_INPUT)
			return ;

		_eCurMode = EMode.CONTROL_INPUT;

		foreach(GameObject _go in _goMode)
			_go.SetActive(false);

		_goMode[10].SetActive(true);

		_scrControl_Input.GameReset();

		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		// Control input turns on the bottom-right, top, top-right and center control panels.
		_goControlUI_BR.SetActive(true);
		_goControlUI_T.SetActive(true);
		_goControlUI_TR.SetActive(true);
		_goControlUI_C.SetActive(true);

		_goARCam_TL.SetActive(false);
		_goARCam_TR.SetActive(false);
        _UIBoard.OutputAllReset(false);
	}

	public void Mode_AR_Marker()
	{
		CloseCategory_Game();
		CloseCategory_Simulation();

		if(_eCurMode == EMode.AR)
			return ;

		_eCurMode = EMode.AR;

		foreach(GameObject _go in _goMode)
			_go.SetActive(false);

		_goMode[11].SetActive(true);

		_scrAR_Marker.GameReset();

		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		// The AR mode is the only one that shows the two AR camera panels.
		_goARCam_TL.SetActive(true);
		_goARCam_TR.SetActive(true);
		_UIBoard.OutputAllReset(false);
	}

	void Update()
	{
		// Each frame handles menu closing first, then the board-activity check, then the F1 key.
		Update_RemoveSubMenu ();
		Update_Confirm_3IR ();
		Update_KeyInput ();
	}

	void Update_RemoveSubMenu()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// mousePosition.y is measured from the bottom, so this value is the distance from the
			// top edge. With a height of 600, a click at y = 500 gives 100, which is more than 70,
			// so the menus close. A click at y = 550 gives 50, so they stay open.
			if(Screen.height - Input.mousePosition.y > 70)
			{
				// The categories close 0.2 s later rather than at once. Invoke calls these methods
				// by name.
				Invoke("CloseCategory_Game", 0.2f);
				Invoke("CloseCategory_Simulation", 0.2f);
			}
		}
	}

	void Update_Confirm_3IR()
	{
		// Channels 0 to 2 are read from the connector's _nADC array each frame, and each is
		// compared with the previous frame's value.
		_nConfirm_A0 = _RobotConnector._nADC[0];
        _nConfirm_A1 = _RobotConnector._nADC[1];
        _nConfirm_A2 = _RobotConnector._nADC[2];
		
		_nConfirm_A0_Check = Mathf.Abs(_nConfirm_A0 - _nConfirm_A0_Before);
		_nConfirm_A1_Check = Mathf.Abs(_nConfirm_A1 - _nConfirm_A1_Before);
		_nConfirm_A2_Check = Mathf.Abs(_nConfirm_A2 - _nConfirm_A2_Before);
		
		_nConfirm_A0_Before = _nConfirm_A0;
		_nConfirm_A1_Before = _nConfirm_A1;
		_nConfirm_A2_Before = _nConfirm_A2;
		
		// Any change in any of the three channels counts as the board running. It resets the idle
		// count and shows the sprite only on the switch from off to on.
		if(_nConfirm_A0_Check > 0 || _nConfirm_A1_Check > 0 || _nConfirm_A2_Check > 0)
		{
			_nAnalogValidCount = 0;
			
			if(_bIsRunBoard == false)
				BoardOn();
			
			_bIsRunBoard = true;
		}
		else
		{
			_nAnalogValidCount = _nAnalogValidCount + 1;
		}
		
		// With constant readings the count goes 1, 2, ... 11. At 11 the sprite hides, and the
		// count is pinned at 100, so later idle frames keep it above 10 without growing.
		if(_nAnalogValidCount > 10)
		{
			_nAnalogValidCount = 100;
			
			if(_bIsRunBoard == true)
				BoardOff();
			
			_bIsRunBoard = false;
		}
	}
	
	public void BoardOn()
	{
		_sprBoardOn.enabled = true;
	}
	
	public void BoardOff()
	{
		_sprBoardOn.enabled = false;
	}
	
	void Update_KeyInput()
	{
		// The board-state panel is visible only while F1 is held down.
		if(Input.GetKeyDown(KeyCode.F1))
			_goBoardState.SetActive(true);
		else if(Input.GetKeyUp(KeyCode.F1))
			_goBoardState.SetActive(false);
	}

	public void Send(byte p_HW, byte p_Mode, byte p_Value)
	{
		// The three bytes are passed unchanged to the connector's SerialWrite.
		_RobotConnector.SerialWrite(p_HW, p_Mode, p_Value);
	}

	private void OnConnected(object sender, System.EventArgs e)
	{
	}

	private void OnConnectionFailed(object sender, System.EventArgs e)
	{
		// After a failure the Connect button is restored, and the ports are searched again 0.2 s
		// later.
		ToggleConnectingUI(true);
		Invoke("Search_Ports", 0.2f);
	}

	private void OnDisconnected(object sender, System.EventArgs e)
	{
		// A disconnect raised by the connector gets the same handling as a failure.
		ToggleConnectingUI(true);
		Invoke("Search_Ports", 0.2f);
	}

	private void OnSearchCompleted(object sender, System.EventArgs e)
	{
		// The list is rebuilt from the search result, and its first port is preselected.
		_UIPortList.items.Clear();
		
		if (_RobotConnector.portNames.Count > 0)
		{
			for (int i = 0; i < _RobotConnector.portNames.Count; i++)
				_UIPortList.items.Add(_RobotConnector.portNames[i]);

			_UIPortList.value = _UIPortList.items[0];
		}
		
		else if (_RobotConnector.portNames.Count == 0)
		{
			// With no ports, a single empty entry is selected, which Connect_Port treats as having
			// nothing to connect to.
			_UIPortList.items.Add(string.Empty);
			_UIPortList.value = _UIPortList.items[0];
		}

		// Connecting is allowed again 0.1 s after the list is filled.
		Invoke("Clear_ProhibitionTime", 0.1f);
	}
}
