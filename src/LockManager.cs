/*
 * Switches the drone between normal and keyboard control after a hidden arrow-key code. F12 opens
 * a three-second window shown by a shrinking circle. Inside it, two matchers read the same
 * presses: Up, Down, Left, Right, then Down selects normal mode, while a final Up selects keyboard
 * mode and shows the board mark, keyboard and info UI. Update runs the F12 toggle before the
 * countdown and matchers, so an opening press resets both states before they read keys.
 */
using UnityEngine;

public class LockManager : MonoBehaviour
{
    public Game_Drone _Game_Drone;

    public bool _bIsCommandReady;
    public GameObject _goLockUI;
    public UISprite _spLockCircle;
    public float _fCommendTime = 3f;
    private int _nCommandState_Normal;
    public int _nCommandState_Key;
    public GameObject _goBoardMark;
    public GameObject _goUIKeyboard;
    public GameObject _goUIInfo;

    void Start()
    {
        _goLockUI.SetActive(false);
        _goBoardMark.SetActive(false);
        _goUIKeyboard.SetActive(false);
        _goUIInfo.SetActive(false);
    }

    void Update()
    {
        Update_Key_F12();
        Update_Countdown();
        Update_CommandCheck_NormalControl();
        Update_CommandCheck_KeyControl();
    }

    void Update_Key_F12()
    {
        if(Input.GetKeyDown(KeyCode.F12))
        {
            // Reopening is the only place both states return to 0, so a matcher that failed with
            // -1 stays failed until F12 is pressed again.
            if (!_bIsCommandReady)
            {
                _goLockUI.SetActive(true);
                _bIsCommandReady = true;
                _fCommendTime = 3f;
                _nCommandState_Normal = 0;
                _nCommandState_Key = 0;
            }
            else
            {
                _goLockUI.SetActive(false);
                _bIsCommandReady = false;
            }
        }
    }

    void Update_Countdown()
    {
        if (!_bIsCommandReady) { return; }
        _fCommendTime -= Time.deltaTime;
        // The circle empties over 3 s; with 1.5 s left, fillAmount is 0.5.
        _spLockCircle.fillAmount = _fCommendTime / 3f;
        if (_fCommendTime < 0f)
        {
            _bIsCommandReady = false;
            _goLockUI.SetActive(false);
        }
    }
    
    void Update_CommandCheck_NormalControl()
    {
        if (!_bIsCommandReady) { return; }
        // anyKeyDown also counts mouse buttons, so a click or any key outside the code fails the
        // matcher at its current stage.
        if (!Input.anyKeyDown) { return; }
        // Without this, the F12 press that opened the window this frame would count as a wrong
        // key.
        if (Input.GetKeyDown(KeyCode.F12)) { return; }

        // Stages are tested from 4 down to 0 so one press moves a state by at most one stage.
        // Tested upward, Up would move 0 to 1, and the same press would then fail stage 1's Down
        // test.
        if (_nCommandState_Normal == 4 && Input.GetKeyDown(KeyCode.DownArrow)) { _nCommandState_Normal = 5; }
        else if (_nCommandState_Normal == 4 && !Input.GetKeyDown(KeyCode.DownArrow)) { _nCommandState_Normal = -1; }
        if (_nCommandState_Normal == 3 && Input.GetKeyDown(KeyCode.RightArrow)) { _nCommandState_Normal = 4; }
        else if (_nCommandState_Normal == 3 && !Input.GetKeyDown(KeyCode.RightArrow)) { _nCommandState_Normal = -1; }
        if (_nCommandState_Normal == 2 && Input.GetKeyDown(KeyCode.LeftArrow)) { _nCommandState_Normal = 3; }
        else if (_nCommandState_Normal == 2 && !Input.GetKeyDown(KeyCode.LeftArrow)) { _nCommandState_Normal = -1; }
        if (_nCommandState_Normal == 1 && Input.GetKeyDown(KeyCode.DownArrow)) { _nCommandState_Normal = 2; }
        else if (_nCommandState_Normal == 1 && !Input.GetKeyDown(KeyCode.DownArrow)) { _nCommandState_Normal = -1; }
        if (_nCommandState_Normal == 0 && Input.GetKeyDown(KeyCode.UpArrow)) { _nCommandState_Normal = 1; }
        else if (_nCommandState_Normal == 0 && !Input.GetKeyDown(KeyCode.UpArrow)) { _nCommandState_Normal = -1; }
        if (_nCommandState_Normal == 5)
        {
            _goLockUI.SetActive(false);
            // Clearing this makes the key matcher return at once later in this frame.
            _bIsCommandReady = false;
            _goBoardMark.SetActive(false);
            _goUIKeyboard.SetActive(false);
            _goUIInfo.SetActive(false);
            _Game_Drone.Mode_Normal();
        }
    }

    void Update_CommandCheck_KeyControl()
    {
        if (!_bIsCommandReady) { return; }
        if (!Input.anyKeyDown) { return; }
        if (Input.GetKeyDown(KeyCode.F12)) { return; }

        // This sequence differs from the normal one only in its last key, so on the fifth press
        // exactly one matcher reaches 5.
        if (_nCommandState_Key == 4 && Input.GetKeyDown(KeyCode.UpArrow)) { _nCommandState_Key = 5; }
        else if (_nCommandState_Key == 4 && !Input.GetKeyDown(KeyCode.UpArrow)) { _nCommandState_Key = -1; }
        if (_nCommandState_Key == 3 && Input.GetKeyDown(KeyCode.RightArrow)) { _nCommandState_Key = 4; }
        else if (_nCommandState_Key == 3 && !Input.GetKeyDown(KeyCode.RightArrow)) { _nCommandState_Key = -1; }
        if (_nCommandState_Key == 2 && Input.GetKeyDown(KeyCode.LeftArrow)) { _nCommandState_Key = 3; }
        else if (_nCommandState_Key == 2 && !Input.GetKeyDown(KeyCode.LeftArrow)) { _nCommandState_Key = -1; }
        if (_nCommandState_Key == 1 && Input.GetKeyDown(KeyCode.DownArrow)) { _nCommandState_Key = 2; }
        else if (_nCommandState_Key == 1 && !Input.GetKeyDown(KeyCode.DownArrow)) { _nCommandState_Key = -1; }
        if (_nCommandState_Key == 0 && Input.GetKeyDown(KeyCode.UpArrow)) { _nCommandState_Key = 1; }
        else if (_nCommandState_Key == 0 && !Input.GetKeyDown(KeyCode.UpArrow)) { _nCommandState_Key = -1; }
        if (_nCommandState_Key == 5)
        {
            _goLockUI.SetActive(false);
            _bIsCommandReady = false;
            _goBoardMark.SetActive(true);
            _goUIKeyboard.SetActive(true);
            _goUIInfo.SetActive(true);
            _Game_Drone.Mode_Keyboard();
        }
    }
}
