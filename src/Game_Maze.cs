/*
 * Steers a cube with a CharacterController from the left and right channels of the robot
 * connector's three analog sensors. Update calibrates, rescales and buffers last frame's readings,
 * then copies in fresh ones. FixedUpdate turns the filtered values into one of four moves. A
 * camera yaw eases toward a small counter-turn, and GameReset returns the cube to its start pose.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game_Maze : MonoBehaviour {

    //ロボットコネクタ
    public RobotConnector _RobotConnector;
    public float _fAnalogRatio_L;
    public float _fAnalogRatio_M;
    public float _fAnalogRatio_R;

    //フィルタリング用の配列の番地カウンタ
    int _nBufferCounter = 0;

    public Transform _trCube;
    public CharacterController _ccCube;
    /// <summary>
    /// Goal point for each physics step: FixedUpdate_Control sets its local position, and the cube
    /// is moved toward its world position.
    /// </summary>
    public Transform _trMovePoint;
    /// <summary>
    /// Yaw rate in degrees per second applied to the cube: -100, 0 or 100.
    /// </summary>
    public float _fRotation;
    public Transform _trCamersCase;
    float _fCamAng;

    //ボールを何度押したかチェック
    public int _nPressCheckL = 0;
    public int _nPressCheckM = 0;
    public int _nPressCheckR = 0;

    //赤外線センサ関係
    public int _nAnalog_L = 512;
    public int _nAnalog_M = 512;
    public int _nAnalog_R = 512;

    public int _nAnalog1024_L = 512;
    public int _nAnalog1024_M = 512;
    public int _nAnalog1024_R = 512;

    //ノイズ対策の移動平均化用の配列
    int[] _nAnalog1024_Buffer_L = new int[1];
    int[] _nAnalog1024_Buffer_M = new int[1];
    /// <summary>
    /// With length 1, the moving average holds only the newest sample.
    /// </summary>
    int[] _nAnalog1024_Buffer_R = new int[1];

    //移動平均フィルタを通した値
    public int _nAnalog1024_Filter_L = 512;
    public int _nAnalog1024_Filter_M = 512;
    public int _nAnalog1024_Filter_R = 512;

    //アナログセンサの最大最小値[0]が最低値[1]が最大値
    public int[] _nUseAnalog_L = new int[2];
    public int[] _nUseAnalog_M = new int[2];
    public int[] _nUseAnalog_R = new int[2];

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Filtered values are produced once per rendered frame, while FixedUpdate_Control reads
        // them at the physics rate, so several physics steps can act on the same values.
        Update_IRAnalog_MaxMin();
        Update_IRAnalog_1024Conv();
        Update_IRAnalog_1024NoiseFiltering();

        Update_InputData();

    }

    void FixedUpdate()
    {
        FixedUpdate_Control();
    }

    //ほんまはマトリックスが一番いいんだけど・・・時間がないので無理やり
    void Update_InputData()
    {
        _nAnalog_L = _RobotConnector._nADC[0];
        _nAnalog_M = _RobotConnector._nADC[1];
        _nAnalog_R = _RobotConnector._nADC[2];
    }
    void Update_IRAnalog_MaxMin()
    {
        //アナログの最大値最小値を記録
            _nUseAnalog_L[0] = _nUseAnalog_L[0] > _nAnalog_L ? _nAnalog_L : _nUseAnalog_L[0];
            _nUseAnalog_L[1] = _nUseAnalog_L[1] < _nAnalog_L ? _nAnalog_L : _nUseAnalog_L[1];
            _fAnalogRatio_L = ((_nUseAnalog_L[1] - _nUseAnalog_L[0]) / 1023f) * 100;

            _nUseAnalog_M[0] = _nUseAnalog_M[0] > _nAnalog_M ? _nAnalog_M : _nUseAnalog_M[0];
            _nUseAnalog_M[1] = _nUseAnalog_M[1] < _nAnalog_M ? _nAnalog_M : _nUseAnalog_M[1];
            _fAnalogRatio_M = ((_nUseAnalog_M[1] - _nUseAnalog_M[0]) / 1023f) * 100;

            _nUseAnalog_R[0] = _nUseAnalog_R[0] > _nAnalog_R ? _nAnalog_R : _nUseAnalog_R[0];
            _nUseAnalog_R[1] = _nUseAnalog_R[1] < _nAnalog_R ? _nAnalog_R : _nUseAnalog_R[1];
            _fAnalogRatio_R = ((_nUseAnalog_R[1] - _nUseAnalog_R[0]) / 1023f) * 100;
    }

    void Update_IRAnalog_1024Conv()
    {

        _nAnalog1024_L = Mathf.RoundToInt((((_nAnalog_L - _nUseAnalog_L[0]) / (float)(_nUseAnalog_L[1] - _nUseAnalog_L[0])) * 1023f));
        _nAnalog1024_M = Mathf.RoundToInt((((_nAnalog_M - _nUseAnalog_M[0]) / (float)(_nUseAnalog_M[1] - _nUseAnalog_M[0])) * 1023f));
        _nAnalog1024_R = Mathf.RoundToInt((((_nAnalog_R - _nUseAnalog_R[0]) / (float)(_nUseAnalog_R[1] - _nUseAnalog_R[0])) * 1023f));

    }

    //移動平均フィルタ
    void Update_IRAnalog_1024NoiseFiltering()
    {

        _nAnalog1024_Buffer_L[_nBufferCounter] = _nAnalog1024_L;
        _nAnalog1024_Buffer_M[_nBufferCounter] = _nAnalog1024_M;
        _nAnalog1024_Buffer_R[_nBufferCounter] = _nAnalog1024_R;

        _nBufferCounter++;
        if (_nBufferCounter > _nAnalog1024_Buffer_L.Length - 1)
        {
            _nBufferCounter = 0;
        }

        int nSum_L = 0;
        int nSum_M = 0;
        int nSum_R = 0;

        for (int i = 0; i < _nAnalog1024_Buffer_L.Length; i++)
        {

            nSum_L = nSum_L + _nAnalog1024_Buffer_L[i];
            nSum_M = nSum_M + _nAnalog1024_Buffer_M[i];
            nSum_R = nSum_R + _nAnalog1024_Buffer_R[i];
        }

        _nAnalog1024_Filter_L = (int)((float)nSum_L / _nAnalog1024_Buffer_L.Length);
        _nAnalog1024_Filter_M = (int)((float)nSum_M / _nAnalog1024_Buffer_L.Length);
        _nAnalog1024_Filter_R = (int)((float)nSum_R / _nAnalog1024_Buffer_L.Length);

    }







	//キューブの動き
    public void FixedUpdate_Control() {

        //リモコン操作
        if (_nAnalog1024_Filter_L < 20)
        {
            // A press is a filtered value under 20; the counters count consecutive physics steps,
            // and below only zero versus nonzero matters.
            _nPressCheckL++;
        }
        else
        {
            _nPressCheckL = 0;
        }

        if (_nAnalog1024_Filter_R < 20)
        {
            _nPressCheckR++;
        }
        else
        {
            _nPressCheckR = 0;
        }

        // The counters never go negative, so exactly one branch runs: no press moves forward, both
        // move back, and one side alone turns in place at 100 degrees per second.
        if (_nPressCheckL == 0 && _nPressCheckR == 0)
        {
            _trMovePoint.localPosition = new Vector3(0, 0, 1);
            _fRotation = 0;
        }
        else if (_nPressCheckL >= 1 && _nPressCheckR >= 1)
        {
            _trMovePoint.localPosition = new Vector3(0, 0, -1);
            _fRotation = 0;
        }
        else if (_nPressCheckL >= 1 && _nPressCheckR == 0)
        {
            _trMovePoint.localPosition = new Vector3(0, 0, 0);
            _fRotation = -100;
        }
        else if (_nPressCheckL == 0 && _nPressCheckR >= 1)
        {
            _trMovePoint.localPosition = new Vector3(0, 0, 0);
            _fRotation = 100;
        }

        // Moves by the world offset to the move point times fixedDeltaTime * 10, so a 1-unit
        // offset at 0.02 s steps gives 0.2 units; Time.deltaTime inside FixedUpdate equals the
        // fixed step, giving 2 degrees of turn per step.
        _ccCube.Move((_trMovePoint.position - _trCube.position) * Time.fixedDeltaTime * 10);
        _trCube.Rotate(0, _fRotation * Time.deltaTime, 0);

        // Eases toward -0.2 times the turn rate, i.e. -20 degrees while turning right and 20 while
        // turning left, closing fixedDeltaTime * 5 of the gap each step.
        _fCamAng = _fCamAng + ((_fRotation * -0.2f - _fCamAng) * Time.fixedDeltaTime * 5);
        _trCamersCase.localEulerAngles = new Vector3(0, _fCamAng, 0);

    }

    //RESET！！アップデート
    public void GameReset(){

        //プレイヤー座標のリセット
        _trCube.localPosition = new Vector3(0, 2960f, 100f);
		// Only position and rotation are reset; the camera angle eases back on its own while the
		// turn rate is 0.
		_trCube.localEulerAngles=Vector3.zero;

	}

}
