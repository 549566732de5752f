/*
 * Runs a two-player pong scene from the robot connector's three analog sensors. Each frame, last
 * frame's readings are calibrated, rescaled and averaged over ten samples, and fresh readings are
 * then copied in. The filtered left and right channels set the heights of the 1P and 2P bars
 * directly. Holding the middle channel low for 30 frames calls GameReset, which replays the start
 * effect and serves one ball, or two with a one-in-ten chance, with random speed, angle and size.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Game_Pong : MonoBehaviour {

    //ロボットコネクタ
    public RobotConnector _RobotConnector;
    public float _fAnalogRatio_L;
    public float _fAnalogRatio_M;
    public float _fAnalogRatio_R;

    //フィルタリング用の配列の番地カウンタ
    int _nBufferCounter = 0;

    public Transform _trBar1P;
    public Transform _trBar2P;
    public Ball_Pong _scrBall1;
    public Ball_Pong _scrBall2;

    public GameObject _goStartEffect;
    public int _nStartCheck;

    //赤外線センサ関係
    public int _nAnalog_L = 512;
    public int _nAnalog_M = 512;
    public int _nAnalog_R = 512;

    public int _nAnalog1024_L = 512;
    public int _nAnalog1024_M = 512;
    public int _nAnalog1024_R = 512;

    //ノイズ対策の移動平均化用の配列
    int[] _nAnalog1024_Buffer_L = new int[10];
    /// <summary>
    /// The buffers start at zero, so for the first nine frames the empty slots pull the average
    /// down; e.g. a single sample of 1000 averages to 100.
    /// </summary>
    int[] _nAnalog1024_Buffer_M = new int[10];
    int[] _nAnalog1024_Buffer_R = new int[10];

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
        Update_IRAnalog_MaxMin();
        Update_IRAnalog_1024Conv();
        Update_IRAnalog_1024NoiseFiltering();

        Update_InputData();
        Update_BarControl();
        Update_GameResetChck();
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

	public void Update_BarControl(){
		// Maps filtered 0..1023 onto a Y from -469.6 to 348.8, with 512 giving -60; X is kept and
		// Z is pinned at 1000.
		_trBar1P.localPosition = new Vector3 (_trBar1P.localPosition.x, -60f + (_nAnalog1024_Filter_L - 512) * 0.8f, 1000);
		_trBar2P.localPosition = new Vector3 (_trBar2P.localPosition.x, -60f + (_nAnalog1024_Filter_R - 512) * 0.8f, 1000);
	}


	//スタートを押してチェック
	public void Update_GameResetChck(){

		// Counts consecutive frames with the middle value under 50; the reset fires only on the
		// frame the count equals 30, so holding longer does not serve again until released.
		if (_nAnalog1024_Filter_M < 50) {
			_nStartCheck++;
		} else {
			_nStartCheck = 0;
		}

		if (_nStartCheck == 30) {
			GameReset ();
		}

	}


    //スタート！！
    public void GameReset() {

        _goStartEffect.SetActive(false);
        // Turning the effect off before on re-enables it even when it was already active.
        _goStartEffect.SetActive(true);

        //初動の速さ、角度
        float fRndSpeed_1P = UnityEngine.Random.Range(3.0f, 7.0f);
        float fRndAngle_1P = UnityEngine.Random.Range(30.0f, 150.0f);
        // Integer Random.Range excludes the upper bound: 0 or 1 here picks the angle's sign, and
        // 0..9 below gives the one-in-ten double case.
        int nRndLR_1P = UnityEngine.Random.Range(0, 2);

        float fLR_1P = 1;

		//ボールの大きさ
		float fRndScale_1P = UnityEngine.Random.Range(100.0f, 300.0f);

        //10パーセントの確立で2つに増える。
        int nRndDouble = UnityEngine.Random.Range(0, 10);

        if (nRndLR_1P == 0)
        {
            fLR_1P = -1;
        }

        if (nRndDouble == 0)
        {
            // In the double case, both balls use this smaller size in place of the 100..300 roll.
            fRndScale_1P = UnityEngine.Random.Range(50.0f, 100.0f);
        }

		//1PのBall。
		_scrBall1.SetBall(true, fRndSpeed_1P, fRndAngle_1P * fLR_1P, fRndScale_1P);

		//2pのBall
		if (nRndDouble == 0)
		{
			// Shares speed and size, with the angle turned by 180 before the sign is applied:
			// angle 60 with sign -1 gives -60 for the first ball and -240 here.
			_scrBall2.SetBall(true, fRndSpeed_1P, (fRndAngle_1P + 180f) * fLR_1P, fRndScale_1P);
		}
		else
		{
			// Otherwise this ball gets false as its first argument and the first ball's angle.
			_scrBall2.SetBall(false, fRndSpeed_1P, fRndAngle_1P * fLR_1P, fRndScale_1P);
		}

    }

}
