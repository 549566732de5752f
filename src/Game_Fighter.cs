/*
 * Drives a shooter scene from three analog sensor readings taken from the robot connector's _nADC
 * array. Each frame, Update runs a fixed chain on every channel: widen its observed min and max,
 * rescale the reading into 0..1023 of that span, pass it through a ring-buffer average, and then
 * copy in fresh readings. Because the fresh readings arrive last, the chain works on the previous
 * frame's values. The filtered left and right channels step the fighter's target roll, while
 * timers spawn alternating lasers from the two tails and random volleys of enemy balls. GameReset
 * destroys and rebuilds the containers that spawned lasers and balls are parented to.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Game_Fighter : MonoBehaviour {

	//ロボットコネクタ
	public RobotConnector _RobotConnector;
	/// <summary>
	/// Span between observed min and max as a percentage of the full 0..1023 range, recomputed
	/// every frame; e.g. min 100 and max 900 give 800 / 1023 * 100, about 78.2.
	/// </summary>
	public float _fAnalogRatio_L;
	public float _fAnalogRatio_M;
	public float _fAnalogRatio_R;

	//フィルタリング用の配列の番地カウンタ
	int _nBufferCounter=0;

	//ゲーム進行関係
	public Transform _trFighter;

	//オブジェクト関係
	public GameObject _goLaserTemp;
	public GameObject _goEnemyBall;

	public GameObject _goLaserCase;	//ゲーム中に発射されるレーザーの親オブジェクト
	public GameObject _goBallCase;	//ゲーム中に発射されるボールの親オブジェクト

	//ゲーム制御用の変数
	float _fFireTime=0;
	int _nFireLR=0;		//交互に撃つためのカウンタ
	float _fEnemyTime=0;	//敵がボールを撃つためのカウンタ

	/// <summary>
	/// Target roll in degrees, moved in steps of 20 and kept within -40..40; _fCurFighterAngle
	/// eases toward it and is the value applied to the transform.
	/// </summary>
	public int _nFighterAngle=0;
	float _fCurFighterAngle=0;


	//赤外線センサ関係
	public int _nAnalog_L=512;
	public int _nAnalog_M=512;
	public int _nAnalog_R=512;

	public int _nAnalog1024_L=512;
	public int _nAnalog1024_M=512;
	public int _nAnalog1024_R=512;

	//ノイズ対策の移動平均化用の配列
	int[] _nAnalog1024_Buffer_L = new int[1];
	int[] _nAnalog1024_Buffer_M = new int[1];
	int[] _nAnalog1024_Buffer_R = new int[1];

	//移動平均フィルタを通した値
	public int _nAnalog1024_Filter_L=512;
	public int _nAnalog1024_Filter_M=512;
	public int _nAnalog1024_Filter_R=512;

	//アナログセンサの最大最小値[0]が最低値[1]が最大値
	public int[] _nUseAnalog_L = new int[2];
	public int[] _nUseAnalog_M = new int[2];
	public int[] _nUseAnalog_R = new int[2];

	//しっぽの親（左右で一つずつ）
	public Transform[] _trTail = new Transform[2];

	//自動発射の間隔
	float _fFireInterval=0.08f;

	//敵が弾をうつ間隔
	float _fEnemyInterval=1f;

	//ボールを何度押したかチェック
	public int _nPressCheckL=0;
	public int _nPressCheckM=0;
	public int _nPressCheckR=0;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// These three steps read _nAnalog_* before Update_InputData refreshes them, so they act on
		// last frame's readings, or on the declared 512 in the first frame.
		Update_IRAnalog_MaxMin ();
		Update_IRAnalog_1024Conv ();
		Update_IRAnalog_1024NoiseFiltering ();

		Update_InputData ();

		//しっぽを揺らす
		Update_Tail();

		//自動でビームを撃つ
		Update_AutoFire ();

		//機体操作
		Update_FighterControl ();

		//敵の機体がボールを撃つ
		Update_AutoBall ();
	}

	//ほんまはマトリックスが一番いいんだけど・・・時間がないので無理やり
	void Update_InputData(){
		_nAnalog_L = _RobotConnector._nADC [0];
		_nAnalog_M = _RobotConnector._nADC [1];
		_nAnalog_R = _RobotConnector._nADC [2];
	}

	void Update_IRAnalog_MaxMin(){

		//アナログの最大値最小値を記録
		_nUseAnalog_L [0] = _nUseAnalog_L [0] > _nAnalog_L ? _nAnalog_L : _nUseAnalog_L [0];
		_nUseAnalog_L [1] = _nUseAnalog_L [1] < _nAnalog_L ? _nAnalog_L : _nUseAnalog_L [1];
		_fAnalogRatio_L = ((_nUseAnalog_L [1] - _nUseAnalog_L [0]) / 1023f) * 100;

		_nUseAnalog_M [0] = _nUseAnalog_M [0] > _nAnalog_M ? _nAnalog_M : _nUseAnalog_M [0];
		_nUseAnalog_M [1] = _nUseAnalog_M [1] < _nAnalog_M ? _nAnalog_M : _nUseAnalog_M [1];
		_fAnalogRatio_M = ((_nUseAnalog_M [1] - _nUseAnalog_M [0]) / 1023f) * 100;

		_nUseAnalog_R [0] = _nUseAnalog_R [0] > _nAnalog_R ? _nAnalog_R : _nUseAnalog_R [0];
		_nUseAnalog_R [1] = _nUseAnalog_R [1] < _nAnalog_R ? _nAnalog_R : _nUseAnalog_R [1];
		_fAnalogRatio_R = ((_nUseAnalog_R [1] - _nUseAnalog_R [0]) / 1023f) * 100;
	}

	void Update_IRAnalog_1024Conv(){

		// Places the reading within the observed span: with min 100 and max 900, a reading of 300
		// gives 200 / 800 * 1023 = 255.75, rounded to 256; a reading at the current maximum gives
		// 1023.
		_nAnalog1024_L=Mathf. RoundToInt (((_nAnalog_L - _nUseAnalog_L [0]) / (float)(_nUseAnalog_L [1] - _nUseAnalog_L [0]))*1023f);
		_nAnalog1024_M=Mathf. RoundToInt (((_nAnalog_M - _nUseAnalog_M [0]) / (float)(_nUseAnalog_M [1] - _nUseAnalog_M [0]))*1023f);
		_nAnalog1024_R=Mathf. RoundToInt (((_nAnalog_R - _nUseAnalog_R [0]) / (float)(_nUseAnalog_R [1] - _nUseAnalog_R [0]))*1023f);

	}

	//移動平均フィルタ
	void Update_IRAnalog_1024NoiseFiltering(){

		// One shared counter indexes all three buffers, so they must keep the same length; with
		// length 1, each filtered value equals this frame's converted value.
		_nAnalog1024_Buffer_L [_nBufferCounter] = _nAnalog1024_L;
		_nAnalog1024_Buffer_M [_nBufferCounter] = _nAnalog1024_M;
		_nAnalog1024_Buffer_R [_nBufferCounter] = _nAnalog1024_R;

		_nBufferCounter++;
		if (_nBufferCounter > _nAnalog1024_Buffer_L.Length - 1) {
			_nBufferCounter = 0;
		}

		int nSum_L = 0;
		int nSum_M = 0;
		int nSum_R = 0;

		for (int i = 0; i < _nAnalog1024_Buffer_L.Length; i++) {
		
			nSum_L = nSum_L + _nAnalog1024_Buffer_L [i];
			nSum_M = nSum_M + _nAnalog1024_Buffer_M [i];
			nSum_R = nSum_R + _nAnalog1024_Buffer_R [i];
		}

		_nAnalog1024_Filter_L = (int)((float)nSum_L / _nAnalog1024_Buffer_L.Length);
		_nAnalog1024_Filter_M = (int)((float)nSum_M / _nAnalog1024_Buffer_L.Length);
		_nAnalog1024_Filter_R = (int)((float)nSum_R / _nAnalog1024_Buffer_L.Length);

	}

	void Update_Tail(){

		//ランダムにGETした値をTailのスケールに置提げ
		float fRndXY=UnityEngine.Random.Range (1.0f, 1.2f);
		float fRndZ=UnityEngine.Random.Range (0.7f, 1.1f);

		_trTail [0].localScale = new Vector3 (fRndXY, fRndXY, fRndZ);
		_trTail [1].localScale = new Vector3 (fRndXY, fRndXY, fRndZ);


	}

	//オートファイア
	void Update_AutoFire(){

		//ビーム発射
		_fFireTime+=Time.deltaTime;

		// At most one laser spawns per frame, and the timer resets to zero rather than subtracting
		// the interval, so any time beyond 0.08 s is dropped.
		if (_fFireTime > _fFireInterval) {

			//一個だけビームをインスタンスして配置
			GameObject goTemp;
			goTemp = Instantiate(_goLaserTemp);
			// Spawns 0.4 units along world forward from the current tail; _nFireLR is then flipped
			// so shots alternate between the two tails.
			goTemp.transform.position = _trTail [_nFireLR].position + Vector3.forward * 0.4f;

			//レーザーケースの子にする。
			goTemp.transform.parent = _goLaserCase.transform;

			//左右に撃つ
			if (_nFireLR == 0) {
				_nFireLR = 1;
			} else {
				_nFireLR = 0;
			}

			//発射間隔カウンタのリセット
			_fFireTime=0;
		}

	}

	//機体の動き
	void Update_FighterControl(){

		//リモコン操作
		if (_nAnalog1024_Filter_L < 20) {
			// Counts consecutive frames with the filtered left value under 20 and drops back to 0
			// once it rises; only the first counted frame acts below, so holding gives one step.
			_nPressCheckL++;
		} else {
			_nPressCheckL = 0;
		}

		// From 0, two presses reach -40, and further presses do nothing; the right side mirrors
		// this with a cap of 40.
		if (_nPressCheckL == 1&&_nFighterAngle>-40) {
			_nFighterAngle = _nFighterAngle - 20;
		}

		if (_nAnalog1024_Filter_R < 20) {
			_nPressCheckR++;
		} else {
			_nPressCheckR = 0;
		}

		if (_nPressCheckR == 1&&_nFighterAngle<40) {
			_nFighterAngle = _nFighterAngle + 20;
		}

		//戦闘機の操作
		_fCurFighterAngle = _fCurFighterAngle - ((_fCurFighterAngle - _nFighterAngle) * Time.deltaTime * 5);
		// The line above closes Time.deltaTime * 5 of the gap each frame: at 0.02 s per frame,
		// going from 0 toward -20 moves 10 percent, to -2.
		_trFighter.localEulerAngles = new Vector3 (0, 0, _fCurFighterAngle);

	}

	//オートボール
	void Update_AutoBall(){

		//ボールの発射にカウンター
		_fEnemyTime+=Time.deltaTime;

		// Random.Range on ints excludes the upper bound, so each of the five lanes independently
		// gets 0 or 1 with even odds, and a volley holds from 0 to 5 balls.
		if (_fEnemyTime > _fEnemyInterval) {

			//5本分のボールを撃つかランダムに決める
			int nPosL2=UnityEngine.Random.Range (0, 2);
			int nPosL1=UnityEngine.Random.Range (0, 2);
			int nPosM=UnityEngine.Random.Range (0, 2);
			int nPosR1=UnityEngine.Random.Range (0, 2);
			int nPosR2=UnityEngine.Random.Range (0, 2);

			if (nPosL2 == 1) {
				MakeBall (-2);
			}
			if (nPosL1 == 1) {
				MakeBall (-1);
			}
			if (nPosM == 1) {
				MakeBall (0);
			}
			if (nPosR1 == 1) {
				MakeBall (1);
			}
			if (nPosR2 == 1) {
				MakeBall (2);
			}

			//カウンタ
			_fEnemyTime=0;
		}
	}

	//ボールを撃つ
	void MakeBall(int p_Position){
	
		GameObject goTemp;
		goTemp = Instantiate(_goEnemyBall);
		goTemp.transform.parent = _goBallCase.transform;
		goTemp.transform.localScale=Vector3.one*100;

		//ボールを発射開始位置に配置（3Dデータだからもっとスマートにしたいけどボール増やすの時間ないので無理やり）
		switch (p_Position) {

		// Lane positions mirror in X around the centre lane; the outer lanes sit higher, and every
		// lane shares Z 9450. Values outside -2..2 fall back to centre.
		case -2:
			goTemp.transform.localPosition = new Vector3 (-289.2545f, 205.28f, 9450f);
			break;
		case -1:
			goTemp.transform.localPosition = new Vector3 (-153.9091f, 127.1383f, 9450f);
			break;
		case 0:
			goTemp.transform.localPosition = new Vector3 (0, 100f, 9450f);
			break;
		case 1:
			goTemp.transform.localPosition = new Vector3 (153.9091f, 127.1383f, 9450f);
			break;
		case 2:
			goTemp.transform.localPosition = new Vector3 (289.2545f, 205.28f, 9450f);
			break;
		default:
			goTemp.transform.localPosition = new Vector3 (0, 100f, 9450f);
			break;		
		}

	}

	//RESET！！アップデート
	public void GameReset(){
		
		//発射されたビームをすべてリセット
		Destroy (_goLaserCase);

		// Recreating the container clears every spawned laser at once; the new one hangs under the
		// fighter's grandparent with zero position and unit scale, and later lasers attach to it.
		_goLaserCase = new GameObject ("LaserCase");
		_goLaserCase.transform.parent = _trFighter.parent.parent;
		_goLaserCase.transform.localPosition = Vector3.zero;
		_goLaserCase.transform.localScale = Vector3.one;

		Destroy (_goBallCase);

		_goBallCase = new GameObject ("BallCase");
		_goBallCase.transform.parent = _trFighter.parent.parent;
		_goBallCase.transform.localPosition = Vector3.zero;
		_goBallCase.transform.localScale=Vector3.one;

		//戦闘機のリセット
		_nFighterAngle=0;
		// Clearing both angles and writing the rotation directly levels the fighter at once
		// instead of easing back.
		_fCurFighterAngle=0;

		_trFighter.localEulerAngles = new Vector3 (0, 0,0);
	}

}
