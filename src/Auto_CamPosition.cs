/*
 * Eases local position and Euler angles toward targets set by Set_Destination and Set_Angle. One
 * second after Set_Destination, DisableScript snaps to both targets and switches the component
 * off. Set_Angle neither enables the component nor starts the timer, so a rotation alone starts
 * only once Set_Destination is called.
 */
using UnityEngine;

public class Auto_CamPosition : MonoBehaviour {
	public Vector3			_v3Destination		= Vector3.zero;
	public Vector3			_v3Angle			= Vector3.zero;
	public float			_fMoveSpeed			= 2;
	public float			_fRotationSpeed		= 2;

	public Vector3			_curPosition		= new Vector3 ();
	public Vector3			_curAngle			= new Vector3 ();

	// Use this for initialization
	void Start () {
	}

	public void Set_Destination (Vector3 p_Destination, float	p_MoveSpeed)
	{
		enabled 			= true;
		_fMoveSpeed			= p_MoveSpeed;
		_v3Destination		= p_Destination;

		CancelInvoke ("DisableScript");
		Invoke ("DisableScript", 1f);

		// Update integrates from _curPosition rather than reading the transform, so the start
		// point must be captured here.
		_curPosition		= transform.localPosition;
	}

	public void Set_Angle (Vector3 p_Angle, float	p_RotationSpeed)
	{
		_fRotationSpeed		= p_RotationSpeed;
		_v3Angle			= p_Angle;

		_curAngle			= transform.localEulerAngles;
		// Maps angles above 180 to negative values so easing takes the short way: 350 becomes -10
		// and reaches 0 by turning 10 degrees, not 350.
		if (_curAngle.x > 180) {
			_curAngle		= new Vector3 (_curAngle.x-360, _curAngle.y, _curAngle.z);
		}
		if (_curAngle.y > 180) {
			_curAngle		= new Vector3 (_curAngle.x, _curAngle.y-360, _curAngle.z);
		}
		if (_curAngle.z > 180) {
			_curAngle		= new Vector3 (_curAngle.x, _curAngle.y, _curAngle.z-360);
		}
	}

	public void DisableScript ()
	{
		CancelInvoke ("DisableScript");
		enabled					= false;
		transform.localPosition = _v3Destination;
		transform.localEulerAngles = _v3Angle;
	}
	
	// Update is called once per frame
	void Update () {
		_curPosition	= _curPosition + ( _v3Destination - _curPosition) * Time.deltaTime * _fMoveSpeed;
		_curAngle		= _curAngle + ( _v3Angle - _curAngle) * Time.deltaTime * _fRotationSpeed;
		
		transform.localPosition		= _curPosition;
		transform.localEulerAngles	= _curAngle;
	}
}
