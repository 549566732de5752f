using UnityEngine;

//복합 컨트롤의 각 입력 조정 스크립트
public class Each_Control_Board : MonoBehaviour {

	//베이스 보드 컨트롤 스크립트
	public Control_Board _Control_Board;
	
	//각 입력 및 출력 관련 대입용 변수
	//디지털 입력
	public bool _bInputDigital;
	//입력 받음
	public bool _bIsInput;
	
	//디지털 사용
	public bool _bUseDigital;
	
	//의미 반전여부
	public bool _bIsReverse;
	
	//최종 출력값
	public int _nFinalOutValue;
	
	//역할 관련 UI
	//선택 된 박스 표시 UI
	public UISprite _UISprSelectMark;
	//입력 포트 이름 UI
	public UILabel _UILblPortName;
	
	//그룹 상세설정 UI
	public GameObject _goGrpDetailUI;
	
	//입력 신호 타입
	//D 사인 UI
	public UISprite _UISprSignMark_D;
	//A 사인 UI
	public UISprite _UISprSignMark_A;
	
	//디지털/아날로그 변경 버튼 오브젝트
	public GameObject _goBtnDAChange;
	//D 버튼 체인지 UI
	public UISprite _UISprChange_D;
	//A 버튼 체인지 UI
	public UISprite _UISprChange_A;
	
	//값 반전 버튼 오브젝트
	public GameObject _goBtnValueReverse;
	//반전 전 UI
	public UISprite _UISprReverseBox;
	//반전 후 UI
	public GameObject _goReverseMark;
	
	//슬라이드 오브젝트
	//중간 슬라이드
	public GameObject _goSliderMiddle;
	//상 슬라이드
	public GameObject _goSliderUp;
	//하 슬라이드
	public GameObject _goSliderDown;
	
	//슬라이더
	//중간 슬라이드
	public UISlider _UISlMiddle;
	//상 슬라이드
	public UISlider _UISlUp;
	//하 슬라이드
	public UISlider _UISlDown;
	
	//출력 파워
	//파워 기어
	public int _nPower = 3;
	
	//파워 게이지
	public UISprite[] _UISprPowerGauge = new UISprite[5];
	
	//표시 bar
	//데드 존 표시
	public Transform _trDeadZone;
	//벨류 표시
	public Transform _trValueBar;
	
	//최종 출력값 UI
	public UILabel _UILblFinalOutValue;
	
	//선택 핀 번호(입력란에 따라 변화함)
	public int _nSelectPin = -1;
	
	//디지털 아날로그 시그널 분리
	//아날로그 값
	public int _nInputAnalog = 512;
	//디지털 여부
	public bool _bIsDigital = true;
	
	//데드 존 피크값 캐싱
	private int _nDeadZone = 512;
	//Use this for initialization
	void Start () {
		
	}
	
	//컨트롤 선택 UI 레이아웃 체크용 버튼 펑션
	public void SelectInputControlBox(){
		// Same mapping as the ball control, but it reads ports from the base board control.
		_Control_Board.Select_EachControl(this);
	}
	
	//각 입력란 클리어(언링크) 펑션
	public void Unlink(){
		_UILblPortName.text = "?";
		_nSelectPin = -1;
		
		_bIsInput = false;
		
		_goGrpDetailUI.SetActive(false);
		
		_nFinalOutValue = 0;
		
		// Reverse is cleared through the toggle so its marks and the dead-zone peak reset with it.
		if(_bIsReverse)
			Toggle_InputValue();
		
		_UISlUp.value = 0.0f;
		_UISlMiddle.value = 0.5f;
		_UISlDown.value = 1.0f;
		
		// Change_Power advances one step, so this ends at power 3 with two gauge marks lit.
		_nPower = 2;
		Change_Power();
		_bUseDigital = false;
		Change_Anlog();
	}
	
	//디지털 입력 값 전달 펑션
	public void Set_Digital(int p_PortPin){
		_nSelectPin = p_PortPin;
		
		_bIsInput = true;
		_bIsDigital = true;
		
		_goGrpDetailUI.SetActive(true);
		
		_UISprSignMark_D.enabled = true;
		_UISprSignMark_A.enabled = false;
		
		_goBtnDAChange.SetActive(false);
		
		_goSliderMiddle.SetActive(false);
		_goSliderUp.SetActive(false);
		_goSliderDown.SetActive(false);
	}
	
	//아날로그 입력 값 전달 펑션
	public void Set_Analog(int p_PortPin){
		_nSelectPin = p_PortPin;
		
		_bIsInput = true;
		_bIsDigital = false;
		
		_goGrpDetailUI.SetActive(true);
		
		_UISprSignMark_D.enabled = false;
		_UISprSignMark_A.enabled = true;
		
		_goBtnDAChange.SetActive(true);
		
		// Keeps the threshold or range mode chosen earlier when an analogue pin is linked again.
		if(_bUseDigital)
			Change_Digital();
		else
			Change_Anlog();
	}
	
	//디지털 아날로그 임계값 전환
	public void Change_DA(){
		_bUseDigital = !_bUseDigital;
		
		if(_bUseDigital)
		{
			Change_Digital();
		}
		else
		{
			Change_Anlog();
		}
	}
	
	//디지털로 전환
	public void Change_Digital(){
		_UISprChange_D.enabled = true;
		_UISprChange_A.enabled = false;
		
		_goSliderMiddle.SetActive(true);
		_goSliderUp.SetActive(false);
		_goSliderDown.SetActive(false);
	}
	
	//아날로그로 전환
	public void Change_Anlog(){
		_UISprChange_D.enabled = false;
		_UISprChange_A.enabled = true;
		
		_goSliderMiddle.SetActive(false);
		_goSliderUp.SetActive(true);
		_goSliderDown.SetActive(true);
	}
	
	//디지털 의미 반전 토글
	public void Toggle_InputValue(){
		_bIsReverse = !_bIsReverse;
		
		_UISprReverseBox.enabled = !_bIsReverse;
		_goReverseMark.SetActive(_bIsReverse);
		
		// The low peak restarts at mid-scale after inversion so it is not left below a value the
		// inverted signal cannot reach.
		_nDeadZone = 512;
	}
	
	//파워 게이지 조정
	public void Change_Power(){
		// Cycles 1..5; gauge element 0 is never set here, and values outside 1..5 are ignored.
		switch(_nPower){
		case 1:
			_nPower = 2;
			
			_UISprPowerGauge[1].enabled = true;
			_UISprPowerGauge[2].enabled = false;
			_UISprPowerGauge[3].enabled = false;
			_UISprPowerGauge[4].enabled = false;
			
			break;
		case 2:
			_nPower = 3;				
			
			_UISprPowerGauge[1].enabled = true;
			_UISprPowerGauge[2].enabled = true;
			_UISprPowerGauge[3].enabled = false;
			_UISprPowerGauge[4].enabled = false;
			
			break;
		case 3:
			_nPower = 4;
			
			_UISprPowerGauge[1].enabled = true;
			_UISprPowerGauge[2].enabled = true;
			_UISprPowerGauge[3].enabled = true;
			_UISprPowerGauge[4].enabled = false;
			
			break;
		case 4:
			_nPower = 5;
			
			_UISprPowerGauge[1].enabled = true;
			_UISprPowerGauge[2].enabled = true;
			_UISprPowerGauge[3].enabled = true;
			_UISprPowerGauge[4].enabled = true;
			
			break;
		case 5:
			_nPower = 1;
			
			_UISprPowerGauge[1].enabled = false;
			_UISprPowerGauge[2].enabled = false;
			_UISprPowerGauge[3].enabled = false;
			_UISprPowerGauge[4].enabled = false;
			
			break;
		}
	}
	
	//슬라이더 최대값을 넘어설 경우, 상하 취지를 동일하게 둔다.
	public void Over_SlideUp(){
		// Up must not pass Down, otherwise the output span below would turn negative.
		if(_UISlUp.value > _UISlDown.value){
			_UISlDown.value = _UISlUp.value;
		}
	}
	
	//슬라이더 최대값을 넘어설 경우, 상하 취지를 동일하게 둔다.
	public void Over_SlideDown(){
		if(_UISlUp.value > _UISlDown.value){
			_UISlUp.value = _UISlDown.value;
		}
	}
	
	//Update is called once per frame
	void Update () {
		if(!_bIsInput)
			return;
		
		Update_ShowDigital();
		Update_ShowAnalog_Analog();
		Update_ShowAnalog_Digital();
		
		// Ports are read after display, so outputs use the previous frame's input.
		Update_InputDataCheck();
	}
	
	//입력이 디지털일 경우의 업데이트 프레임 펑션
	private void Update_ShowDigital(){
		if(!_bIsDigital)
			return;
		
		_trDeadZone.localScale = new Vector3(0.0f, 1.0f, 1.0f);
		
		bool bFinalData = _bInputDigital;
		
		if(_bIsReverse)
			bFinalData = !bFinalData;
		
		if(bFinalData){
			_trValueBar.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// 20 per power step; power 5 gives 100.
			_nFinalOutValue = (int)Mathf.Round((20.0f * _nPower));
		}
		else{
			_trValueBar.localScale = new Vector3(0.0f, 1.0f, 1.0f);
			_nFinalOutValue = 0;
		}
		
		_UILblFinalOutValue.text = _nFinalOutValue.ToString();
	}
	
	//입력이 아날로그(치수 환산 출력)일 경우의 업데이 트프레임 펑션
	private void Update_ShowAnalog_Analog(){
		if(_bIsDigital)
			return;
		
		if(_bUseDigital)
			return;
		
		int nFinalDatal = _nInputAnalog;
		
		if(_bIsReverse)
			nFinalDatal = 1023 - nFinalDatal;
		
		// Keeps the minimum since the last reset or inversion; the dead-zone bar never grows back.
		if(_nDeadZone > nFinalDatal)
			_nDeadZone = nFinalDatal;
		
		_trDeadZone.localScale = new Vector3((_nDeadZone / 1023.0f), 1.0f, 1.0f);
		
		_trValueBar.localScale = new Vector3((nFinalDatal / 1023.0f), 1.0f, 1.0f);
		
		float fPreCal = (nFinalDatal / 1023.0f);
		
		fPreCal -= _UISlUp.value;
		
		// Maps the input from the Up..Down slider range onto 0..20*power; input 1023 with Up 0,
		// Down 1 and power 2 gives 40. The ratio is kept in 0..1, so equal sliders give a step.
		_nFinalOutValue = (int)Mathf.Round(Mathf.Clamp01(fPreCal / (_UISlDown.value - _UISlUp.value)) * 20.0f * _nPower);
		
		if(_nFinalOutValue < 0)
			_nFinalOutValue = 0;
		else if(_nFinalOutValue > (20 * _nPower))
			_nFinalOutValue = (20 * _nPower);
		
		_UILblFinalOutValue.text = _nFinalOutValue.ToString();
	}
	
	//입력이 아날로그(디지털 출력)일 경우의 업데이 트프레임 펑션
	private void Update_ShowAnalog_Digital(){
		if(_bIsDigital)
			return;
		
		if(!_bUseDigital)
			return;
		
		int nFinalDatal = _nInputAnalog;
		
		if(_bIsReverse)
			nFinalDatal = 1023 - nFinalDatal;
		
		if(_nDeadZone > nFinalDatal)
			_nDeadZone = nFinalDatal;
		
		_trDeadZone.localScale = new Vector3((_nDeadZone / 1023.0f), 1.0f, 1.0f);
		_trValueBar.localScale = new Vector3((nFinalDatal / 1023.0f), 1.0f, 1.0f);
		
		// Threshold is the middle slider scaled to 0..1023; equal to it counts as off.
		if(nFinalDatal > (_UISlMiddle.value * 1023.0f))
			_nFinalOutValue = 20 * _nPower;
		else
			_nFinalOutValue = 0;
		
		_UILblFinalOutValue.text = _nFinalOutValue.ToString();
	}
	
	//입력 데이터 체크
	private void Update_InputDataCheck(){
		// Only the listed pins update the input; any other pin leaves the previous reading in
		// place.
		switch(_nSelectPin){
		case 0:
			_nInputAnalog = _Control_Board._nPortA_0;
			break;
		case 1:
			_nInputAnalog = _Control_Board._nPortA_1;
			break;
		case 2:
			_nInputAnalog = _Control_Board._nPortA_2;
			break;
		case 3:
			_nInputAnalog = _Control_Board._nPortA_3;
			break;
		case 4:
			_nInputAnalog = _Control_Board._nPortA_4;
			break;
		case 5:
			_nInputAnalog = _Control_Board._nPortA_5;
			break;
		case 6:
			_nInputAnalog = _Control_Board._nPortA_6;
			break;
		case 7:
			_nInputAnalog = _Control_Board._nPortA_7;
			break;
			
		case 10:
			_bInputDigital = _Control_Board._bPortC_0;
			break;
		case 11:
			_bInputDigital = _Control_Board._bPortC_1;
			break;
		case 12:
			_bInputDigital = _Control_Board._bPortC_2;
			break;
		case 13:
			_bInputDigital = _Control_Board._bPortC_3;
			break;
			
		case 15:
			_bInputDigital = _Control_Board._bPortC_5;
			break;
		case 16:
			_bInputDigital = _Control_Board._bPortC_6;
			break;
		case 17:
			_bInputDigital = _Control_Board._bPortC_7;
			break;
			
		case 22:
			_bInputDigital = _Control_Board._bPortD_2;
			break;
		case 23:
			_bInputDigital = _Control_Board._bPortD_3;
			break;
			
		case 24:
			_bInputDigital = _Control_Board._bPortD_4;
			break;
		case 25:
			_bInputDigital = _Control_Board._bPortD_5;
			break;
		case 26:
			_bInputDigital = _Control_Board._bPortD_6;
			break;
		}
	}
}
