/*
 * Checks the program's rules one scene at a time. Each test boots a fresh scene with Play.Boot,
 * drives it through public methods, reflection or simulated keys, and then runs frames with
 * Play.Frames before asserting, because most effects only appear after a frame. Board readings go
 * in either as raw lines to RobotConnector.ReadLine or through Play.Board. The connection tests
 * start an external board process.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// ReadLine accepts only a line with eight integer readings from 0 to 1023, an 8-digit binary
	/// port C string and a 7-digit binary port D string. A trailing carriage return is tolerated.
	/// </summary>
	[Fact]
	public void BoardLine_GoodLineApplies_ShortOrGarbageIsSkipped()
	{
		Scene scene = Play.Boot();
		RobotConnector robot = scene.Get<RobotConnector>();
		// Before any line is read, every reading is 512 and both port strings are all zeros.
		Assert.Equal(new[] { 512, 512, 512, 512, 512, 512, 512, 512 }, robot._nADC);
		Assert.Equal("00000000", robot._strPortC);
		Assert.Equal("0000000", robot._strPortD);

		Assert.True(robot.ReadLine("1,2,3,4,5,6,7,1023,10000000,0000001\r"));
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 1023 }, robot._nADC);
		Assert.Equal("10000000", robot._strPortC);

		// Each line breaks one rule: seven readings, 1024, a letter, the digit 2, a six-digit port
		// D, or an empty line. The line is passed as the assert message so a failure names it. A
		// rejected line leaves the last good values in place, so reading 0 stays 1 and port D
		// stays "0000001".
		foreach (string line in new[] { "9,9,9,9,9,9,9,00000000,0000000", "9,9,9,9,9,9,9,1024,00000000,0000000", "x,9,9,9,9,9,9,9,00000000,0000000", "9,9,9,9,9,9,9,9,0000002,0000000", "9,9,9,9,9,9,9,9,00000000,000000", "" })
			Assert.False(robot.ReadLine(line), line);
		Assert.Equal(1, robot._nADC[0]);
		Assert.Equal("0000001", robot._strPortD);
	}

	[Fact]
	public void LostBoard_ShowsConnectAndSearchesAgain()
	{
		using (BoardStandIn board = new BoardStandIn())
		{
			Scene scene = Play.Boot();
			Main main = board.Connect(scene);
			Assert.False(main._BtnConnect.activeSelf);

			// Quitting the board process drops the link. Play.Until runs frames for up to five
			// seconds until Connect reappears, and 15 more frames let the next port search leave
			// the lost link out of the list.
			board.Quit();
			Assert.True(Play.Until(() => main._BtnConnect.activeSelf));
			Play.Frames(15);
			Assert.DoesNotContain(board.link, main._UIPortList.items);
		}
	}

	[Fact]
	public void EmptyPortList_RefusesToConnect()
	{
		Scene scene = Play.Boot();
		Main main = scene.Get<Main>();
		RobotConnector robot = scene.Get<RobotConnector>();
		// Clears the found ports and invokes the private OnSearchCompleted delegate by reflection,
		// as if a search had found nothing. The 12 frames let the port list catch up with the
		// empty result.
		robot.portNames.Clear();
		((EventHandler)typeof(RobotConnector).GetField("OnSearchCompleted", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(robot))(robot, EventArgs.Empty);
		Play.Frames(12);
		Assert.Equal(string.Empty, main._UIPortList.value);

		// With no port chosen, Connect_Port changes nothing: Connect stays shown and Disconnect
		// stays hidden.
		main.Connect_Port();
		Assert.True(main._BtnConnect.activeSelf);
		Assert.False(main._BtnDisconnect.activeSelf);
	}

	[Fact]
	public void PortStrings_MapBitZeroToTheLastDigit()
	{
		Scene scene = Play.Boot();
		// Port strings read right to left. The last digit of "00000001" is bit 0, so digital 1 is
		// on and digital 8 is off. In the seven-digit "0010000" the 1 sits at index 2, which is
		// bit 6 - 2 = 4.
		Play.Board(scene, 512, 512, 512, "00000001", "0010000");
		Play.Frames(1);
		UIBoard board = scene.Get<UIBoard>();
		Assert.True(board._bDigital_1);
		Assert.False(board._bDigital_8);
		Assert.True(board._bPortD_4);
		Assert.False(board._bPortD_2);

		// Opening the board editor shows that Control_Board reads port bits in the same order.
		Control_Input input = JobTests.Control_Play(scene, 44, EObject.BOARD);
		input.Start_Edit();
		Play.Frames(1);
		Control_Board control = scene.Get<Control_Board>();
		Assert.True(control._bPortC_0);
		Assert.False(control._bPortC_7);
		Assert.True(control._bPortD_4);
	}

	[Fact]
	public void EachControlSlot_DigitalSpanThresholdReverseAndPower()
	{
		Scene scene = Play.Boot();
		Control_Input input = JobTests.Control_Play(scene, 44, EObject.BOARD);
		input.Start_Edit();
		Control_Board control = scene.Get<Control_Board>();
		Each_Control_Board slot = control._scrEachControl_XM;
		control.Select_EachControl(slot);
		Assert.True(slot._UISprSelectMark.enabled);

		// When linked to port C0, a set bit drives the slot to 60, and Toggle_InputValue inverts
		// it to 0.
		control.Link_Port_C0();
		Play.Board(scene, 512, 512, 512, "00000001");
		Play.Frames(2);
		Assert.Equal(60, slot._nFinalOutValue);
		slot.Toggle_InputValue();
		Play.Frames(1);
		Assert.Equal(0, slot._nFinalOutValue);

		// When linked to A1 with the up slider at 0.2 and the down slider at 0.8, a reading of 512
		// gives 30 and a reading of 1023 gives 60.
		control.Link_Port_A1();
		Assert.False(slot._bIsReverse);
		slot._UISlUp.value = 0.2f;
		slot._UISlDown.value = 0.8f;
		Play.Frames(2);
		Assert.Equal(30, slot._nFinalOutValue);
		Play.Board(scene, 512, 1023, 512);
		Play.Frames(2);
		Assert.Equal(60, slot._nFinalOutValue);
		// Moving the down slider below the up slider drags the up slider along to 0.1, so the pair
		// stays ordered.
		slot._UISlDown.value = 0.1f;
		Assert.Equal(0.1f, slot._UISlUp.value);

		// Change_DA makes the analog input act as digital: 1023 reads as on and gives 60, 511
		// reads as off and gives 0, and toggling inverts the result back to 60.
		slot.Change_DA();
		Play.Frames(1);
		Assert.Equal(60, slot._nFinalOutValue);
		Play.Board(scene, 512, 511, 512);
		Play.Frames(2);
		Assert.Equal(0, slot._nFinalOutValue);
		slot.Toggle_InputValue();
		Play.Frames(1);
		Assert.Equal(60, slot._nFinalOutValue);

		// Change_Power turns power 5 into 1, which lowers the output to 20. Unlink then resets
		// power to 3, the output to 0 and the port label to "?".
		slot._nPower = 5;
		slot.Change_Power();
		Assert.Equal(1, slot._nPower);
		Play.Frames(1);
		Assert.Equal(20, slot._nFinalOutValue);
		slot.Unlink();
		Assert.Equal(3, slot._nPower);
		Assert.Equal(0, slot._nFinalOutValue);
		Assert.Equal("?", slot._UILblPortName.text);
	}

	[Fact]
	public void BoardBuffer_AveragesTheLastFrames()
	{
		Scene scene = Play.Boot();
		Control_Input input = JobTests.Control_Play(scene, 44, EObject.BOARD);
		Control_Board board = scene.Get<Control_Board>();
		// AutoSetting_LR sets the X buffer to nine entries. After three frames with reading 0 on
		// the first channel, the filtered angle (5) still trails the raw angle (50).
		board.AutoSetting_LR();
		Assert.Equal(9, board._nAnalog1024_BufferX.Length);
		input.Start_Edit();
		Play.Board(scene, 0, 512, 512);
		Play.Frames(3);
		Assert.Equal(50, board._nAngX);
		Assert.Equal(5, board._nAngX_F);

		// AllClear shrinks the buffer to two entries and shows level "1"; after three more frames
		// the filtered angle is 0.
		board.AllClear();
		Assert.Equal(2, board._nAnalog1024_BufferX.Length);
		Assert.Equal("1", board._lblBufferLevel.text);
		Play.Frames(3);
		Assert.Equal(0, board._nAngX_F);
	}

	[Fact]
	public void Cliff_PatternFollowsSensors_AndWaitsForItsTimer()
	{
		Scene scene = Play.Boot();
		Simulation_Cliff cliff = scene.Get<Simulation_Cliff>();
		scene.Get<Main>().Mode_Simulation_Cliff();
		// Slider 6 at 0.55 shows "5" with a bar 30 wide. On start the current-step bar sits at
		// -365 + 6 * 105 = 265.
		cliff.ChangeCliffCommand_7();
		cliff.ChangeCliffCommand_5();
		cliff.ChangeCliffCommand_5();
		cliff.ChangeCliffCommand_5();
		cliff._sliMoveTime[6].value = 0.55f;
		Assert.Equal("5", cliff._lblMoveTimeTxt[6].text);
		Assert.Equal(30, cliff._sprMoveTimeBar[6].width);
		cliff.Start_Stop();
		Play.Frames(1);
		Assert.Equal(-365f + 6 * 105, cliff._trCurBar.localPosition.x);

		// A left-sensor hit holds the bar at step 6 for 20 frames. By 35 frames it has moved to
		// step 4 (x = 55), and six frames later the cube has turned 5 degrees.
		cliff._scrSenL.SendMessage("OnTriggerEnter", new GameObject("Floor").AddComponent<BoxCollider>());
		Play.Frames(20);
		Assert.Equal(-365f + 6 * 105, cliff._trCurBar.localPosition.x);
		Play.Frames(15);
		Assert.Equal(-365f + 4 * 105, cliff._trCurBar.localPosition.x);
		float angle = cliff._trCube.localEulerAngles.y;
		Play.Frames(6);
		Assert.Equal(angle + 5, cliff._trCube.localEulerAngles.y, 1);

		// Stopping parks the bar at -3000, clears the sensor hit and resets the cube's rotation.
		cliff.Start_Stop();
		Assert.Equal(-3000f, cliff._trCurBar.localPosition.x);
		Assert.False(cliff._scrSenL._bIsHit);
		Assert.Equal(Vector3.zero, cliff._trCube.localEulerAngles);
	}

	[Fact]
	public void LineStep_WrongCrossingIsAnErrorAndHolds()
	{
		Scene scene = Play.Boot();
		Simulation_Line line = scene.Get<Simulation_Line>();
		scene.Get<Main>().Mode_Simulation_Line();
		line.scrCell[0].Check_OnOff();
		line.scrCell[0].ChangeCross();
		Assert.Equal(ECross.C3L, line.scrCell[0]._eCross);
		// Once running, ChangeCross no longer changes the cell, which stays C3L. The crossing then
		// ends in ERROR, the error sign is shown and the tracer holds at z = -60. Stopping returns
		// the cell to STANDBY.
		line._scrLineTracer.SendMessage("OnTriggerEnter", GameObject.Find("Point0,0").GetComponent<Collider>());
		line.Start_Stop();
		line.scrCell[0].ChangeCross();
		Assert.Equal(ECross.C3L, line.scrCell[0]._eCross);
		Play.Frames(30);
		Assert.Equal(ECellState.ERROR, line.scrCell[0]._eCellState);
		Assert.True(line._goState_Error.activeSelf);
		Assert.Equal(-60f, line._goLineTracer.transform.localPosition.z);

		line.Start_Stop();
		Assert.Equal(ECellState.STANDBY, line.scrCell[0]._eCellState);
		Assert.False(line._goState_Error.activeSelf);
	}

	[Fact]
	public void DroneLock_WrongKeyOrTimeoutLeavesTheMode()
	{
		Scene scene = Play.Boot();
		Game_Drone drone = scene.Get<Game_Drone>();
		LockManager lockManager = scene.Get<LockManager>();
		scene.Get<Main>().Mode_Game_Drone();
		// F12 followed by this arrow sequence leaves keyboard mode off and resets the command
		// state to -1.
		foreach (KeyCode key in new[] { KeyCode.F12, KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow })
			Play.Key(key);
		Assert.False(drone._bKeyboardMode);
		Assert.Equal(-1, lockManager._nCommandState_Key);

		// The first F12 hides the lock panel and the second shows it. After 181 idle frames the
		// panel closes and is no longer ready, so the later arrow sequence is ignored.
		Play.Key(KeyCode.F12);
		Assert.False(lockManager._goLockUI.activeSelf);
		Play.Key(KeyCode.F12);
		Assert.True(lockManager._goLockUI.activeSelf);
		Play.Frames(181);
		Assert.False(lockManager._bIsCommandReady);
		Assert.False(lockManager._goLockUI.activeSelf);
		foreach (KeyCode key in new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow })
			Play.Key(key);
		Assert.False(drone._bKeyboardMode);
	}

	[Fact]
	public void Grid_HoldsOneBoardDronePinSetAndBallAtATime()
	{
		Scene scene = Play.Boot();
		Control_Input input = JobTests.Control_Play(scene, 1, EObject.BOARD);
		Each_BGCell[] cells = input._scrBG_Cell;
		int n = 10;
		// Each of these objects may sit on only one cell, so putting it on the next cell empties
		// the previous one.
		foreach (EObject obj in new[] { EObject.DRONE, EObject.BOWLINGPIN, EObject.BALL })
		{
			cells[n].ClickBG_EachCell();
			input.Put_Object(obj);
			cells[n + 1].ClickBG_EachCell();
			input.Put_Object(obj);
			Assert.Equal(EObject.NONE, cells[n]._eCurObject);
			Assert.Equal(obj, cells[n + 1]._eCurObject);
			n += 2;
		}
		Assert.True(input._bIsDrone && input._bIsBowlingPin && input._bIsBall);
		Assert.Equal(new Vector3(27, 0, 15), input._trBowlingPin[9].localPosition);

		// Moving the board from cell 1 to cell 5 moves its UI panel to the cell's position plus
		// (50, 0, -50).
		cells[5].ClickBG_EachCell();
		input.Put_Object(EObject.BOARD);
		Assert.False(cells[1]._bIsPutBoard);
		Assert.True(cells[5]._bIsPutBoard);
		Assert.Equal(cells[5].transform.position + new Vector3(50, 0, -50), input._goUIBaseBoard.transform.position);

		// Creating a cube on the board cell removes the board and its panel. Clear_Obj is then
		// checked a frame later with == null rather than Assert.Null, since a destroyed Unity
		// object compares equal to null.
		input.Create_Cube1();
		Assert.False(input._bIsBoard);
		Assert.False(input._goUIBaseBoard.activeSelf);
		Assert.Equal(EObject.CUBE, cells[5]._eCurObject);
		input.Clear_Obj();
		Play.Frames(1);
		Assert.True(cells[5]._goObject == null);
		Assert.Equal(EObject.NONE, cells[5]._eCurObject);
	}
}
