using UnityEngine;

/// <summary>
/// One board cell; the Clear_ methods reset both this cell's flags and the matching flags and
/// objects on _Control_Input, which must stay in step.
/// </summary>
public class Each_BGCell : MonoBehaviour {

	//컨트롤 인풋 스크립트
	public Control_Input _Control_Input;

	//각 셀의 위치번호
	public int _nPositionNumber;
	//레벨 초깃값
	public int _nLevel = 1;

	//실제로 놓인 오브젝트
	public GameObject _goObject;
	//베이스 보드 설치 여부
	public bool _bIsPutBoard;
	//드론 설치 여부
	public bool _bIsPutDrone;
	//볼링 핀 여부
	public bool _bIsPutBowlingPin;
	//볼 설치 여부
	public bool _bIsPutBall;

	//물리 버튼 체크용 콜라이더
	public BoxCollider _colBtn;

	//오브젝트 종류 UI
	public UISprite _UISpr;

	//현재 놓인 오브젝트의 종류
	public EObject _eCurObject;

	//현재 각도
	public float _fRotation;

	public Each_CubeShash _Each_CubeShash;

	//셀을 클릭함
	public void ClickBG_EachCell(){
		_Control_Input.ClickBG(_nPositionNumber, transform, this);
	}

	//키 업(단계 업) 펑션
	public void Key_Up(){
		if(_eCurObject == EObject.CUBE ||
		    _eCurObject == EObject.CYLINDER ||
		    	_eCurObject == EObject.CUBESLASH){
			// Height level stays in 1..8; at a bound the key still reapplies the current height.
			if(_nLevel < 8)
				_nLevel++;
				
			Set_Hight(_nLevel);
		}
	}

	//키 다운(단계 다운) 펑션
	public void Key_Down(){
		if(_eCurObject == EObject.CUBE ||
		    _eCurObject == EObject.CYLINDER ||
		    	_eCurObject == EObject.CUBESLASH){	
			if(_nLevel > 1)
				_nLevel--;
				
			Set_Hight(_nLevel);
		}
	}

	//오브젝트 높이 취지 펑션
	public void Set_Hight(int p_Hight){
		if(_eCurObject == EObject.CUBE ||
		    _eCurObject == EObject.CYLINDER){			
			_goObject.transform.localScale = new Vector3(1.0f, p_Hight, 1.0f);
		}
		else if(_eCurObject == EObject.CUBESLASH && _Each_CubeShash != null){
			// A slash cube has one fewer body unit than its level and its head sits 50 units per
			// body unit higher; level 3 gives body scale 2 and head y 100.
			_Each_CubeShash._trBody.localScale = new Vector3(1.0f, (p_Hight - 1), 1.0f);
			_Each_CubeShash._trHead.localPosition = new Vector3(50.0f, (p_Hight - 1) * 50.0f, -50.0f);
		}
		// Stored after scaling so callers that pass a height directly keep _nLevel in sync.
		_nLevel = p_Hight;
	}

	//각도 좌 펑션
	public void Key_Left(){
		if(_eCurObject == EObject.BOWLINGPIN){
			// Wraps before adding, so stored angles stay in 90..360; 360 becomes 0 then 90.
			if(_fRotation >= 360.0f)
				_fRotation = 0.0f;

			// Left turns a bowling pin by +90 but a slash cube by -90, and Key_Right does the
			// reverse.
			_fRotation += 90.0f;

			Set_Rotation(_fRotation);
		}
		else if(_eCurObject == EObject.CUBESLASH){
			// Wraps before subtracting, so stored angles stay in 0..270; 0 becomes 360 then 270.
			if(_fRotation <= 0.0f)
				_fRotation = 360.0f;
			
			_fRotation -= 90.0f;
			
			Set_Rotation(_fRotation);
		}
	}

	//각도 우 펑션
	public void Key_Right(){
		if(_eCurObject == EObject.BOWLINGPIN){
			if(_fRotation <= 0.0f)
				_fRotation = 360.0f;

			_fRotation -= 90.0f;

			Set_Rotation(_fRotation);
		}
		else if(_eCurObject == EObject.CUBESLASH){
			if(_fRotation >= 360.0f)
				_fRotation = 0.0f;
			
			_fRotation += 90.0f;
			
			Set_Rotation(_fRotation);
		}
	}

	//각도 취지 펑션
	public void Set_Rotation(float p_Rotation){
		if(_eCurObject == EObject.BOWLINGPIN){
			// The rotation goes onto the shared pin group, not this cell's object, and the pin
			// positions are then reset.
			_Control_Input._goGrpBowlingPin.transform.localEulerAngles = new Vector3(0.0f, p_Rotation, 0.0f);
			
			_Control_Input.Reset_BowlingPinPosition();
		}
		else if(_eCurObject == EObject.CUBESLASH && _Each_CubeShash != null){
			_Each_CubeShash._trHead.localEulerAngles = new Vector3(0.0f, p_Rotation, 0.0f);
		}
		_fRotation = p_Rotation;
	}

	//보드 클리어 펑션
	public void Clear_Board(){
		_eCurObject = EObject.NONE;
		
		_bIsPutBoard = false;
		
		_Control_Input._goBtnBaseBoardSetting.SetActive(false);
		_Control_Input._goUIBaseBoard.SetActive(false);
		
		_Control_Input._bIsBoard = false;
	}

	//드론 클리어 펑션
	public void Clear_Drone(){
		_eCurObject = EObject.NONE;

		_bIsPutDrone = false;

		_Control_Input._goBtnDroneSetting.SetActive(false);
		_Control_Input._goDrone.SetActive(false);

		_Control_Input._bIsDrone = false;
	}

	//볼링 핀 클리어 펑션
	public void Clear_BowlingPin(){
		_eCurObject = EObject.NONE;
		
		_bIsPutBowlingPin = false;
		
		_Control_Input._goGrpBowlingPin.SetActive(false);
		
		_Control_Input._bIsBowlingPin = false;
	}

	//볼 클리어 펑션
	public void Clear_Ball(){
		_eCurObject = EObject.NONE;

		_bIsPutBall = false;

		_Control_Input._goBtnBallSetting.SetActive(false);
		_Control_Input._goBall.SetActive(false);

		_Control_Input._bIsBall = false;
	}
}
