/*
 * Steps a line tracer through up to 15 step cells, one cell at a time. Each frame, Update calls
 * step control, then turn, then forward. Step control picks the next cell, checks its expected
 * crossing against the crossing the tracer faces, and sets _bIsPlayCell. The turn or forward
 * routine clears that flag once its 90-degree or 80-unit motion completes, which lets the next
 * cell be picked. Start_Stop and GameReset return the tracer and cells to their starting state.
 */
using UnityEngine;

public class Simulation_Line : MonoBehaviour {

	public bool _bIsStart;
	public UISprite _UISprStartIcon;

	public int _nPlayCount;
	public int _nCurCellNum;
	public bool _bIsPlayCell;
	public EachLineStepCell[] scrCell = new EachLineStepCell[15];

	public EachLinePoint _scrCurPoint;

	public GameObject _goLineTracer;
	public LineTracer _scrLineTracer;

	public ECompass _eCurDirection;
	public ECross _eCurCrossPoint;

	private float _fTurnAngle;
	private float _fMoveDistance;

	public GameObject _goState_Working;
	public GameObject _goState_Error;
	public GameObject _goState_Finish;

	public Camera _camViewCam;
	public Camera _camTopCam;

	private void Update() {
		Update_StepControl ();
		Update_Turn ();
		Update_Forward ();
	}

	private void Update_StepControl() {
		if (!_bIsStart) {
			return;
		}

		if (_bIsPlayCell) {
			return;
		}

		//완료 화면
		if (_nCurCellNum >= scrCell.Length || !scrCell [_nCurCellNum]._bCheck) {
			_goState_Finish.SetActive (true);
			return;
		}

		// The index is incremented before use, so from here on the current cell is
		// scrCell[_nCurCellNum - 1].
		_nCurCellNum++;

		Catch_CurPoint ();
		// The tracer's heading selects which side of the current point's crossing data is compared
		// with the cell.
		_eCurDirection = _scrLineTracer.Check_Direction ();

		if (_eCurDirection == ECompass.NORTH) {
			_eCurCrossPoint = _scrCurPoint._eNorth;
		} else if (_eCurDirection == ECompass.EAST) {
			_eCurCrossPoint = _scrCurPoint._eEast;
		} else if (_eCurDirection == ECompass.SOUTH) {
			_eCurCrossPoint = _scrCurPoint._eSouth;
		} else if (_eCurDirection == ECompass.WEST) {
			_eCurCrossPoint = _scrCurPoint._eWest;
		}
			
		if (_eCurCrossPoint != scrCell [_nCurCellNum-1]._eCross) {
			scrCell [_nCurCellNum - 1].ChangeState_Error ();
		}

		// A forward cell is also rejected on C2L, C2R and C3B, even when those match the cell's
		// crossing.
		if (scrCell [_nCurCellNum - 1]._eLineMove == ELineMove.FORWARD) {
			if (_eCurCrossPoint == ECross.C2L || _eCurCrossPoint == ECross.C2R || _eCurCrossPoint == ECross.C3B) {
				scrCell [_nCurCellNum - 1].ChangeState_Error ();
			}
		}

		if (scrCell [_nCurCellNum - 1]._eCellState != ECellState.ERROR) {
			scrCell [_nCurCellNum - 1].ChangeState_Working ();
		}
			
		// This is set even for an error cell; turn and forward both skip error cells, so nothing
		// clears the flag and the run stays on that cell.
		_bIsPlayCell = true;
	}

	private void Update_Turn() {
		if (!_bIsStart) {
			return;
		}

		if (!_bIsPlayCell) {
			return;
		}

		if (scrCell [_nCurCellNum - 1]._eCellState == ECellState.ERROR) {
			return;
		}

		if (scrCell [_nCurCellNum - 1]._eLineMove != ELineMove.LEFTTURN && scrCell [_nCurCellNum - 1]._eLineMove != ELineMove.RIGHTTURN) {
			return;
		}

		if (scrCell [_nCurCellNum - 1]._eLineMove == ELineMove.LEFTTURN) {
			_goLineTracer.transform.localEulerAngles = new Vector3 (0, _goLineTracer.transform.localEulerAngles.y - Time.deltaTime * 90, 0);
		} else if (scrCell [_nCurCellNum - 1]._eLineMove == ELineMove.RIGHTTURN) {
			_goLineTracer.transform.localEulerAngles = new Vector3 (0, _goLineTracer.transform.localEulerAngles.y + Time.deltaTime * 90, 0);
		}

		// Rotation and the accumulated angle both grow at 90 degrees per second, so a turn lasts
		// about one second before the cell returns to standby.
		_fTurnAngle += Time.deltaTime * 90;

		if (_fTurnAngle >= 90) {
			_fTurnAngle = 0;
			_bIsPlayCell = false;

			scrCell [_nCurCellNum - 1].ChangeState_Standby ();
		}
	}

	private void Update_Forward() {
		if (!_bIsStart) {
			return;
		}

		if (!_bIsPlayCell) {
			return;
		}

		if (scrCell [_nCurCellNum - 1]._eCellState == ECellState.ERROR) {
			return;
		}

		if (scrCell [_nCurCellNum - 1]._eLineMove != ELineMove.FORWARD) {
			return;
		}

		if (_eCurDirection == ECompass.NORTH) {
			_goLineTracer.transform.localPosition = new Vector3 (_goLineTracer.transform.localPosition.x, -990, _goLineTracer.transform.localPosition.z + Time.deltaTime * 80);
		} else if (_eCurDirection == ECompass.EAST) {
			_goLineTracer.transform.localPosition = new Vector3 (_goLineTracer.transform.localPosition.x + Time.deltaTime * 80, -990, _goLineTracer.transform.localPosition.z);
		} else if (_eCurDirection == ECompass.SOUTH) {
			_goLineTracer.transform.localPosition = new Vector3 (_goLineTracer.transform.localPosition.x, -990, _goLineTracer.transform.localPosition.z - Time.deltaTime * 80);
		} else if (_eCurDirection == ECompass.WEST) {
			_goLineTracer.transform.localPosition = new Vector3 (_goLineTracer.transform.localPosition.x - Time.deltaTime * 80, -990, _goLineTracer.transform.localPosition.z);
		}

		// At 80 units per second with a deltaTime of 0.02, each frame adds 1.6 units, so the step
		// ends after about 50 frames.
		_fMoveDistance += Time.deltaTime * 80;

		if (_fMoveDistance >= 80) {
			_fMoveDistance = 0;
			_bIsPlayCell = false;

			scrCell [_nCurCellNum - 1].ChangeState_Standby ();
		}
	}

	private void Catch_CurPoint() {
		_scrCurPoint = _scrLineTracer._ePointScr;
	}

	/// <summary>
	/// This turns on the UI for cells 1 to p_Number and turns off the rest. When b_Check is false,
	/// cell p_Number is also turned off and the count drops by one; for example, p_Number 4 with
	/// b_Check false leaves cells 1 to 3 on and _nPlayCount at 3.
	/// </summary>
	public void Select_Cell(int p_Number, bool b_Check) {
		_nPlayCount = p_Number;

		for (int i = 1; i <= 15; i++) {
			if (i <= p_Number) {
				scrCell [i - 1].Check_OnOff_UI (true);
			} else {
				scrCell [i - 1].Check_OnOff_UI (false);
			}
		}

		if (!b_Check) {
			scrCell [p_Number - 1].Check_OnOff_UI (false);
			_nPlayCount = p_Number - 1;
		}
	}

	private void Reset_CellState() {
		foreach (EachLineStepCell scrStepCell in scrCell) {
			scrStepCell.ChangeState_Standby ();
		}
	}

	/// <summary>
	/// Starting clears the step index and play flag. Stopping restores the same pose, cells,
	/// accumulators and colours as GameReset.
	/// </summary>
	public void Start_Stop() {
		_bIsStart = !_bIsStart;

		if (_bIsStart) {
			_UISprStartIcon.spriteName = "Icon_Stop";

			_nCurCellNum = 0;
			_bIsPlayCell = false;

			_camViewCam.backgroundColor = new Color (0.25f, 0.21f, 0.49f);
			_camTopCam.backgroundColor = new Color (0.25f, 0.21f, 0.49f);
		} else {
			_UISprStartIcon.spriteName = "Icon_Start";

			Reset_CellState ();
			_fTurnAngle = 0;
			_fMoveDistance = 0;
			_goLineTracer.transform.localPosition = new Vector3 (160, -990, -60);
			_goLineTracer.transform.localEulerAngles = Vector3.zero;

			_camViewCam.backgroundColor = new Color (0.17f, 0.15f, 0.32f);
			_camTopCam.backgroundColor = new Color (0.17f, 0.15f, 0.32f);
		}
	}

	/// <summary>
	/// Unlike Start_Stop, this always leaves the simulation stopped, whatever state it was in.
	/// </summary>
	public void GameReset() {
		_bIsStart = false;

		_UISprStartIcon.spriteName = "Icon_Start";

		Reset_CellState ();
		_fTurnAngle = 0;
		_fMoveDistance = 0;
		_goLineTracer.transform.localPosition = new Vector3 (160, -990, -60);
		_goLineTracer.transform.localEulerAngles = Vector3.zero;

		_camViewCam.backgroundColor = new Color (0.17f, 0.15f, 0.32f);
		_camTopCam.backgroundColor = new Color (0.17f, 0.15f, 0.32f);
	}
}
