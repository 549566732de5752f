using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the cliff exercise: each frame it reads three edge sensors, maps them to one of seven
/// patterns, and runs the move set for that pattern for the set duration.
/// </summary>
public class Simulation_Cliff : MonoBehaviour {

	//1 : L yes M yes R yes
	//2 : L no M yes R yes

	//3 : L yes M yes R no
	//4 : L no M no R yes

	//5 : L yes M no R no
	//6 : L no M yes R no

	//7 : L no M no R no

	//Command List
	// 0 : Stop
	// 1 : Forward
	// 2 : Reverse
	// 3 : Reverse left
	// 4 : Reverse Right
	// 5 : Turn Left
	// 6 : Turn Right
	// 7 : Random

	public UISprite _UICliffSpr1;//내장되는 UI 명령어 타일 스프라이트
	public UISprite _UICliffSpr2;
	public UISprite _UICliffSpr3;
	public UISprite _UICliffSpr4;
	public UISprite _UICliffSpr5;
	public UISprite _UICliffSpr6;
	public UISprite _UICliffSpr7;

	//UI 상태 설정
	public bool _bIsStart; //명령어를 시작하는지, 멈추는지 체크하는 변수
	public UISprite _UISprStartIcon; //명령어 시작 혹은 멈춤 아이콘
	/// <summary>
	/// One move per sensor pattern; index is the pattern number minus one. Entries start as the
	/// enum default until a tile is clicked.
	/// </summary>
	ECliffMotion[] _eCliffSen = new ECliffMotion[7]; //시작 단계에서 하나하나 움직일 수 있는 명령어를 설정해주는 타일 리스트

	/// <summary>
	/// Pattern number 1 to 7 from the table above; always used minus one as an index into the
	/// seven-slot arrays.
	/// </summary>
	private int _nState = 1; //현재 센서 감지 상태값
	/// <summary>
	/// Starts equal to _nState so nothing is drawn before start; Start_Stop sets it to 0 to force
	/// the first redraw.
	/// </summary>
	public int _nStateOld = 1; //직전 센서 감지 상태값

	private bool _bIsCellPlay; //현재 타일이 동작중인지 아닌지 체크하는 변수
	private float _fCurCellTime; //현재 동작중인 타일의 시간 변수
	public int[] _nMoveTime = new int[7]; //현재 움직인 시간을 배열에서 저장하는 변수
	public UISlider[] _sliMoveTime = new UISlider[7]; //시간 설정 전용 슬라이더
	public UISprite[] _sprMoveTimeBar = new UISprite[7]; //현재 작동 중인 타일을 아이콘에서 보여지게 하는 타일 바
	public UILabel[] _lblMoveTimeTxt = new UILabel[7]; //시간 숫자를 텍스트로 보여지게 하는 타일
	public BoxCollider[] _colSlider = new BoxCollider[7]; //슬라이더의 박스 타일
	public BoxCollider[] _colThumb = new BoxCollider[7]; //마우스 입력 취급을 하는 슬라이더 박스 타일

	//센서
	public MeshRenderer _mrenL; //Left 적외선 센서 렌더러
	public MeshRenderer _mrenM; //Middle 적외선 센서 렌더러
	public MeshRenderer _mrenR; //Right 적외선 센서 렌더러
	public Material _matGreen;
	public Material _matRed;
	public EachIR _scrSenL; //Left 적외선 센서 객체
	public EachIR _scrSenM; //Middle 적외선 센서 객체
	public EachIR _scrSenR; //Right 적외선 센서 객체
	private bool _bIsHitOld_L;
	private bool _bIsHitOld_M;
	private bool _bIsHitOld_R;

	//명령어 표현
	private float _fRandomAngle;
	public Transform _trCurBar; //현재 작동형 타일 UI의 트랜스폼
	public Transform _trCube; //절벽 명령 주체의 트랜스폼
	public Transform _trMovePoint; //큐브의 이동경로
	public float _fRotation; //큐브의 회전각도

	//카메라
	public Transform _trCamera;//CliffPlayScene의 트랜스폼

	/// <summary>
	/// Order matters: sensor colors and cached hits must update before the state is chosen, and the
	/// timer must run before movement so the move uses the current pattern.
	/// </summary>
	private void Update() {
		Update_Check_IR (); //적외선 센서 상태를 체크
		Update_CheckState (); //시간 타일 바를 체크
		Update_ShowStateUI (); //시간 타일 바를 UI로 보여지게 하는 것
		Update_CellTimer (); //현재 실행중인 타일의 시간을 설정
		Update_Move (); //큐브 움직임
		Update_Camera (); //카메라 움직임
		Update_AutoReset(); //넘어진 상태에서 카메라 이동 프레임을 위한 리셋 기능
	}

	//타일 변경  1 ~ 7 /////////////////////////////////////////////////////////
	public void ChangeCliffCommand_1() {
		_eCliffSen [0] = ChangeCliffCommand (_eCliffSen [0]);
		_UICliffSpr1.spriteName = ChangeCommandIcon (_eCliffSen [0]);
	}
	public void ChangeCliffCommand_2() {
		_eCliffSen [1] = ChangeCliffCommand (_eCliffSen [1]);
		_UICliffSpr2.spriteName = ChangeCommandIcon (_eCliffSen [1]);
	}
	public void ChangeCliffCommand_3() {
		_eCliffSen [2] = ChangeCliffCommand (_eCliffSen [2]);
		_UICliffSpr3.spriteName = ChangeCommandIcon (_eCliffSen [2]);
	}
	public void ChangeCliffCommand_4() {
		_eCliffSen [3] = ChangeCliffCommand (_eCliffSen [3]);
		_UICliffSpr4.spriteName = ChangeCommandIcon (_eCliffSen [3]);
	}
	public void ChangeCliffCommand_5() {
		_eCliffSen [4] = ChangeCliffCommand (_eCliffSen [4]);
		_UICliffSpr5.spriteName = ChangeCommandIcon (_eCliffSen [4]);
	}
	public void ChangeCliffCommand_6() {
		_eCliffSen [5] = ChangeCliffCommand (_eCliffSen [5]);
		_UICliffSpr6.spriteName = ChangeCommandIcon (_eCliffSen [5]);
	}
	public void ChangeCliffCommand_7() {
		_eCliffSen [6] = ChangeCliffCommand (_eCliffSen [6]);
		_UICliffSpr7.spriteName = ChangeCommandIcon (_eCliffSen [6]);
	}

	/// <summary>
	/// Cycles a tile through the moves in command-list order; RANDOMBACK wraps to STOP, and any
	/// unlisted value also falls back to STOP.
	/// </summary>
	private ECliffMotion ChangeCliffCommand(ECliffMotion p_CliffMotion) {
		if (p_CliffMotion == ECliffMotion.STOP) {
			return ECliffMotion.FORWARD;
		}else if (p_CliffMotion == ECliffMotion.FORWARD) {
			return ECliffMotion.BACKWARD;
		}else if (p_CliffMotion == ECliffMotion.BACKWARD) {
			return ECliffMotion.BACKLEFT;
		}else if (p_CliffMotion == ECliffMotion.BACKLEFT) {
			return ECliffMotion.BACKRIGHT;
		}else if (p_CliffMotion == ECliffMotion.BACKRIGHT) {
			return ECliffMotion.LEFTTURN;
		}else if (p_CliffMotion == ECliffMotion.LEFTTURN) {
			return ECliffMotion.RIGHTTURN;
		}else if (p_CliffMotion == ECliffMotion.RIGHTTURN) {
			return ECliffMotion.RANDOMBACK;
		}else if (p_CliffMotion == ECliffMotion.RANDOMBACK) {
			return ECliffMotion.STOP;
		}
		return ECliffMotion.STOP;
	}

	/// <summary>
	/// Sprite names must exist in the NGUI atlas; an unlisted move shows the forward icon.
	/// </summary>
	private string ChangeCommandIcon(ECliffMotion p_CliffMotion) {
		if (p_CliffMotion == ECliffMotion.STOP) {
			return "Icon_StopMove";
		}else if (p_CliffMotion == ECliffMotion.FORWARD) {
			return "Icon_Straight";
		}else if (p_CliffMotion == ECliffMotion.BACKWARD) {
			return "Icon_Reverse";
		}else if (p_CliffMotion == ECliffMotion.BACKLEFT) {
			return "Icon_BackLeft";
		}else if (p_CliffMotion == ECliffMotion.BACKRIGHT) {
			return "Icon_BackRight";
		}else if (p_CliffMotion == ECliffMotion.LEFTTURN) {
			return "Icon_TurnLeft";
		}else if (p_CliffMotion == ECliffMotion.RIGHTTURN) {
			return "Icon_TurnRight";
		}else if (p_CliffMotion == ECliffMotion.RANDOMBACK) {
			return "Icon_RandomBack";
		}
		return "Icon_Straight";
	}

	/////////////////////////////////////////////////////////////////////////

	public void Start_Stop() {
		// Zeroing the old state makes Update_ShowStateUI treat the current pattern as new, so the
		// bar moves and a fresh random angle is drawn on start.
		_bIsStart = !_bIsStart;
		_nStateOld = 0;

		if (!_bIsStart) {
			GameReset ();
		} else {
			_UISprStartIcon.spriteName = "Icon_Stop";
		}
	}
		
	public void Change_MoveTime1() {
		Change_MoveTime (0);
	}
	public void Change_MoveTime2() {
		Change_MoveTime (1);
	}
	public void Change_MoveTime3() {
		Change_MoveTime (2);
	}
	public void Change_MoveTime4() {
		Change_MoveTime (3);
	}
	public void Change_MoveTime5() {
		Change_MoveTime (4);
	}
	public void Change_MoveTime6() {
		Change_MoveTime (5);
	}
	public void Change_MoveTime7() {
		Change_MoveTime (6);
	}
	/// <summary>
	/// Maps the 0 to 1 slider into whole tenths: 0.35 gives 3, and only a full 1.0 gives 10. Each
	/// unit is 0.1 seconds of run time.
	/// </summary>
	private void Change_MoveTime(int p_Num) {
		//슬라이더 값 0.0f ~ 1.0f 값을 가져와서 움직일 시간을 바꿔주는 타일
		if (_sliMoveTime [p_Num].value < 0.1f) {
			_nMoveTime [p_Num] = 0;
		} else if (_sliMoveTime [p_Num].value < 0.2f) {
			_nMoveTime [p_Num] = 1;
		} else if (_sliMoveTime [p_Num].value < 0.3f) {
			_nMoveTime [p_Num] = 2;
		} else if (_sliMoveTime [p_Num].value < 0.4f) {
			_nMoveTime [p_Num] = 3;
		} else if (_sliMoveTime [p_Num].value < 0.5f) {
			_nMoveTime [p_Num] = 4;
		} else if (_sliMoveTime [p_Num].value < 0.6f) {
			_nMoveTime [p_Num] = 5;
		} else if (_sliMoveTime [p_Num].value < 0.7f) {
			_nMoveTime [p_Num] = 6;
		} else if (_sliMoveTime [p_Num].value < 0.8f) {
			_nMoveTime [p_Num] = 7;
		} else if (_sliMoveTime [p_Num].value < 0.9f) {
			_nMoveTime [p_Num] = 8;
		} else if (_sliMoveTime [p_Num].value < 1f) {
			_nMoveTime [p_Num] = 9;
		} else {
			_nMoveTime [p_Num] = 10;
		}

		//만약 움직일 시간이 0초라면 모든 타일 요소를 Off 시킨다.
		if (_nMoveTime [p_Num] == 0) {
			_sprMoveTimeBar [p_Num].enabled = false;
			_lblMoveTimeTxt [p_Num].text = "N";
		} else {
			_sprMoveTimeBar [p_Num].enabled = true;
			// Bar is 6 pixels per unit, so a full setting of 10 is 60 pixels wide.
			_sprMoveTimeBar [p_Num].width = 6 * _nMoveTime [p_Num];
			_lblMoveTimeTxt [p_Num].text = _nMoveTime [p_Num].ToString ();
		}
	}

	/// <summary>
	/// Copies each sensor hit into a cached flag, changing a material only when the hit value
	/// flips, so the rest of the frame reads one stable snapshot.
	/// </summary>
	private void Update_Check_IR() {
		//센서의 상황을 체크
		if (_bIsHitOld_L != _scrSenL._bIsHit) {
			if (_scrSenL._bIsHit) {
				_mrenL.material = _matGreen;
			}else{ 
				_mrenL.material = _matRed;
			}
			_bIsHitOld_L = _scrSenL._bIsHit;
		}

		if (_bIsHitOld_M != _scrSenM._bIsHit) {
			if (_scrSenM._bIsHit) {
				_mrenM.material = _matGreen;
			}else{ 
				_mrenM.material = _matRed;
			}
			_bIsHitOld_M = _scrSenM._bIsHit;
		}

		if (_bIsHitOld_R != _scrSenR._bIsHit) {
			if (_scrSenR._bIsHit) {
				_mrenR.material = _matGreen;
			}else{ 
				_mrenR.material = _matRed;
			}
			_bIsHitOld_R = _scrSenR._bIsHit;
		}
	}

	/// <summary>
	/// Pattern is locked while a tile's timer is running, so sensor changes mid-move are ignored
	/// until it ends.
	/// </summary>
	private void Update_CheckState() {

		if (_bIsCellPlay) {
			return;
		}

		//현재 상황마다 타일 기능을 다르게 하게 설정해주는 주체
		//판정이 된 센서가 검은색 선 위에 있다는 것을 의미함 : Green 표시

		if (_bIsHitOld_L && _bIsHitOld_M && _bIsHitOld_R) {
			_nState = 1;
		} else if (!_bIsHitOld_L && _bIsHitOld_M && _bIsHitOld_R) {
			_nState = 2;
		} else if (_bIsHitOld_L && _bIsHitOld_M && !_bIsHitOld_R) {
			_nState = 3;
		} else if (!_bIsHitOld_L && !_bIsHitOld_M && _bIsHitOld_R) {
			_nState = 4;
		} else if (_bIsHitOld_L && !_bIsHitOld_M && !_bIsHitOld_R) {
			_nState = 5;
		} else if (!_bIsHitOld_L && _bIsHitOld_M && !_bIsHitOld_R) {
			_nState = 6;
		} else if (!_bIsHitOld_L && !_bIsHitOld_M && !_bIsHitOld_R) {
			_nState = 7;
		}

		// Reloads the run time every frame while idle; a duration of 5 gives 0.5 seconds.
		_fCurCellTime = _nMoveTime [_nState - 1] * 0.1f;
	}

	private void Update_ShowStateUI() {
		//프레임 갱신마다 아이콘을 보여주는 타일로서 움직이고 있을 때만 움직이게 설정
		if (!_bIsStart) {
			return;
		}

		if (_nStateOld == _nState) {
			return;
		}

		_nStateOld = _nState;

		// A new random angle is drawn only when the pattern changes, so one random reverse turns
		// at a steady rate.
		_fRandomAngle = Random.Range (-50f, 50f);
		// Slides the highlight 105 units per pattern: pattern 1 sits at -365, pattern 7 at 265.
		_trCurBar.localPosition = new Vector3 (-470 + 105 * _nState, 120, 0);
	}

	private void Update_CellTimer() {
		if (!_bIsStart) {
			return;
		}

		// The timer must drop below zero to end, so a duration of 0 still plays for one frame
		// before the pattern can change.
		if (_fCurCellTime < 0.0f) {
			_bIsCellPlay = false;
			Reset_TimeBar ();
		} else {
			_bIsCellPlay = true;
			_fCurCellTime -= Time.deltaTime;

			// Shrinks the bar with time left: 0.5 s left is 6 * 10 * 0.5 = 30 pixels, matching the
			// 6 per tenth scale.
			_sprMoveTimeBar [_nState - 1].width = (int)(6 * 10 * _fCurCellTime);
		}
	}

	private void Reset_TimeBar() {
		for (int i = 0; i < 7; i++) {
			_sprMoveTimeBar [i].width = 6 * _nMoveTime[i];
		}
	}

	private void Update_Move() {
		//게임이 실행되었을 때 반응하는 타일

		if (!_bIsStart) {
			return;
		}
			
		// Moves continue each frame even when the timer has ended; only the pattern choice waits
		// for the timer.
		if (_eCliffSen [_nState - 1] == ECliffMotion.STOP) {
			_trMovePoint.localPosition = new Vector3 (0, 0, 0);
			_fRotation = 0;
		} else if (_eCliffSen [_nState - 1] == ECliffMotion.FORWARD) {
			_trMovePoint.localPosition = new Vector3 (0, 0, 0.05f);
			_fRotation = 0;
		} else if (_eCliffSen [_nState - 1] == ECliffMotion.BACKWARD) {
			_trMovePoint.localPosition = new Vector3 (0, 0, -0.05f);
			_fRotation = 0;
		} else if (_eCliffSen [_nState - 1] == ECliffMotion.BACKLEFT) {
			_trMovePoint.localPosition = new Vector3 (0, 0, -0.05f);
			_fRotation = 50;
		} else if (_eCliffSen [_nState - 1] == ECliffMotion.BACKRIGHT) {
			_trMovePoint.localPosition = new Vector3 (0, 0, -0.05f);
			_fRotation = -50;
		} else if (_eCliffSen [_nState - 1] == ECliffMotion.LEFTTURN) {
			_trMovePoint.localPosition = new Vector3 (0, 0, 0);
			_fRotation = -100;
		} else if (_eCliffSen [_nState - 1] == ECliffMotion.RIGHTTURN) {
			_trMovePoint.localPosition = new Vector3 (0, 0, 0);
			_fRotation = 100;
		} else if (_eCliffSen [_nState - 1] == ECliffMotion.RANDOMBACK) {
			_trMovePoint.localPosition = new Vector3 (0, 0, -0.05f);
			_fRotation = _fRandomAngle;
		}else{
			_trMovePoint.localPosition = new Vector3 (0, 0, 0);
			_fRotation = 0;
		}

		// Move point is scaled by 10, so 0.05 gives 0.5 units per second; rotation is in degrees
		// per second.
		_trCube.Translate (_trMovePoint.localPosition * Time.deltaTime * 10);
		_trCube.Rotate (0, _fRotation * Time.deltaTime, 0);
	}

	private void Update_Camera() {
		// Eases the camera toward the cube at a rate of 4 per second on x and z while pinning its
		// height at -1000.
		_trCamera.localPosition = new Vector3 (_trCamera.localPosition.x + (_trCube.localPosition.x - _trCamera.localPosition.x) * Time.deltaTime * 4, -1000, _trCamera.localPosition.z + (_trCube.localPosition.z - _trCamera.localPosition.z) * Time.deltaTime * 4);
	}

	private void Update_AutoReset() {
		// A cube that fell off the cliff drops below -1500 and resets the run.
		if (_trCube.localPosition.y < -1500) {
			GameReset ();
		}
	}

	public virtual void GameReset() {
		_trCube.localPosition = new Vector3 (0, -996.162f, 100);
		_trCube.localEulerAngles = Vector3.zero;
		_trCamera.localPosition = new Vector3 (0, -1000, 100);

		// Hit flags are cleared so the sensors start as clear; the cached flags update next frame
		// and recolor the renderers.
		_scrSenL._bIsHit = false;
		_scrSenM._bIsHit = false;
		_scrSenR._bIsHit = false;

		_nState = 1;
		_nStateOld = 1;

		_fCurCellTime = 0.0f;
		Reset_TimeBar ();

		// Parks the highlight bar off screen while stopped.
		_trCurBar.localPosition = new Vector3 (-3000, 120, 0);

		_bIsStart = false;
		_UISprStartIcon.spriteName = "Icon_Start";

	}
}
