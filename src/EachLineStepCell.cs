/*
 * A clickable cell in a line simulation whose check flag, crossing type and move direction the
 * user edits, and whose state sprite and shared state objects are switched by the simulation.
 * Every edit method returns early while _Simulation_Line._bIsStart is true, but the three
 * ChangeState methods run at any time. Check_OnOff reports the new flag to Select_Cell, while
 * Check_OnOff_UI sets the flag and sprite without reporting back.
 */
using UnityEngine;

public class EachLineStepCell : MonoBehaviour {

	//시뮬레이션 라인 스크립트
	public Simulation_Line _Simulation_Line;

	//각 셀
	//셀 번호
	public int _nCellNumber;
	//체크 여부
	public bool _bCheck;

	//체크 UI
	public UISprite _sprCheck;
	//교차점
	public ECross _eCross;

	//교차점 UI
	public UISprite _sprCross;
	//이동 방식
	public ELineMove _eLineMove;

	//이동 방식 UI
	public UISprite _sprLineMove;
	//셀 상태
	public ECellState _eCellState;

	//셀 UI
	public UISprite _sprCellState;

	//각 셀 체크 펑션
	public void Check_OnOff(){
		if(_Simulation_Line._bIsStart)
			return;
		
		// Only the flag changes here; _sprCheck is left as is, and the cell number and new value
		// go to Select_Cell.
		_bCheck = !_bCheck;
		
		_Simulation_Line.Select_Cell(_nCellNumber, _bCheck);
	}

	//체크 여부 UI 전환
	public void Check_OnOff_UI(bool p_OnOff){
		_bCheck = p_OnOff;
		
		_sprCheck.enabled = p_OnOff;
	}

	//교차점 상태값 전환 펑션
	public void ChangeCross(){
		if(_Simulation_Line._bIsStart)
			return;
		
		// Cycles nine values in a fixed ring: C4, C3L, C3B, C3R, C3F, C2L, C2R, C2BR, C2BL, then
		// back to C4. Any value outside these cases leaves both the field and the sprite
		// unchanged.
		switch(_eCross){
			case ECross.C4:
				_eCross = ECross.C3L;
				_sprCross.spriteName = "Icon_Cross3L";
				break;
				
			case ECross.C3L:
				_eCross = ECross.C3B;
				_sprCross.spriteName = "Icon_Cross3B";
				break;
				
			case ECross.C3B:
				_eCross = ECross.C3R;
				_sprCross.spriteName = "Icon_Cross3R";
				break;
				
			case ECross.C3R:
				_eCross = ECross.C3F;
				_sprCross.spriteName = "Icon_Cross3F";
				break;
				
			case ECross.C3F:
				_eCross = ECross.C2L;
				_sprCross.spriteName = "Icon_Cross2L";
				break;
				
			case ECross.C2L:
				_eCross = ECross.C2R;
				_sprCross.spriteName = "Icon_Cross2R";
				break;
				
			case ECross.C2R:
				_eCross = ECross.C2BR;
				_sprCross.spriteName = "Icon_Cross2BR";
				break;
				
			case ECross.C2BR:
				_eCross = ECross.C2BL;
				_sprCross.spriteName = "Icon_Cross2BL";
				break;
				
			case ECross.C2BL:
				_eCross = ECross.C4;
				_sprCross.spriteName = "Icon_Cross4";
				break;
		}
	}

	//이동 방식 전환 펑션
	public void ChangeLineMove(){
		if(_Simulation_Line._bIsStart)
			return;
		
		// Three-step ring FORWARD, LEFTTURN, RIGHTTURN; each step sets the matching icon name.
		switch(_eLineMove){
			case ELineMove.FORWARD:
				_eLineMove = ELineMove.LEFTTURN;
				_sprLineMove.spriteName = "Icon_TurnLeft";
				break;
				
			case ELineMove.LEFTTURN:
				_eLineMove = ELineMove.RIGHTTURN;
				_sprLineMove.spriteName = "Icon_TurnRight";
				break;
				
			case ELineMove.RIGHTTURN:
				_eLineMove = ELineMove.FORWARD;
				_sprLineMove.spriteName = "Icon_Straight";
				break;
		}
	}

	//상태 스탠바이 전환 펑션
	public void ChangeState_Standby(){
		_eCellState = ECellState.STANDBY;
		
		_sprCellState.enabled = false;
		
		_Simulation_Line._goState_Working.SetActive(false);
		_Simulation_Line._goState_Error.SetActive(false);
		// All three state methods turn the finish object off, and none of them turns it on.
		_Simulation_Line._goState_Finish.SetActive(false);
	}

	//상태 워킹 전환
	public void ChangeState_Working(){
		_eCellState = ECellState.WORKING;
		
		_sprCellState.enabled = true;
		// Working and Error differ only in this tint and in which shared state object is active.
		_sprCellState.color = new Color(0.27f, 1.0f, 0.72f);
		
		_Simulation_Line._goState_Working.SetActive(true);
		_Simulation_Line._goState_Error.SetActive(false);
		_Simulation_Line._goState_Finish.SetActive(false);
	}

	//상태 에러 전환 펑션
	public void ChangeState_Error(){
		_eCellState = ECellState.ERROR;
		
		_sprCellState.enabled = true;
		_sprCellState.color = new Color(0.98f, 0.35f, 0.50f);
		
		_Simulation_Line._goState_Working.SetActive(false);
		_Simulation_Line._goState_Error.SetActive(true);
		_Simulation_Line._goState_Finish.SetActive(false);
	}
}
