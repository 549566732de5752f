/*
 * Inflates a balloon as a pump handle is worked, using six digital inputs read from characters of
 * the robot connector's _strPortC string. Each move of the handle to a new position adds to the
 * balloon's scale. The scale otherwise shrinks over time and, once past 15, plays a pop sound and
 * returns to 1. GameReset restores the handle and the balloon.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game_Pump : MonoBehaviour {

	//ロボットコネクタ
	public RobotConnector _RobotConnector;
	public GameObject _goBalloon;
	public GameObject _goHandle;

	//風船が破裂する音を鳴らす
	public AudioSource _snd_Pop;

	public bool _bDigital_2 = false;
	public bool _bDigital_3 = false;
	public bool _bDigital_4 = false;
	public bool _bDigital_5 = false;
	public bool _bDigital_6 = false;
	public bool _bDigital_7 = false;

	//一歩前の座標
	int _nLastPosition = 2;

	//風船のサイズ
	float _fBalloonScale = 1f;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

		Update_InputData ();
		Update_Pump ();
	}
		
	void Update_InputData(){
		// Characters 6 down to 1 map to inputs 2 up to 7, so the string must hold at least 7
		// characters.
		_bDigital_2 = _RobotConnector._strPortC.Substring (6, 1) == "1" ? true : false;
		_bDigital_3 = _RobotConnector._strPortC.Substring (5, 1) == "1" ? true : false;
		_bDigital_4 = _RobotConnector._strPortC.Substring (4, 1) == "1" ? true : false;
		_bDigital_5 = _RobotConnector._strPortC.Substring (3, 1) == "1" ? true : false;
		_bDigital_6 = _RobotConnector._strPortC.Substring (2, 1) == "1" ? true : false;
		_bDigital_7 = _RobotConnector._strPortC.Substring (1, 1) == "1" ? true : false;
	}

	void Update_Pump(){

		// A branch runs only when exactly one of inputs 2, 3, 4, 6 and 7 is on and it differs from
		// the last position, so staying put adds nothing. Each new position adds 0.15 and sets the
		// handle's Y in 10-unit steps from -393 down to -433.
		if (_bDigital_2 && !_bDigital_3 && !_bDigital_4 && !_bDigital_6 && !_bDigital_7&&_nLastPosition != 2) {
			_nLastPosition = 2;
			_fBalloonScale += 0.15f;
			_goHandle.transform.localPosition=new Vector3(_goHandle.transform.localPosition.x,-393,_goHandle.transform.localPosition.z);
		} else if (!_bDigital_2 && _bDigital_3 && !_bDigital_4 && !_bDigital_6 && !_bDigital_7&&_nLastPosition != 3) {
			_nLastPosition = 3;
			_fBalloonScale += 0.15f;
			_goHandle.transform.localPosition=new Vector3(_goHandle.transform.localPosition.x,-403,_goHandle.transform.localPosition.z);
		} else if (!_bDigital_2 && !_bDigital_3 && _bDigital_4 && !_bDigital_6 && !_bDigital_7&&_nLastPosition != 4) {
			_nLastPosition = 4;
			_fBalloonScale += 0.15f;
			_goHandle.transform.localPosition=new Vector3(_goHandle.transform.localPosition.x,-413,_goHandle.transform.localPosition.z);
		} else if (!_bDigital_2 && !_bDigital_3 && !_bDigital_4 && _bDigital_6 && !_bDigital_7&&_nLastPosition != 6) {
			_nLastPosition = 6;
			_fBalloonScale += 0.15f;
			_goHandle.transform.localPosition=new Vector3(_goHandle.transform.localPosition.x,-423,_goHandle.transform.localPosition.z);
		} else if (!_bDigital_2 && !_bDigital_3 && !_bDigital_4 && !_bDigital_6 && _bDigital_7&&_nLastPosition != 7) {
			_nLastPosition = 7;
			_fBalloonScale += 0.15f;
			_goHandle.transform.localPosition=new Vector3(_goHandle.transform.localPosition.x,-433,_goHandle.transform.localPosition.z);
		}

		// Deflates by 1 per second; without decay, rising from 1 past 15 takes 94 position changes
		// (14 / 0.15 is about 93.3).
		_fBalloonScale = _fBalloonScale - Time.deltaTime;

		if (_fBalloonScale < 1) {
			_fBalloonScale = 1;
		} else if (_fBalloonScale > 15) {
			_snd_Pop.Play ();
			_fBalloonScale = 1;
		}

		_goBalloon.transform.localScale=Vector3.one*_fBalloonScale;

	}

	//RESET！！アップデート
	public void GameReset(){
		// Starting at 2 means a handle resting on input 2 adds nothing until it moves.
		_nLastPosition = 2;
		_fBalloonScale = 1f;
		_goHandle.transform.localPosition=new Vector3(_goHandle.transform.localPosition.x,-393,_goHandle.transform.localPosition.z);
		_goBalloon.transform.localScale=Vector3.one*_fBalloonScale;
	}

}
