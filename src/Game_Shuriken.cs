/*
 * Turns eight digital robot inputs into shuriken throws. Each frame the port string is split into
 * booleans, and a press sequence across sensors 2, 3, 4 and 6 is tracked with a timer per step.
 * Releasing all sensors after reaching step 4 spawns a shuriken whose power depends on how fast
 * the steps were passed. Shurikens and the target board live under _goShurikenCase, which
 * GameReset rebuilds under the camera.
 */
using UnityEngine;

public class Game_Shuriken : MonoBehaviour
{
    public RobotConnector _RobotConnector;              //  로봇 데이터를 수신하기 위해, RobotConnector를 연동합니다. 
    public GameObject _goShuriken;
    public GameObject _goShurikenCase;
    public Transform _trCamera;
    public GameObject _goTargetBoard;

    //--------------------------------//  인풋 데이터
    public bool _bDigital_1;
    public bool _bDigital_2;
    public bool _bDigital_3;
    public bool _bDigital_4;
    public bool _bDigital_5;
    public bool _bDigital_6;
    public bool _bDigital_7;
    public bool _bDigital_8;
    public float _fSection1;
    public float _fSection2;
    public float _fSection3;
    public float _fSection4;

    //--------------------------------//  진행도 체크
    public bool _bIsStart;
    public int _nCurStep;
    public float _fStep1;
    public float _fStep2;
    public float _fStep3;
    public float _fStep4;


    void Start()
    {
    }

    void Update()
    {
        Update_InputData();
        Update_CheckStart();
        Check_StepSpeed();
    }

    void Update_InputData()
    {
        //------------------------------------------------------------//  디지털 데이터 읽기.
        _bDigital_1 = (_RobotConnector._strPortC.Substring(7, 1) == "1") ? true : false;
        _bDigital_2 = (_RobotConnector._strPortC.Substring(6, 1) == "1") ? true : false;
        _bDigital_3 = (_RobotConnector._strPortC.Substring(5, 1) == "1") ? true : false;
        _bDigital_4 = (_RobotConnector._strPortC.Substring(4, 1) == "1") ? true : false;
        _bDigital_5 = (_RobotConnector._strPortC.Substring(3, 1) == "1") ? true : false;
        _bDigital_6 = (_RobotConnector._strPortC.Substring(2, 1) == "1") ? true : false;
        _bDigital_7 = (_RobotConnector._strPortC.Substring(1, 1) == "1") ? true : false;
        _bDigital_8 = (_RobotConnector._strPortC.Substring(0, 1) == "1") ? true : false;
    }

    void Update_CheckStart()
    {
        if (!_bIsStart)
        {
            // Sensors 7 and 8 alone cannot start an attempt; starting also clears the step timers
            // left from the previous one.
            if (_bDigital_2 || _bDigital_3 || _bDigital_4 || _bDigital_6)
            {
                _bIsStart = true;
                _fStep1 = _fStep2 = _fStep3 = _fStep4 = 0.0f;
            }
        }
    }
    
    void Check_StepSpeed()
    {
        if (!_bIsStart) { return; }

        // The else-if chain advances at most one step per frame and only forward: once a later
        // step is reached, a sensor for an earlier step changes nothing.
        if (_bDigital_2 && _nCurStep < 1) { _nCurStep = 1; }
        else if (_bDigital_3 && _nCurStep < 2) { _nCurStep = 2; }
        else if (_bDigital_4 && _nCurStep < 3) { _nCurStep = 3; }
        else if (_bDigital_6 && _nCurStep < 4) { _nCurStep = 4; }
        else if (_bDigital_7 && _nCurStep < 5) { _nCurStep = 5; }
        else if (_bDigital_8 && _nCurStep < 6) { _nCurStep = 6; }

        // Only steps 1 to 4 are timed; steps 5 and 6 accumulate nothing.
        switch (_nCurStep)
        {
            case 1: _fStep1 += Time.deltaTime; break;
            case 2: _fStep2 += Time.deltaTime; break;
            case 3: _fStep3 += Time.deltaTime; break;
            case 4: _fStep4 += Time.deltaTime; break;
        }
        // Any one step lasting over 0.1 s aborts the attempt; because _nCurStep becomes 0, the
        // release check below cannot fire in the same frame.
        if (_fStep1 > 0.1f || _fStep2 > 0.1f || _fStep3 > 0.1f || _fStep4 > 0.1f)
        {
            _bIsStart = false;
            _nCurStep = 0;
        }

        // For example, sensors 2, 3, 4 and 6 pressed in turn, then all released, throw once.
        if (_nCurStep >= 4 && !_bDigital_2 && !_bDigital_3 && !_bDigital_4 && !_bDigital_6 && !_bDigital_7 && !_bDigital_8)
        {
            _bIsStart = false;
            _nCurStep = 0;
            RunSuriken();
        }
    }

    void RunSuriken()
    {
        GameObject goShuriken = Instantiate(_goShuriken);
        Auto_Shuriken scrShuriken = goShuriken.GetComponent<Auto_Shuriken>();
        if (scrShuriken != null)
        {
            // A skipped step, whose timer stayed 0, counts as 0.09 s and adds only a small fixed
            // share.
            if (_fStep1 == 0.0f) { _fStep1 = 0.09f; }
            if (_fStep2 == 0.0f) { _fStep2 = 0.09f; }
            if (_fStep3 == 0.0f) { _fStep3 = 0.09f; }
            if (_fStep4 == 0.0f) { _fStep4 = 0.09f; }
            // Shorter steps give more power, and later steps weigh more. With every timer at 0.05
            // s the sum is 0.05 × 30 = 1.5, cubed to 3.375. With all timers at 0.09 s it is 0.3,
            // giving 0.027.
            float power = (0.1f - _fStep1) * 4f + (0.1f - _fStep2) * 6f + (0.1f - _fStep3) * 8f + (0.1f - _fStep4) * 12f;
            power = power * power * power;
            scrShuriken.SetShuriken(power);
        }
        goShuriken.transform.parent = _goShurikenCase.transform;
        goShuriken.transform.localPosition = Vector3.zero;
        goShuriken.transform.localScale = Vector3.one;

        // A small random yaw and a wider random roll vary each throw.
        float rand_angle_y = Random.Range(-5f, 5f);
        float rand_angle_z = Random.Range(-20f, 20f);
        goShuriken.transform.localEulerAngles = new Vector3(0.0f, rand_angle_y, rand_angle_z);
    }

    public void EnterTarget()
    {
        GameObject goTarget = Instantiate(_goTargetBoard);
        Auto_TargetBoard scrTarget = goTarget.GetComponent<Auto_TargetBoard>();
        scrTarget._Game_Shuriken = this;
        goTarget.transform.parent = _goShurikenCase.transform;
        goTarget.transform.localPosition = new Vector3(-2300, -70, 1500);
        goTarget.transform.localScale = new Vector3(1000, 10, 1000);
    }

    public void GameReset()
    {
        // Destroying the case removes every shuriken and the board under it. The new case must
        // exist before EnterTarget, which parents the board to _goShurikenCase.
        Destroy(_goShurikenCase);
        _goShurikenCase = new GameObject("ShurikenCase");
        _goShurikenCase.transform.parent = _trCamera;
        _goShurikenCase.transform.localPosition = new Vector3(0f, -80f, 180);
        _goShurikenCase.transform.localScale = Vector3.one;
        EnterTarget();
    }
}
