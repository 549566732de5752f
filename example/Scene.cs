// The host's scene: Unity loads these scripts from a scene, which can't be written here, so this
// builds the one the program needs. Every script sits on its own object, each mode's scripts under
// their root in Main._goMode, and the references between scripts are joined as their names and
// comments imply. Objects that scripts instantiate are template objects under an inactive holder.
// All other art (sprites, labels, sliders, materials, cameras, sounds) is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Reflection;
using OpenCVForUnity;
using OpenCVMarkerBasedAR;
using UnityEngine;

/// <summary>
/// Builds every object and script the program uses and links them, then fills the art fields left
/// empty and sets the sliders; Get and Find look up a built script by its type name. The build
/// steps must all finish before Fill runs, and Fill before Set_Sliders.
/// </summary>
public class Scene
{
	/// <summary>
	/// Maps a script type's short name to the first script of that type created outside the
	/// template holder, so Get never returns a template.
	/// </summary>
	readonly Dictionary<string, MonoBehaviour> m_byType = new Dictionary<string, MonoBehaviour>();
	/// <summary>
	/// Every script made through AddTo, templates included, in creation order; Fill and Set_Sliders
	/// walk this list.
	/// </summary>
	readonly List<MonoBehaviour> m_scripts = new List<MonoBehaviour>();
	/// <summary>
	/// The inactive "Prefabs" holder; AddTo compares an object's transform.root with it to tell
	/// templates apart.
	/// </summary>
	readonly Transform m_prefabs;

	public Scene()
	{
		PlayerLoop.Reset();
		GameObject prefabs = new GameObject("Prefabs");
		// Deactivated before anything is parented below it, so every template is inactive in the
		// hierarchy from the start.
		prefabs.SetActive(false);
		m_prefabs = prefabs.transform;

		// Main and RobotConnector have no parent, so they sit at the scene root outside every
		// mode.
		Main main = Add<Main>("Main", null);
		RobotConnector robot = Add<RobotConnector>("RobotConnector", null);
		main._RobotConnector = robot;
		// One root object per mode, named after the EMode value. Only mode 0 starts active. The
		// array's length comes from Main, and the builders below use indexes 0 to 11.
		for (int i = 0; i < main._goMode.Length; i++)
		{
			main._goMode[i] = new GameObject("Mode " + (EMode)i);
			main._goMode[i].SetActive(i == 0);
		}
		// A click on the connect button runs main.Connect_Port.
		ClickBtn btnConnect = Add<ClickBtn>("BtnConnect", main.transform);
		btnConnect.onClick.Add(new EventDelegate(main.Connect_Port));
		main._BtnConnect = btnConnect.gameObject;
		main._goMazeUI_TL = Go("MazeUI_TL", main.transform);
		main._goControlUI_C = Go("ControlUI_C", main.transform);

		// Each builder gets the mode roots it fills: games use 1 to 6, simulations 7 to 9, control
		// 10 and AR 11.
		Build_Monitor(main, robot, main._goMode[0].transform);
		Build_Games(main, robot);
		Build_Simulations(main, robot);
		Build_Control(main, robot, main._goMode[10].transform);
		Build_AR(main, robot, main._goMode[11].transform);

		// Fill runs only after all links are made, so it gives placeholders only to fields no
		// builder set. Placeholder adds components directly rather than through AddTo, so
		// m_scripts does not change during this loop.
		foreach (MonoBehaviour script in m_scripts)
			Fill(script);
		// Set_Sliders reads slider fields that only Fill has given a value, so it must come after
		// the loop above.
		Set_Sliders();
	}

	/// <summary>The first script of that type in the scene.</summary>
	public T Get<T>() where T : MonoBehaviour { return (T)Find(typeof(T).Name); }

	/// <summary>
	/// Matches the exact short type name, so a script registered under a subclass's name is not
	/// found by its base name. Returns null when nothing matches.
	/// </summary>
	public MonoBehaviour Find(string typeName)
	{
		MonoBehaviour script;
		return m_byType.TryGetValue(typeName, out script) ? script : null;
	}

	void Build_Monitor(Main main, RobotConnector robot, Transform root)
	{
		// The board panel works in every mode, so that the output resets of a mode switch are
		// sent with the values it recomputes; its light and cubes belong to the monitor.
		UIBoard board = Add<UIBoard>("UIBoard", null);
		board._RobotConnector = robot;
		board._Main = main;
		main._UIBoard = board;
		// Sets the fields _scrCube1 to _scrCube7 by name. A missing field makes GetField return
		// null, and SetValue then throws.
		for (int i = 1; i <= 7; i++)
			typeof(UIBoard).GetField("_scrCube" + i).SetValue(board, Add<AutoMove>("Cube" + i, root));
		Add<AutoRotate>("Decor", root);
	}

	void Build_Games(Main main, RobotConnector robot)
	{
		// Pong: two bars, two balls, the walls and the out line.
		Transform root = main._goMode[1].transform;
		Game_Pong pong = Add<Game_Pong>("Game_Pong", root);
		pong._RobotConnector = robot;
		main._scrGamePong = pong;
		pong._trBar1P = Bar(root, "Bar1P", -450);
		pong._trBar2P = Bar(root, "Bar2P", 450);
		pong._scrBall1 = Ball(root, "Ball1", pong);
		pong._scrBall2 = Ball(root, "Ball2", pong);
		// Both objects carry their tag and a box collider, and nothing else is linked to them.
		Go("Wall", root, "Wall").AddComponent<BoxCollider>();
		Go("Out", root, "Out").AddComponent<BoxCollider>();

		// Fighter: the fighter sits two levels below the root, where GameReset makes the cases.
		root = main._goMode[2].transform;
		Game_Fighter fighter = Add<Game_Fighter>("Game_Fighter", root);
		fighter._RobotConnector = robot;
		main._scrGameFighter = fighter;
		// The nesting here is root, then FighterCase, then Fighter.
		fighter._trFighter = Go("Fighter", Go("FighterCase", root).transform).transform;
		fighter._trTail[0] = Go("TailL", fighter._trFighter).transform;
		// The two tails sit one unit to the left and one unit to the right of the fighter.
		fighter._trTail[0].localPosition = new Vector3(-1, 0, 0);
		fighter._trTail[1] = Go("TailR", fighter._trFighter).transform;
		fighter._trTail[1].localPosition = new Vector3(1, 0, 0);
		fighter._goLaserCase = Go("LaserCase", root);
		fighter._goBallCase = Go("BallCase", root);
		// Lives under the template holder, so Get<Auto_Laser>() returns null. Only this object's
		// tag is "Laser".
		Auto_Laser laser = Add<Auto_Laser>("Laser", m_prefabs);
		laser.tag = "Laser";
		laser.gameObject.AddComponent<BoxCollider>();
		fighter._goLaserTemp = laser.gameObject;
		// An enemy ball template whose Flash and Explosion children start inactive.
		Ball_Enemy enemy = Add<Ball_Enemy>("EnemyBall", m_prefabs);
		enemy.gameObject.AddComponent<SphereCollider>();
		enemy._renBall = enemy.gameObject.AddComponent<MeshRenderer>();
		enemy._goFlash = Go("Flash", enemy.transform);
		enemy._goFlash.SetActive(false);
		enemy._goExplosion = Go("Explosion", enemy.transform);
		enemy._goExplosion.SetActive(false);
		fighter._goEnemyBall = enemy.gameObject;

		// Shuriken: the case hangs under the camera; shuriken and target board are templates.
		root = main._goMode[3].transform;
		Game_Shuriken shuriken = Add<Game_Shuriken>("Game_Shuriken", root);
		shuriken._RobotConnector = robot;
		main._scrGameShuriken = shuriken;
		// The shuriken case is a child of this camera object, so it moves with the camera.
		shuriken._trCamera = Go("Camera", root).transform;
		shuriken._trCamera.gameObject.AddComponent<Camera>();
		shuriken._goShurikenCase = Go("ShurikenCase", shuriken._trCamera);
		Auto_Shuriken star = Add<Auto_Shuriken>("Shuriken", m_prefabs);
		star.gameObject.AddComponent<SphereCollider>();
		star._trIn_Shuriken = Go("InShuriken", star.transform).transform;
		star._sndHit = star.gameObject.AddComponent<AudioSource>();
		shuriken._goShuriken = star.gameObject;
		Auto_TargetBoard target = Add<Auto_TargetBoard>("TargetBoard", m_prefabs);
		target.tag = "TargetBoard";
		target.gameObject.AddComponent<BoxCollider>();
		target._goFlash = Go("Flash", target.transform);
		target._goFlash.SetActive(false);
		shuriken._goTargetBoard = target.gameObject;

		// Maze game: the player carries its controller, its move point and the camera case.
		root = main._goMode[4].transform;
		Game_Maze maze = Add<Game_Maze>("Game_Maze", root);
		maze._RobotConnector = robot;
		main._scrGame_Maze = maze;
		// The player carries a CharacterController, and both the move point and the camera case
		// are its children.
		maze._trCube = Go("Player", root).transform;
		maze._ccCube = maze._trCube.gameObject.AddComponent<CharacterController>();
		maze._trMovePoint = Go("MovePoint", maze._trCube).transform;
		maze._trCamersCase = Go("CameraCase", maze._trCube).transform;

		root = main._goMode[5].transform;
		// Only the script is created here; each of its art fields gets a placeholder from Fill.
		Game_Pump pump = Add<Game_Pump>("Game_Pump", root);
		pump._RobotConnector = robot;
		main._scrGame_Pump = pump;

		// Drone game: the move target is an offset from the drone; the direction arrow looks at
		// a target beside it.
		root = main._goMode[6].transform;
		Game_Drone drone = Add<Game_Drone>("Game_Drone", root);
		drone._RobotConnector = robot;
		main._scrGame_Drone = drone;
		drone._trDrone = Go("Drone", root).transform;
		drone._trDrone.localPosition = new Vector3(0, -486, 1079);
		drone._trInnerDrone = Go("InnerDrone", drone._trDrone).transform;
		drone._trMoveTarget = Go("MoveTarget", drone._trDrone).transform;
		drone._trDirectionUIOffset = Go("DirectionUIOffset", root).transform;
		drone._trDirectionUI = Go("DirectionUI", drone._trDirectionUIOffset).transform;
		drone._trDirectionTarget = Go("DirectionTarget", drone._trDirectionUIOffset).transform;
		// LockManager sits on its own object in the drone mode and refers back to the drone game.
		Add<LockManager>("LockManager", root)._Game_Drone = drone;
	}

	void Build_Simulations(Main main, RobotConnector robot)
	{
		Transform root = main._goMode[7].transform;
		// This script is passed where a Simulation_Cliff is expected, so it uses the same robot
		// rig as the cliff simulation.
		Simulation_Maze maze = Add<Simulation_Maze>("Simulation_Maze", root);
		main._scrSimulation_Maze = maze;
		Transform robotCube = Cliff_Robot(maze, root);
		// Added to the robot object itself rather than to a new object. The robot's transform is
		// what Cliff_Robot returns.
		SimulationMazeCube touch = AddTo<SimulationMazeCube>(robotCube.gameObject);
		touch._Simulation_Maze = maze;
		// A plain template object under the holder, with no script on it.
		touch._goEffect = Go("Effect", m_prefabs);
		// The score label hangs under the top-left maze UI, not under the mode root.
		maze._lblPoint = Go("Point", main._goMazeUI_TL.transform).AddComponent<UILabel>();
		maze._scrMazeBall = new SimulationMazeBall[5];
		for (int i = 0; i < maze._scrMazeBall.Length; i++)
		{
			SimulationMazeBall ball = Add<SimulationMazeBall>("Ball" + i, root);
			ball.tag = "Ball";
			ball._colBall = ball.gameObject.AddComponent<SphereCollider>();
			ball._Simulation_Maze = maze;
			// Five balls in a row: i = 0..4 gives x = -200, -100, 0, 100, 200. Each ball is scaled
			// to 70 and tagged "Ball".
			ball.transform.localPosition = new Vector3(100 * i - 200, -996.162f, 400);
			ball.transform.localScale = Vector3.one * 70;
			maze._scrMazeBall[i] = ball;
		}

		// Line: 15 step tiles numbered from 1, the tracer, and a grid of 4-way crossings one step
		// (80 units) apart around its start.
		root = main._goMode[8].transform;
		Simulation_Line line = Add<Simulation_Line>("Simulation_Line", root);
		main._scrSimulation_Line = line;
		// The cell count comes from scrCell's own length, and cells are numbered i + 1.
		for (int i = 0; i < line.scrCell.Length; i++)
		{
			EachLineStepCell cell = Add<EachLineStepCell>("StepCell" + (i + 1), root);
			cell._Simulation_Line = line;
			cell._nCellNumber = i + 1;
			line.scrCell[i] = cell;
		}
		LineTracer tracer = Add<LineTracer>("LineTracer", root);
		tracer.gameObject.AddComponent<BoxCollider>();
		// The tracer starts at x = 160, z = -60. The crossing grid is centred on that spot.
		tracer.transform.localPosition = new Vector3(160, -990, -60);
		line._goLineTracer = tracer.gameObject;
		line._scrLineTracer = tracer;
		// Twenty-five points in a 5 by 5 grid. x = -2..2 gives positions 0, 80, 160, 240 and 320,
		// and z gives -220 to 100 in steps of 80. The point named "Point0,0" lies exactly at the
		// tracer's start.
		for (int x = -2; x <= 2; x++)
			for (int z = -2; z <= 2; z++)
			{
				EachLinePoint point = Add<EachLinePoint>("Point" + x + "," + z, root);
				point.gameObject.AddComponent<BoxCollider>();
				point.transform.localPosition = new Vector3(160 + 80 * x, -990, -60 + 80 * z);
			}

		root = main._goMode[9].transform;
		Simulation_Cliff cliff = Add<Simulation_Cliff>("Simulation_Cliff", root);
		main._scrSimulation_Cliff = cliff;
		// A separate rig under mode 9. The returned transform is not needed here.
		Cliff_Robot(cliff, root);
	}

	/// <summary>The robot cube with its three edge sensors, for the cliff and maze simulations.</summary>
	Transform Cliff_Robot(Simulation_Cliff simulation, Transform root)
	{
		// The robot, its move point and its three sensors are built together. Each sensor gets a
		// box collider and a mesh renderer. The camera is a sibling of the robot, not its child,
		// so it does not move with the robot.
		simulation._trCube = Go("Robot", root).transform;
		simulation._trMovePoint = Go("MovePoint", simulation._trCube).transform;
		simulation._scrSenL = Add<EachIR>("SensorL", simulation._trCube);
		simulation._scrSenM = Add<EachIR>("SensorM", simulation._trCube);
		simulation._scrSenR = Add<EachIR>("SensorR", simulation._trCube);
		foreach (EachIR sensor in new[] { simulation._scrSenL, simulation._scrSenM, simulation._scrSenR })
			sensor.gameObject.AddComponent<BoxCollider>();
		simulation._mrenL = simulation._scrSenL.gameObject.AddComponent<MeshRenderer>();
		simulation._mrenM = simulation._scrSenM.gameObject.AddComponent<MeshRenderer>();
		simulation._mrenR = simulation._scrSenR.gameObject.AddComponent<MeshRenderer>();
		simulation._trCamera = Go("Camera", root).transform;
		return simulation._trCube;
	}

	void Build_Control(Main main, RobotConnector robot, Transform root)
	{
		Control_Input input = Add<Control_Input>("Control_Input", root);
		input._Main = main;
		main._scrControl_Input = input;

		// The board tilts the whole field; the grid cells, the placed blocks, the ball and the pins
		// lie on it.
		Transform board = Go("BaseBoard", root).transform;
		input._trBaseBoard = board;
		input._goGround = Go("Ground", board);
		input._goGroundObject = Go("GroundObject", board);
		input._goGroundBtns = Go("GroundBtns", board);
		input._trGrpObject = Go("GrpObject", board).transform;
		input._goUIBaseBoard = Go("UIBaseBoard", board);
		// The cells form rows of 10, with row index i / 10 and column index i % 10. For example, i
		// = 0 sits at (0, 0, 1000) and i = 23 at (300, 0, 800), so z falls by 100 with each row.
		for (int i = 0; i < input._scrBG_Cell.Length; i++)
		{
			Each_BGCell cell = Add<Each_BGCell>("Cell" + i, input._goGroundBtns.transform);
			cell._Control_Input = input;
			cell._nPositionNumber = i;
			cell._colBtn = cell.gameObject.AddComponent<BoxCollider>();
			cell._UISpr = cell.gameObject.AddComponent<UISprite>();
			cell.transform.localPosition = new Vector3(100 * (i % 10), 0, 100 * (10 - i / 10));
			input._scrBG_Cell[i] = cell;
		}
		// Cube and Cylinder are bare template objects. CubeSlash is a template with a script and
		// Body and Head children.
		input._goObj_Cube = Go("Cube", m_prefabs);
		input._goObj_Cylinder = Go("Cylinder", m_prefabs);
		Each_CubeShash slash = Add<Each_CubeShash>("CubeSlash", m_prefabs);
		slash._trBody = Go("Body", slash.transform).transform;
		slash._trHead = Go("Head", slash.transform).transform;
		input._goObj_CubeSlash = slash.gameObject;

		// The camera pivot eases to its place; the camera below it zooms and follows the drone.
		Auto_CamPosition pivot = Add<Auto_CamPosition>("CameraOuter", root);
		input._Auto_CamPosition = pivot;
		input._trCameraOuter = pivot.transform;
		// The zoom camera is a child of the pivot, so the pivot's easing also moves the camera.
		Auto_CamZoom zoom = Add<Auto_CamZoom>("Camera", pivot.transform);
		zoom.gameObject.AddComponent<Camera>();
		zoom._Control_Input = input;
		zoom._fPosZ = -1000;
		input._Auto_CamZoom = zoom;

		// The drone sits under the mode root, not under BaseBoard, so tilting the board does not
		// move it.
		GameObject drone = Go("Drone", root);
		Rigidbody rbDrone = drone.AddComponent<Rigidbody>();
		input._goDrone = drone;
		input._trDroneTail = Go("DroneTail", drone.transform).transform;
		input._trDroneTail.localPosition = new Vector3(0, 50, -150);
		// DroneTail3 sits inside its own case at (0, 100, -300). That case is also handed to
		// Control_Drone.
		Transform droneTail3 = Go("DroneTail3Case", drone.transform).transform;
		input._trDroneTail3 = Go("DroneTail3", droneTail3).transform;
		input._trDroneTail3.localPosition = new Vector3(0, 100, -300);

		GameObject ball = Go("Ball", board);
		input._goBall = ball;
		input._rbBall = ball.AddComponent<Rigidbody>();
		// This case has no tail child. Control_Ball's Left and Forward points are placed under it.
		Transform ballTail3 = Go("BallTail3Case", ball.transform).transform;

		input._goGrpBowlingPin = Go("BowlingPins", board);
		// Fills the first ten slots of Control_Input's pin arrays. Those arrays must already hold
		// at least ten entries.
		for (int i = 0; i < 10; i++)
		{
			GameObject pin = Go("Pin" + i, input._goGrpBowlingPin.transform);
			input._trBowlingPin[i] = pin.transform;
			input._rbBowlingPin[i] = pin.AddComponent<Rigidbody>();
		}

		// The three setting panels carry the controllers, which run only while their panel is
		// active; Set_CodingPlay turns on the panels of the placed objects.
		Transform panels = main._goControlUI_C.transform;
		// The three panels hang under Main's ControlUI_C, not under the mode root.
		Control_Board controlBoard = Add<Control_Board>("Control_Input_BaseBoard", panels);
		controlBoard._RobotConnector = robot;
		controlBoard._Control_Input = input;
		controlBoard._trBaseBoard = board;
		input._goControl_Input_BaseBoard = controlBoard.gameObject;
		foreach (string slot in new[] { "XM", "XP", "YM", "YP" })
			Slot<Each_Control_Board>(controlBoard, slot)._Control_Board = controlBoard;

		Control_Drone controlDrone = Add<Control_Drone>("Control_Input_Drone", panels);
		controlDrone._RobotConnector = robot;
		controlDrone._Control_Input = input;
		controlDrone._rbDrone = rbDrone;
		controlDrone._trDrone = drone.transform;
		// Child points one unit up, left and forward of the drone, so they move and turn with it.
		controlDrone._trUp = Offset("Up", drone.transform, Vector3.up);
		controlDrone._trLeft = Offset("Left", drone.transform, Vector3.left);
		controlDrone._trForward = Offset("Forward", drone.transform, Vector3.forward);
		controlDrone._trCaseDroneTail3 = droneTail3;
		input._Control_Drone = controlDrone;
		input._goControl_Input_Drone = controlDrone.gameObject;
		foreach (string slot in new[] { "U", "D", "TL", "TR", "F", "B", "L", "R" })
			Slot<Each_Control_Drone>(controlDrone, slot)._Control_Drone = controlDrone;

		Control_Ball controlBall = Add<Control_Ball>("Control_Input_Ball", panels);
		controlBall._RobotConnector = robot;
		controlBall._Control_Input = input;
		controlBall._rbBall = input._rbBall;
		controlBall._trBall = ball.transform;
		controlBall._trCaseBallTail3 = ballTail3;
		controlBall._trLeft = Offset("Left", ballTail3, Vector3.left);
		controlBall._trForward = Offset("Forward", ballTail3, Vector3.forward);
		input._goControl_Input_Ball = controlBall.gameObject;
		foreach (string slot in new[] { "TL", "TR", "F", "B", "L", "R" })
			Slot<Each_Control_Ball>(controlBall, slot)._Control_Ball = controlBall;

		// The panels are switched off only after their slots are built. Fill still reaches them
		// later, since it works through reflection.
		foreach (Transform panel in new[] { controlBoard.transform, controlDrone.transform, controlBall.transform })
			panel.gameObject.SetActive(false);
	}

	void Build_AR(Main main, RobotConnector robot, Transform root)
	{
		AR_Marker marker = Add<AR_Marker>("AR_Marker", root);
		main._scrAR_Marker = marker;
		WebCamTextureToMatHelper helper = Add<WebCamTextureToMatHelper>("WebCamTextureToMatHelper", root);
		// The helper's init and dispose events call the marker's handlers.
		helper.OnInitedEvent.AddListener(marker.OnWebCamTextureToMatHelperInited);
		helper.OnDisposedEvent.AddListener(marker.OnWebCamTextureToMatHelperDisposed);
		marker.webCamTextureToMatHelper = helper;
		marker.ARCamera = Go("ARCamera", root).AddComponent<Camera>();
		// UIRoot has no parent, so it sits at the scene root.
		marker._trUIRoot = Go("UIRoot", null).transform;

		Control_AR control = Add<Control_AR>("Control_AR", root);
		control._RobotConnector = robot;
		marker.control_AR = control;
		// There is one MarkerSettings per AR object, with marker id i + 1, so the ids run from 1
		// up. Each AR object starts inactive.
		marker.markerSettings = new MarkerSettings[control._goARObject.Length];
		for (int i = 0; i < marker.markerSettings.Length; i++)
		{
			GameObject goObject = Go("ARObject" + (i + 1), root);
			goObject.SetActive(false);
			control._goARObject[i] = goObject;
			MarkerSettings settings = Add<MarkerSettings>("MarkerSettings" + (i + 1), root);
			settings.markerDesign.id = i + 1;
			settings.ARGameObject = goObject;
			marker.markerSettings[i] = settings;
		}
		// Fan and Head go under the second AR object and Door under the third, so at least three
		// AR objects are needed.
		control._trAR02_Fan = Go("Fan", control._goARObject[1].transform).transform;
		control._trAR02_Head = Go("Head", control._goARObject[1].transform).transform;
		control._trDoor = Go("Door", control._goARObject[2].transform).transform;
	}

	/// <summary>Slider start values, then the handlers that their changes run.</summary>
	void Set_Sliders()
	{
		// Every slider read here is a placeholder made by Fill.
		UIBoard board = Get<UIBoard>();
		// These eight sliders map in order onto AtoD_CutValue0 to AtoD_CutValue7: the three analog
		// sliders first, then port A pins 3 to 7.
		UISlider[] sliCut = { board._UISlAnalog_L, board._UISlAnalog_M, board._UISlAnalog_R, board._UISlPortA_3, board._UISlPortA_4, board._UISlPortA_5, board._UISlPortA_6, board._UISlPortA_7 };
		board._UISlider_Motor1.value = 0.5f;
		board._UISlider_Motor2.value = 0.5f;
		board._scrBufferValue.value = 0f;
		OnChange(board._UISlider_Motor1, board, "Change_DC_Moter1");
		OnChange(board._UISlider_Motor2, board, "Change_DC_Moter2");
		OnChange(board._scrBufferValue, board, "Change_IRAnalogBuffer");
		// Each slider's start value is set before its handler is added.
		for (int i = 0; i < sliCut.Length; i++)
		{
			sliCut[i].value = 0.5f;
			OnChange(sliCut[i], board, "AtoD_CutValue" + i);
		}

		foreach (MonoBehaviour script in m_scripts)
		{
			// Matches any Simulation_Cliff, including a subclass. Its move-time sliders start at 0
			// and run Change_MoveTime1, Change_MoveTime2 and so on.
			Simulation_Cliff cliff = script as Simulation_Cliff;
			if (cliff != null)
				for (int i = 0; i < cliff._sliMoveTime.Length; i++)
				{
					cliff._sliMoveTime[i].value = 0f;
					OnChange(cliff._sliMoveTime[i], cliff, "Change_MoveTime" + (i + 1));
				}

			// Any script with a public _UISlUp field, templates included, is treated as a port
			// slot. It must also have _UISlDown and _UISlMiddle, or the lookups below throw.
			FieldInfo fUp = script.GetType().GetField("_UISlUp");
			if (fUp == null) continue;
			UISlider sliUp = (UISlider)fUp.GetValue(script), sliDown = (UISlider)script.GetType().GetField("_UISlDown").GetValue(script);
			// The start values Up 0, Middle 0.5 and Down 1 match the values a slot's Unlink
			// restores. The Over_ handlers then keep Up at or below Down.
			sliUp.value = 0f;
			((UISlider)script.GetType().GetField("_UISlMiddle").GetValue(script)).value = 0.5f;
			sliDown.value = 1f;
			OnChange(sliUp, script, "Over_SlideUp");
			OnChange(sliDown, script, "Over_SlideDown");
		}
	}

	static void OnChange(UISlider slider, MonoBehaviour target, string method)
	{
		// The method is bound by name as a parameterless Action. A missing or mismatched method
		// makes CreateDelegate throw ArgumentException.
		slider.onChange.Add(new EventDelegate((Action)Delegate.CreateDelegate(typeof(Action), target, method)));
	}

	/// <summary>
	/// A pong bar tagged "Bar" with a box collider. Its _fPosX matches its local x, and it sits at
	/// y -60, z 1000.
	/// </summary>
	Transform Bar(Transform root, string name, float x)
	{
		Bar_Pong bar = Add<Bar_Pong>(name, root);
		bar.tag = "Bar";
		bar.gameObject.AddComponent<BoxCollider>();
		bar._fPosX = x;
		bar.transform.localPosition = new Vector3(x, -60, 1000);
		return bar.transform;
	}

	Ball_Pong Ball(Transform root, string name, Game_Pong pong)
	{
		Ball_Pong ball = Add<Ball_Pong>(name, root);
		ball.gameObject.AddComponent<SphereCollider>();
		ball._Game_Pong = pong;
		return ball;
	}

	/// <summary>A port-mapping slot of a controller, stored in its _scrEachControl_ field.</summary>
	T Slot<T>(MonoBehaviour controller, string slot) where T : MonoBehaviour, new()
	{
		// Adds the slot as a child of the controller and stores it in the field _scrEachControl_
		// plus the slot name. A missing field makes the SetValue call throw.
		T each = Add<T>("EachControl_" + slot, controller.transform);
		controller.GetType().GetField("_scrEachControl_" + slot).SetValue(controller, each);
		return each;
	}

	static Transform Offset(string name, Transform parent, Vector3 offset)
	{
		Transform t = Go(name, parent).transform;
		t.localPosition = offset;
		return t;
	}

	/// <summary>
	/// With worldPositionStays set to false, a new object keeps a zero local position under its
	/// parent. A null parent leaves it at the scene root.
	/// </summary>
	static GameObject Go(string name, Transform parent, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.SetParent(parent, false);
		return go;
	}

	T Add<T>(string name, Transform parent) where T : MonoBehaviour, new()
	{
		return AddTo<T>(Go(name, parent));
	}

	/// <summary>
	/// Every script goes into m_scripts. Only the first of each type outside the template holder
	/// goes into m_byType, and later ones do not replace it. Children of templates also have the
	/// holder as their root.
	/// </summary>
	T AddTo<T>(GameObject go) where T : MonoBehaviour, new()
	{
		T script = go.AddComponent<T>();
		m_scripts.Add(script);
		if (!m_byType.ContainsKey(typeof(T).Name) && go.transform.root != m_prefabs)
			m_byType[typeof(T).Name] = script;
		return script;
	}

	/// <summary>
	/// Gives each empty public art field of a script (objects, transforms, widgets, materials,
	/// cameras, sounds, bodies, colliders) a blank placeholder below the script's object.
	/// </summary>
	static void Fill(MonoBehaviour script)
	{
		// Skips scripts from other assemblies, and leaves fields that are already set untouched.
		if (script.GetType().Assembly != typeof(Main).Assembly) return;
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// Fills a single art field that is null. A field holding a script from this game's
			// assembly is not art, so it stays null unless a builder linked it.
			if (Is_Art(f.FieldType) && f.GetValue(script) == null)
				f.SetValue(script, Placeholder(f.FieldType, script.name + "." + f.Name, script.transform));
			Array array = f.GetValue(script) as Array;
			// Only arrays that already exist are filled, slot by slot. A null array stays null.
			// Placeholder names add the index, as in "Cube1._UISprPowerGauge0".
			if (array == null || !Is_Art(f.FieldType.GetElementType())) continue;
			for (int i = 0; i < array.Length; i++)
				if (array.GetValue(i) == null)
					array.SetValue(Placeholder(f.FieldType.GetElementType(), script.name + "." + f.Name + i, script.transform), i);
		}
	}

	static bool Is_Art(Type t)
	{
		// Compares exact types, so a field declared as Texture2D does not count as art here.
		if (t == typeof(GameObject) || t == typeof(Material) || t == typeof(Texture)) return true;
		// Any component type from UnityEngine's assembly or from UISprite's assembly counts as
		// art.
		return typeof(Component).IsAssignableFrom(t) && (t.Assembly == typeof(GameObject).Assembly || t.Assembly == typeof(UISprite).Assembly);
	}

	static object Placeholder(Type t, string name, Transform parent)
	{
		// Material and Texture are built with their parameterless constructor and are not placed
		// on any object.
		if (t == typeof(Material) || t == typeof(Texture)) return Activator.CreateInstance(t);
		GameObject go = Go(name, parent);
		if (t == typeof(GameObject)) return go;
		if (t == typeof(Transform)) return go.transform;
		// Any other component type is added to the new object by calling the generic AddComponent
		// through reflection.
		return typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
	}
}
