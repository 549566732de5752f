/*
 * Drives a camera by _Control_Input._curCamMode. ZOOM and FIX both ease local rotation to zero and
 * local position to (0, 0, _fPosZ), at _fSpeed and 10 respectively. TRACE1 and TRACE3 follow
 * _trTarget's world position and yaw. Update calls all three handlers, and only the one matching
 * the mode does any work.
 */
using UnityEngine;

public class Auto_CamZoom : MonoBehaviour {
	public Control_Input	_Control_Input;
	public float			_fPosZ;
	public Transform		_trTarget;
	public float			_fSpeed		= 7;
	Vector3					_v3Destination	= Vector3.zero;
	public Vector3			_v3Angle			= Vector3.zero;

	public Vector3			_curAngle			= new Vector3 ();
	public Vector3			_curTargetAngle		= new Vector3 ();

	// Update is called once per frame
	void Update () {
		Update_Zoom ();
		Update_Fix ();
		Update_Trace ();
	}

	void Update_Zoom ()
	{
		if (_Control_Input._curCamMode != ECAMMODE.ZOOM)		return;


		// 각도 수정
		_curAngle			= transform.localEulerAngles;
		// Unwraps angles above 180 to negative values so that easing toward zero takes the short
		// way.
		if (_curAngle.x > 180) {
			_curAngle		= new Vector3 (_curAngle.x-360, _curAngle.y, _curAngle.z);
		}
		if (_curAngle.y > 180) {
			_curAngle		= new Vector3 (_curAngle.x, _curAngle.y-360, _curAngle.z);
		}
		if (_curAngle.z > 180) {
			_curAngle		= new Vector3 (_curAngle.x, _curAngle.y, _curAngle.z-360);
		}
		
		_curAngle		= _curAngle + ( Vector3.zero - _curAngle) * Time.deltaTime * 7;
		transform.localEulerAngles	= _curAngle;


		// 각도 조정 후, 위치 수정
		if (_fPosZ == transform.localPosition.z) {
			return;
		}
		_v3Destination					= new Vector3 (0f, 0f, _fPosZ);
		transform.localPosition			= transform.localPosition + ( _v3Destination - transform.localPosition) * Time.deltaTime * _fSpeed;

		if (Mathf.Abs (_fPosZ - transform.localPosition.z) < 0.0001f) {
			transform.localPosition		= _v3Destination;
		}
	}
	
	void Update_Fix ()
	{
		if (_Control_Input._curCamMode != ECAMMODE.FIX)		return;
		
		// 각도 수정
		_curAngle			= transform.localEulerAngles;
		if (_curAngle.x > 180) {
			_curAngle		= new Vector3 (_curAngle.x-360, _curAngle.y, _curAngle.z);
		}
		if (_curAngle.y > 180) {
			_curAngle		= new Vector3 (_curAngle.x, _curAngle.y-360, _curAngle.z);
		}
		if (_curAngle.z > 180) {
			_curAngle		= new Vector3 (_curAngle.x, _curAngle.y, _curAngle.z-360);
		}
		
		_curAngle		= _curAngle + ( Vector3.zero - _curAngle) * Time.deltaTime * 7;
		transform.localEulerAngles	= _curAngle;

		
			// Unlike ZOOM, FIX eases position every frame at a fixed rate of 10.
			_v3Destination					= new Vector3 (0f, 0f, _fPosZ);
			transform.localPosition			= transform.localPosition + ( _v3Destination - transform.localPosition) * Time.deltaTime * 10;
			if (Mathf.Abs (_fPosZ - transform.localPosition.z) < 0.0001f) {
				transform.localPosition		= _v3Destination;
			}
	}

	void Update_Trace ()
	{
		if (_Control_Input._curCamMode != ECAMMODE.TRACE1 && _Control_Input._curCamMode != ECAMMODE.TRACE3)		return;
		
		// 각도 수정
		_v3Destination				= _trTarget.position;
		transform.position			= transform.position + ( _v3Destination - transform.position) * Time.deltaTime * 15;

		_curAngle					= transform.eulerAngles;
		_curTargetAngle				= _trTarget.eulerAngles;
		// Handles wrap-around: with the target at 10 and the camera at 350, the target becomes
		// 370, so the camera turns +20 instead of -340.
		if (_curTargetAngle.y < 60 && _curAngle.y > 300) {
			_curTargetAngle			= new Vector3 (_curTargetAngle.x, _curTargetAngle.y + 360, _curTargetAngle.z);
		} else if (_curTargetAngle.y > 300 && _curAngle.y < 60) {
			_curTargetAngle			= new Vector3 (_curTargetAngle.x, _curTargetAngle.y - 360, _curTargetAngle.z);
		}
		
		_curAngle					= _curAngle + ( _curTargetAngle - _curAngle) * Time.deltaTime * 7;
		// Only yaw follows the target; pitch is held at 15 and roll at 0.
		transform.eulerAngles		= new Vector3 (15, _curAngle.y, 0);
	}
}
