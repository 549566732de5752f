/*
 * xUnit facts that boot a fresh scene with Play.Boot and drive it as a user would: through Main's
 * mode and button methods, the static Input state, board samples from Play.Board or a
 * BoardStandIn, and a counted number of frames from Play.Frames. They then check public fields of
 * the scripts. Frame counts matter, because most asserts sit just before or just after a change,
 * so one frame more or fewer can see a different state. Keys and mouse buttons set through Input
 * stay held until they are set false, while their down edges last one frame. Tests that need the
 * serial board hold a BoardStandIn in a using block, so it is disposed when the test ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test a job, driven from Main as a user would.</summary>
public class JobTests
{
	[Fact]
	public void PortSearch_ListsTheBoard()
	{
		using (BoardStandIn board = new BoardStandIn())
		{
			Scene scene = Play.Boot();
			Main main = scene.Get<Main>();
			Assert.Contains(board.link, main._UIPortList.items);
			// The selection is the first listed port, which need not be the board's link.
			Assert.Equal(main._UIPortList.items[0], main._UIPortList.value);

			// Once the board has quit its link is expected to be gone, so a new Search_Ports must
			// drop it from the list.
			board.Quit();
			main.Search_Ports();
			Assert.DoesNotContain(board.link, main._UIPortList.items);
		}
	}

	[Fact]
	public void Connect_BringsSamples_AndDisconnectShowsConnect()
	{
		using (BoardStandIn board = new BoardStandIn())
		{
			Scene scene = Play.Boot();
			Main main = board.Connect(scene);
			RobotConnector robot = scene.Get<RobotConnector>();
			Assert.True(main._BtnDisconnect.activeSelf);

			// Each typed line changes one field of the board's sample line: eight analog values,
			// then port C's eight digits and port D's seven. RobotConnector reads these fields
			// back.
			board.Type("A2 300");
			board.Type("C 00010000");
			board.Type("D 0000100");
			// Samples come about every 20 ms, so the test waits on the condition instead of
			// counting frames.
			Assert.True(Play.Until(() => robot._nADC[2] == 300 && robot._strPortC == "00010000" && robot._strPortD == "0000100"));

			// After Disconnect_Port no samples are read, so A2 keeps the 300 it had although the
			// board now sends 100.
			main.Disconnect_Port();
			Assert.True(main._BtnConnect.activeSelf);
			board.Type("A2 100");
			Play.Frames(30);
			Assert.Equal(300, robot._nADC[2]);

			board.Quit();
			// Connecting to a board that has quit fails. The Connect button comes back, and 15
			// frames later the port list no longer holds the link.
			board.Connect(scene);
			Assert.True(Play.Until(() => main._BtnConnect.activeSelf));
			Play.Frames(15);
			Assert.DoesNotContain(board.link, main._UIPortList.items);
		}
	}

	[Fact]
	public void BoardLight_FollowsChangingValues_AndF1ShowsState()
	{
		Scene scene = Play.Boot();
		Main main = scene.Get<Main>();
		// With board values unchanged for 11 frames the board light is off.
		Play.Frames(11);
		Assert.False(main._sprBoardOn.enabled);

		// Changing one value from 512 to 513 counts as a change and lights the board light on the
		// next frame. After 11 more unchanged frames it is off again.
		Play.Board(scene, 513, 512, 512);
		Play.Frames(1);
		Assert.True(main._sprBoardOn.enabled);
		Play.Frames(11);
		Assert.False(main._sprBoardOn.enabled);

		// Holding F1 for three frames shows the board state panel, and it hides within one frame
		// of release.
		Input.SetKey(KeyCode.F1, true);
		Play.Frames(3);
		Assert.True(main._goBoardState.activeSelf);
		Input.SetKey(KeyCode.F1, false);
		Play.Frames(1);
		Assert.False(main._goBoardState.activeSelf);
	}

	[Fact]
	public void Buttons_WindowLinksQuitAndMenus()
	{
		Scene scene = Play.Boot();
		Main main = scene.Get<Main>();
		// The screen starts at Screen.Reset's 1024x600 windowed size. Full screen takes
		// Screen.currentResolution's width, 1920, and a second toggle returns to 600 high and
		// windowed.
		Assert.Equal(1024, Screen.width);
		main.ChangeWindowFull();
		Assert.True(Screen.fullScreen);
		Assert.Equal(Screen.currentResolution.width, Screen.width);
		main.ChangeWindowFull();
		Assert.Equal(600, Screen.height);
		Assert.False(Screen.fullScreen);

		main.WWW_DalrinexArduino();
		Assert.Equal("http://kit-home.example", Application.lastURL);
		Assert.False(main._goBtnDeviceManager.activeSelf);

		// Opening one category hides the other category's group.
		main.Category_Game();
		Assert.True(main._goGrp_Game.activeSelf);
		main.Category_Simulation();
		Assert.False(main._goGrp_Game.activeSelf);
		Assert.True(main._goGrp_Simulation.activeSelf);
		// A left click at (500, 100), away from the menu, leaves the Simulation group open on the
		// first frame and has closed it by frame 13.
		Input.mousePosition = new Vector3(500, 100, 0);
		Input.SetMouseButton(0, true);
		Play.Frames(1);
		Assert.True(main._goGrp_Simulation.activeSelf);
		Play.Frames(12);
		Assert.False(main._goGrp_Simulation.activeSelf);

		main.AppQuit();
		Assert.True(Application.quit);
	}

	[Fact]
	public void Monitor_ShowsRawCalibratedFilteredPortsAndThresholds()
	{
		Scene scene = Play.Boot();
		Shell shell = new Shell(scene);
		// One raw line holds eight analog values, then port C and port D, and ReadLine is expected
		// to accept it.
		Assert.True(scene.Get<RobotConnector>().ReadLine("100,900,512,300,0,0,0,1023,00010000,0000100"));
		shell.Execute("wait 0.05");
		// The shell reads fields by path and prints them as text, so arrays show as [a, b] and
		// vectors use Vector3.ToString's two decimals.
		Assert.Equal("100", shell.Execute("UIBoard._lblAnalog_L.text"));
		Assert.Equal("[0, 900]", shell.Execute("UIBoard._nUseAnalog_M"));
		Assert.Equal("200", shell.Execute("UIBoard._lblAnalog1024_L.text"));
		Assert.Equal("1023", shell.Execute("UIBoard._nAnalog1024_Filter_M"));
		Assert.Equal("(0.00, 40.22, 0.00)", shell.Execute("UIBoard._trLight.localEulerAngles"));
		// Digits count from the right. Port C 00010000 has its 1 in place 4, which lights digital
		// 4, and port D 0000100 has its 1 in place 2, which lights bar D2.
		Assert.Equal("True", shell.Execute("UIBoard._UISprDigital_4.enabled"));
		Assert.Equal("True", shell.Execute("UIBoard._UISprBar_D2.enabled"));
		Assert.Equal("300", shell.Execute("UIBoard._UIlblValue_A3.text"));
		Assert.Equal("False", shell.Execute("UIBoard._bConvDigi_7"));
		Assert.Equal("True", shell.Execute("UIBoard._UILblConDigi4_On.enabled"));

		// Assigning a slider through the shell echoes the new value. At 0.1 of the range the left
		// cut label reads 102.
		Assert.Equal("0.1", shell.Execute("UIBoard._UISlAnalog_L.value = 0.1"));
		Assert.Equal("102", shell.Execute("UIBoard._lblCut_L.text"));
		// One second later sensor 0, at raw 100, converts to True. Cube 4 has moved below -0.4 and
		// cube 1 above 0.8.
		shell.Execute("wait 1");
		Assert.Equal("True", shell.Execute("UIBoard._bConvDigi_0"));
		Assert.True(scene.Get<UIBoard>()._scrCube4.transform.localPosition.y < -0.4f);
		Assert.True(scene.Get<UIBoard>()._scrCube1.transform.localPosition.y > 0.8f);
	}

	[Fact]
	public void MonitorOutputs_SendLedMotorAndResetBytes()
	{
		using (BoardStandIn board = new BoardStandIn())
		{
			Scene scene = Play.Boot();
			Main main = board.Connect(scene);
			UIBoard ui = scene.Get<UIBoard>();
			board.Drain();

			// Each output reaches the board as three bytes printed as HW MODE VALUE: LED 0 gives 3
			// 2 1 and port D pin 6 gives 4 2 7.
			ui.LED0_Out();
			Assert.True(board.WaitFor("3 2 1"));
			ui.LEDPortD6_Out();
			Assert.True(board.WaitFor("4 2 7"));
			// The expected motor bytes fit |slider − 0.5| × 200, with mode 1 above the middle and
			// mode 2 below it. So 0.9 gives 1 1 80 and 0.2 gives 2 2 60.
			ui._UISlider_Motor1.value = 0.9f;
			Assert.True(board.WaitFor("1 1 80"));
			ui._UISlider_Motor2.value = 0.2f;
			Assert.True(board.WaitFor("2 2 60"));

			// Entering the pump game stops both motors (mode 3), sends LED commands and stops the
			// motors again. Afterwards LED 0 is off and motor 2's slider is back at the middle,
			// 0.5.
			main.Mode_Game_Pump();
			foreach (string command in new[] { "1 3 0", "2 3 0", "3 1 1", "3 1 8", "4 1 3", "4 1 7", "1 3 0", "2 3 0" })
				Assert.True(board.WaitFor(command), command);
			Assert.False(ui._b8LED_Out[0]);
			Assert.Equal(0.5f, ui._UISlider_Motor2.value);
		}
	}

	[Fact]
	public void Pong_BarsFollowSensors_AndMiddleHeldStarts()
	{
		Scene scene = Play.Boot();
		Game_Pong pong = scene.Get<Game_Pong>();
		scene.Get<Main>().Mode_Game_Pong();
		Assert.True(pong._scrBall1.gameObject.activeSelf);
		Play.Frames(1);
		Play.Board(scene, 0, 512, 512);
		Play.Frames(12);
		// Twelve frames after the sample the two bars sit at the heights given for the values 0
		// and 512, checked to two decimals.
		Assert.Equal(-469.6f, pong._trBar1P.localPosition.y, 2);
		Assert.Equal(348.8f, pong._trBar2P.localPosition.y, 2);

		// A hit on bar 1 sets that bar's x to -500 and shows the ball's flash.
		pong._scrBall1.OnTriggerEnter(pong._trBar1P.GetComponent<Collider>());
		Assert.Equal(-500f, pong._trBar1P.localPosition.x, 2);
		Assert.True(pong._scrBall1._goFlash.activeSelf);

		// Holding the first two values at 0 for 41 frames brings the start count to 31 and puts
		// the ball at (0, -60, 1000). The tolerance allows one frame of motion at 7.2 units a
		// second.
		Play.Board(scene, 0, 0, 512);
		Play.Frames(40);
		Vector3 start = pong._scrBall1.transform.localPosition;
		Play.Frames(1);
		Assert.Equal(31, pong._nStartCheck);
		Assert.True((start - new Vector3(0, -60, 1000)).magnitude < 7.2f / 60);
	}

	[Fact]
	public void Fighter_TiltsFiresAndExplodesEnemies()
	{
		Scene scene = Play.Boot();
		Game_Fighter fighter = scene.Get<Game_Fighter>();
		scene.Get<Main>().Mode_Game_Fighter();
		Play.Frames(1);
		Play.Board(scene, 0, 512, 512);
		// After 60 frames with the first value at 0 the fighter is at -20. eulerAngles reports
		// this as 340 because angles wrap into 0..360. Between 11 and 13 lasers exist by then.
		Play.Frames(60);
		Assert.Equal(-20, fighter._nFighterAngle);
		Assert.Equal(340f, fighter._trFighter.localEulerAngles.z, 0);
		Assert.InRange(fighter._goLaserCase.transform.childCount, 11, 13);

		// Play.Until gets a limit of 20 here to wait for the first enemy ball.
		Assert.True(Play.Until(() => fighter._goBallCase.transform.childCount > 0, 20));
		Ball_Enemy enemy = fighter._goBallCase.transform.GetChild(0).GetComponent<Ball_Enemy>();
		// Six laser hits set off the explosion and hide the ball's renderer. After 181 frames the
		// enemy compares equal to null, as a destroyed Unity object does.
		for (int i = 0; i < 6; i++)
			enemy.OnTriggerEnter(fighter._goLaserCase.transform.GetChild(i).GetComponent<Collider>());
		Assert.True(enemy._goExplosion.activeSelf);
		Assert.False(enemy._renBall.enabled);
		Play.Frames(181);
		Assert.True(enemy == null);
	}

	[Fact]
	public void Shuriken_FastSweepThrows()
	{
		Scene scene = Play.Boot();
		Game_Shuriken game = scene.Get<Game_Shuriken>();
		scene.Get<Main>().Mode_Game_Shuriken();
		Play.Frames(1);
		Assert.Equal(1, game._goShurikenCase.transform.childCount);
		// The 1 moves through places 1, 2, 3 and 5 from the right in consecutive frames and then
		// clears. That fast sweep throws a second shuriken whose speed should be 2.3 cubed, about
		// 12.17.
		foreach (string port in new[] { "00000010", "00000100", "00001000", "00100000", "00000000" })
		{
			Play.Board(scene, 512, 512, 512, port);
			Play.Frames(1);
		}
		Assert.Equal(2, game._goShurikenCase.transform.childCount);
		Auto_Shuriken star = game._goShurikenCase.transform.GetChild(1).GetComponent<Auto_Shuriken>();
		Assert.Equal(2.3f * 2.3f * 2.3f, Play.Private<float>(star, "_fSpeed"), 2);

		// A hit on the first shuriken sets the thrown one's z to 1450 and plays its hit sound
		// once.
		star.OnTriggerEnter(game._goShurikenCase.transform.GetChild(0).GetComponent<Collider>());
		Assert.Equal(1450f, star.transform.localPosition.z);
		Assert.Equal(1, star._sndHit.playCount);
	}

	[Fact]
	public void MazeGame_GoesForward_AndTurnsOnOneSensor()
	{
		Scene scene = Play.Boot();
		Game_Maze maze = scene.Get<Game_Maze>();
		scene.Get<Main>().Mode_Game_Maze();
		// With no sample the cube moves forward, reaching z 105 to 111 after 60 frames at height
		// 2960.
		Play.Frames(60);
		Assert.InRange(maze._trCube.localPosition.z, 105f, 111f);
		Assert.Equal(2960f, maze._trCube.localPosition.y);

		// With the first value at 0 for 61 frames the cube turns to 258..265 degrees, which is 95
		// to 102 degrees the other way before wrapping.
		Play.Board(scene, 0, 512, 512);
		Play.Frames(61);
		Assert.InRange(maze._trCube.localEulerAngles.y, 258f, 265f);
	}

	[Fact]
	public void Pump_InflatesOnNewPositions_AndPops()
	{
		Scene scene = Play.Boot();
		Game_Pump pump = scene.Get<Game_Pump>();
		scene.Get<Main>().Mode_Game_Pump();
		// Alternating 00000100 and 00001000 gives a new handle position every frame. The expected
		// scale adds 0.15 and loses 1/60 each frame: 1 + 50 × (0.15 − 0.0167) ≈ 7.67.
		for (int i = 0; i < 50; i++)
		{
			Play.Board(scene, 512, 512, 512, i % 2 == 0 ? "00000100" : "00001000");
			Play.Frames(1);
		}
		Assert.Equal(1f + 50 * (0.15f - 1f / 60), pump._goBalloon.transform.localScale.x, 1);
		Assert.Equal(-413f, pump._goHandle.transform.localPosition.y);
		// 70 more steps pop the balloon, playing the pop sound once.
		for (int i = 0; i < 70; i++)
		{
			Play.Board(scene, 512, 512, 512, i % 2 == 0 ? "00000100" : "00001000");
			Play.Frames(1);
		}
		Assert.Equal(1, pump._snd_Pop.playCount);

		// Leaving and re-entering the pump game puts the handle back at -393 and the balloon at
		// scale 1. One frame later the handle reads -413 again.
		scene.Get<Main>().Mode_Monitor();
		scene.Get<Main>().Mode_Game_Pump();
		Assert.Equal(-393f, pump._goHandle.transform.localPosition.y);
		Assert.Equal(1f, pump._goBalloon.transform.localScale.x);
		Play.Frames(1);
		Assert.Equal(-413f, pump._goHandle.transform.localPosition.y);
	}

	[Fact]
	public void Drone_ClimbsToTheMiddleSensor_AndF12CodesSwitchKeyboardMode()
	{
		Scene scene = Play.Boot();
		Game_Drone drone = scene.Get<Game_Drone>();
		LockManager lockManager = scene.Get<LockManager>();
		scene.Get<Main>().Mode_Game_Drone();
		// With no samples the drone climbs only to 0..30 in 60 frames.
		Play.Frames(60);
		Assert.InRange(drone._Cur_Hight, 0f, 30f);

		// Change_ControlMode shows mode 1.
		drone.Change_ControlMode();
		Assert.Equal("1", drone._lblControlMode.text);
		// F12 followed by Up, Down, Left, Right and Up turns keyboard mode on and shows the
		// keyboard panel. Ending the sequence with Down instead turns it off and sets control mode
		// 3.
		foreach (KeyCode key in new[] { KeyCode.F12, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow })
			Play.Key(key);
		Assert.True(drone._bKeyboardMode);
		Assert.True(lockManager._goUIKeyboard.activeSelf);
		// Holding W for 60 frames lifts the drone to 485..495.
		Input.SetKey(KeyCode.W, true);
		Play.Frames(60);
		Input.SetKey(KeyCode.W, false);
		Assert.InRange(drone._Cur_Hight, 485f, 495f);

		foreach (KeyCode key in new[] { KeyCode.F12, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.DownArrow })
			Play.Key(key);
		Assert.False(drone._bKeyboardMode);
		Assert.False(drone._bIsControlType1);
		Assert.Equal("3", drone._lblControlMode.text);

		foreach (KeyCode key in new[] { KeyCode.F12, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow })
			Play.Key(key);
		// Holding D for 20 frames turns the inner drone past 50 degrees, and the direction marker
		// follows within 0.1 degrees.
		Input.SetKey(KeyCode.D, true);
		Play.Frames(20);
		Input.SetKey(KeyCode.D, false);
		Assert.InRange(drone._trDirectionUIOffset.localEulerAngles.y, drone._trInnerDrone.localEulerAngles.y - 0.1f, drone._trInnerDrone.localEulerAngles.y + 0.1f);
		Assert.True(drone._trInnerDrone.localEulerAngles.y > 50);
	}

	[Fact]
	public void MazeSimulation_DrivesByTiles_CountsBalls_AndResets()
	{
		Scene scene = Play.Boot();
		Simulation_Maze maze = scene.Get<Simulation_Maze>();
		scene.Get<Main>().Mode_Simulation_Maze();
		// With command 7 and the move-time slider at 0.5, the cube goes from z 100 to about 100.5
		// in 60 frames.
		maze.ChangeCliffCommand_7();
		maze._sliMoveTime[6].value = 0.5f;
		maze.Start_Stop();
		Play.Frames(60);
		Assert.InRange(maze._trCube.localPosition.z, 100.45f, 100.55f);

		SimulationMazeBall ball = maze._scrMazeBall[2];
		// Touching ball 2 scores one point, and the ball is hidden within 13 frames. Start_Stop
		// then resets the score, the ball and the cube's z to 100.
		maze._trCube.GetComponent<SimulationMazeCube>().SendMessage("OnTriggerEnter", ball._colBall);
		Assert.Equal("1", maze._lblPoint.text);
		Play.Frames(13);
		Assert.False(ball.gameObject.activeSelf);

		maze.Start_Stop();
		Assert.Equal("0", maze._lblPoint.text);
		Assert.True(ball.gameObject.activeSelf);
		Assert.Equal(100f, maze._trCube.localPosition.z);
	}

	[Fact]
	public void LineSimulation_RunsCheckedTilesThenFinishes()
	{
		Scene scene = Play.Boot();
		Simulation_Line line = scene.Get<Simulation_Line>();
		scene.Get<Main>().Mode_Simulation_Line();
		// Cell 1 is checked and its move changed twice before the tracer is placed at Point0,0.
		line.scrCell[1].Check_OnOff();
		line.scrCell[1].ChangeLineMove();
		line.scrCell[1].ChangeLineMove();
		line._scrLineTracer.SendMessage("OnTriggerEnter", Point("Point0,0"));
		line.Start_Stop();
		Play.Frames(1);
		Assert.Equal(ECellState.WORKING, line.scrCell[0]._eCellState);
		// After reaching Point0,1 and then the floor, the tracer ends at z 20 and turns to about
		// 90 degrees over 62 frames. One frame later the finish state shows.
		Play.Frames(40);
		line._scrLineTracer.SendMessage("OnTriggerEnter", Point("Point0,1"));
		line._scrLineTracer.SendMessage("OnTriggerEnter", new GameObject("Floor").AddComponent<BoxCollider>());
		Play.Frames(21);
		Assert.Equal(20f, line._goLineTracer.transform.localPosition.z, 1);
		Play.Frames(62);
		Assert.InRange(line._goLineTracer.transform.localEulerAngles.y, 89.9f, 91.6f);
		Play.Frames(1);
		Assert.True(line._goState_Finish.activeSelf);
	}

	static Collider Point(string name)
	{
		return GameObject.Find(name).GetComponent<Collider>();
	}

	[Fact]
	public void CliffSimulation_StopsWhenAllSensorsSeeFloor()
	{
		Scene scene = Play.Boot();
		Simulation_Cliff cliff = scene.Get<Simulation_Cliff>();
		scene.Get<Main>().Mode_Simulation_Cliff();
		// Command 7 shows the straight icon and moves the cube about 0.5 forward in 60 frames.
		cliff.ChangeCliffCommand_7();
		Assert.Equal("Icon_Straight", cliff._UICliffSpr7.spriteName);
		cliff.Start_Stop();
		Play.Frames(60);
		Assert.InRange(cliff._trCube.localPosition.z, 100.45f, 100.55f);

		// Once all three sensors report floor the cube stays put: the z read two frames later is
		// unchanged 30 frames on, and the left sensor's renderer turns green.
		foreach (EachIR sensor in new[] { cliff._scrSenL, cliff._scrSenM, cliff._scrSenR })
			sensor.SendMessage("OnTriggerEnter", new GameObject("Floor").AddComponent<BoxCollider>());
		Play.Frames(2);
		float z = cliff._trCube.localPosition.z;
		Play.Frames(30);
		Assert.Equal(z, cliff._trCube.localPosition.z);
		Assert.Equal(cliff._matGreen, cliff._mrenL.material);
	}

	[Fact]
	public void ControlEditor_PlacesBlocks_HeightRotation_AndCamera()
	{
		Scene scene = Play.Boot();
		Control_Input input = scene.Get<Control_Input>();
		scene.Get<Main>().Mode_Control_Input();
		Play.Frames(1);
		// The first Start_Edit leaves _bIsStart false. After 70 frames the camera has reached
		// (500, 100, 500).
		input.Start_Edit();
		Assert.False(input._bIsStart);
		Play.Frames(70);
		Assert.Equal(new Vector3(500, 100, 500), input._trCameraOuter.localPosition);

		// Cell 12 gets a cube, and one Up press gives it a height scale of 2 at the cell's own
		// position.
		input._scrBG_Cell[12].ClickBG_EachCell();
		input.Create_Cube1();
		Play.Key(KeyCode.UpArrow);
		GameObject cube = input._scrBG_Cell[12]._goObject;
		Assert.Equal(2f, cube.transform.localScale.y);
		Assert.Equal(input._scrBG_Cell[12].transform.position, cube.transform.position);

		// With Space held, clicking cell 13 repeats the last cube at level 2 and shows item button
		// 5.
		Input.SetKey(KeyCode.Space, true);
		Play.Frames(1);
		input._scrBG_Cell[13].ClickBG_EachCell();
		Input.SetKey(KeyCode.Space, false);
		Assert.Equal(EObject.CUBE, input._scrBG_Cell[13]._eCurObject);
		Assert.Equal(2, input._scrBG_Cell[13]._nLevel);
		Assert.True(input._goSelectItemUI[5].activeSelf);

		// A slash cube raised twice and turned Left has body scale 2, its head at y 100 and head
		// yaw 270.
		input._scrBG_Cell[14].ClickBG_EachCell();
		input.Create_CubeSlash1();
		Play.Key(KeyCode.UpArrow);
		Play.Key(KeyCode.UpArrow);
		Play.Key(KeyCode.LeftArrow);
		Each_CubeShash slash = input._scrBG_Cell[14]._Each_CubeShash;
		Assert.Equal(2f, slash._trBody.localScale.y);
		Assert.Equal(100f, slash._trHead.localPosition.y);
		Assert.Equal(270f, slash._trHead.localEulerAngles.y, 1);

		// Dragging with the left button from y 300 to y 360 pitches the camera to 60 degrees. One
		// scroll step sets the zoom to -900.
		Input.mousePosition = new Vector3(512, 300, 0);
		Input.SetMouseButton(0, true);
		Play.Frames(1);
		Input.mousePosition = new Vector3(512, 360, 0);
		Input.mouseScrollDelta = new Vector2(0, 1);
		Play.Frames(1);
		Assert.Equal(60f, input._trCameraOuter.localEulerAngles.x, 1);
		Assert.Equal(-900f, input._Auto_CamZoom._fPosZ);

		// After a drone is put on cell 55, one camera-mode turn gives TRACE3, which follows the
		// drone's tail.
		input._scrBG_Cell[55].ClickBG_EachCell();
		input.Put_Drone();
		input.Start_Edit();
		input.Rotate_CamMode();
		Assert.Equal(ECAMMODE.TRACE3, input._curCamMode);
		Assert.Equal(input._trDroneTail3, input._Auto_CamZoom._trTarget);
	}

	[Fact]
	public void TiltBoard_FollowsMappedPorts()
	{
		Scene scene = Play.Boot();
		Control_Input input = Control_Play(scene, 44, EObject.BOARD);
		Control_Board board = scene.Get<Control_Board>();
		// AutoSetting_LR maps the ports. With the first value at 0 for 30 frames XM outputs 100,
		// XP outputs 50 and the board tilts 22.5 degrees.
		board.AutoSetting_LR();
		input.Start_Edit();
		Play.Board(scene, 0, 512, 512);
		Play.Frames(30);
		Assert.Equal(100, board._scrEachControl_XM._nFinalOutValue);
		Assert.Equal(50, board._scrEachControl_XP._nFinalOutValue);
		Assert.Equal(22.5f, input._trBaseBoard.localEulerAngles.z, 1);

		board._scrEachControl_XM._UISlUp.value = 0.5f;
		board._scrEachControl_XM._UISlDown.value = 0.5f;
		Play.Frames(1);
		Assert.Equal(100, board._scrEachControl_XM._nFinalOutValue);
	}

	/// <summary>Control mode in edit, one object put on a cell.</summary>
	internal static Control_Input Control_Play(Scene scene, int cell, EObject obj)
	{
		Control_Input input = scene.Get<Control_Input>();
		scene.Get<Main>().Mode_Control_Input();
		Play.Frames(1);
		// Callers call Start_Edit again after their own setup, before they send samples.
		input.Start_Edit();
		input._scrBG_Cell[cell].ClickBG_EachCell();
		input.Put_Object(obj);
		return input;
	}

	[Fact]
	public void DroneControl_FollowsMappedPorts()
	{
		Scene scene = Play.Boot();
		Control_Input input = Control_Play(scene, 55, EObject.DRONE);
		Control_Drone drone = scene.Get<Control_Drone>();
		drone.AutoSetting();
		Assert.Equal("1", drone._UILblModeNum.text);
		input.Start_Edit();
		Vector3 start = input._goDrone.transform.position;
		// A 1 in place 1 of port C drives U to 60 and F to 30. In 30 frames the drone rises more
		// than 10 and moves forward more than 1.
		Play.Board(scene, 512, 512, 512, "00000010");
		Play.Frames(30);
		Assert.Equal(60, drone._scrEachControl_U._nFinalOutValue);
		Assert.Equal(30, drone._scrEachControl_F._nFinalOutValue);
		Assert.True(input._goDrone.transform.position.y > start.y + 10);
		Assert.True(input._goDrone.transform.position.z > start.z + 1);

		// With F's sliders at 0.3 its output reads 60 on the next frame, double the 30 before.
		drone._scrEachControl_F._UISlUp.value = 0.3f;
		drone._scrEachControl_F._UISlDown.value = 0.3f;
		Play.Frames(1);
		Assert.Equal(60, drone._scrEachControl_F._nFinalOutValue);
	}

	[Fact]
	public void BallControl_FollowsMappedPorts()
	{
		Scene scene = Play.Boot();
		Control_Input input = Control_Play(scene, 33, EObject.BALL);
		Control_Ball ball = scene.Get<Control_Ball>();
		ball.AutoSetting();
		input.Start_Edit();
		Vector3 start = input._goBall.transform.position;
		// The second value at 0 gives F an output of 60 with L and R equal. The ball therefore
		// rolls forward with no sideways motion.
		Play.Board(scene, 512, 0, 512);
		Play.Frames(30);
		Assert.Equal(60, ball._scrEachControl_F._nFinalOutValue);
		Assert.Equal(ball._scrEachControl_L._nFinalOutValue, ball._scrEachControl_R._nFinalOutValue);
		Vector3 moved = input._goBall.transform.position - start;
		Assert.True(moved.z > 1);
		Assert.Equal(0f, moved.x, 3);

		ball._scrEachControl_F._UISlUp.value = 0.3f;
		ball._scrEachControl_F._UISlDown.value = 0.3f;
		Play.Frames(1);
		Assert.Equal(60, ball._scrEachControl_F._nFinalOutValue);
	}

	[Fact]
	public void AR_FindsCameras_PlacesObjects_FlipsAndSwitches()
	{
		Scene scene = Play.Boot();
		AR_Marker ar = scene.Get<AR_Marker>();
		Control_AR control = scene.Get<Control_AR>();
		scene.Get<Main>().Mode_AR_Marker();
		Play.Frames(1);
		// _sprCam shows while no camera is listed and hides once a camera delivers frames.
		Assert.True(ar._sprCam.enabled);

		// Marker 1 maps to AR object 0. Its camera-space position (10, 20, 500) lands at (10, -20,
		// 500) with y flipped after 33 frames.
		WebCamTexture.AddCamera("cam0", false).ShowMarker(1, 10, 20, 500, 0);
		Play.Frames(33);
		Assert.False(ar._sprCam.enabled);
		Assert.Equal(41.11f, ar.ARCamera.fieldOfView, 2);
		Assert.True(control._goARObject[0].activeSelf);
		Assert.Equal(new Vector3(10, -20, 500), control._goARObject[0].transform.position);

		// Invert_X negates x on the next frame.
		ar.Invert_X();
		Play.Frames(1);
		Assert.Equal(new Vector3(-10, -20, 500), control._goARObject[0].transform.position);

		// A second, front-facing camera adds a second camera button. Switching to it shows marker
		// 2's object 1 and hides object 0.
		WebCamTexture.AddCamera("cam1", true).ShowMarker(2, 0, 0, 300, 0);
		Play.Frames(33);
		Assert.True(ar._goBtnCam[1].activeSelf);
		ar.ChangeCam2();
		Play.Frames(1);
		Assert.False(control._goARObject[0].activeSelf);
		Assert.True(control._goARObject[1].activeSelf);

		// Back on cam0, object 0 is at x 10 again, so the earlier X flip does not survive the
		// camera switches.
		ar.ChangeCam1();
		Play.Frames(1);
		Assert.Equal(new Vector3(10, -20, 500), control._goARObject[0].transform.position);
	}

	[Fact]
	public void ARObjects_FollowTheBoard()
	{
		Scene scene = Play.Boot();
		Control_AR control = scene.Get<Control_AR>();
		scene.Get<Main>().Mode_AR_Marker();
		// Marker 2 shows icon 1. The first value at 0, then a 1 in place 1 of port C, selects
		// object 2 at speed 5. One frame at Time's 1/60 step turns its fan 1000/60 ≈ 16.7 degrees.
		WebCamTexture.AddCamera("cam0", false).ShowMarker(2, 0, 0, 300, 0);
		Play.Frames(33);
		Assert.True(control._goARIcon[1].activeSelf);

		Play.Board(scene, 0, 512, 512);
		Play.Frames(1);
		Play.Board(scene, 512, 512, 512, "00000010");
		Play.Frames(1);
		Assert.Equal(2, control._nCelectObjNum);
		Assert.Equal(5, control._nSpeed);
		Play.Frames(1);
		Assert.Equal(1000f / 60, control._trAR02_Fan.localEulerAngles.z, 0);
	}

	[Fact]
	public void DecorAndButtonHelpers()
	{
		Scene scene = Play.Boot();
		// After 29 frames the auto-rotating object faces 250 degrees.
		Play.Frames(29);
		Assert.Equal(250f, scene.Get<AutoRotate>().transform.localEulerAngles.y, 0);

		Main main = scene.Get<Main>();
		ClickBtn button = scene.Get<ClickBtn>();
		// The game group is opened first. A click with touch id -3 leaves it open, and one with -1
		// closes it.
		main.OpenCategory_Game();
		UICamera.currentTouchID = -3;
		button.SendMessage("OnClick");
		Assert.True(main._goGrp_Game.activeSelf);
		UICamera.currentTouchID = -1;
		button.SendMessage("OnClick");
		Assert.False(main._goGrp_Game.activeSelf);
	}
}
