/*
 * Eases local Y toward _fPosY, moving deltaTime * _fSpeed of the remaining gap each frame, and
 * snaps to the target once within 0.0001.
 */
using UnityEngine;

public class AutoMove : MonoBehaviour {
	public float	_fPosY;
	public float	_fSpeed		= 2;
	Vector3		_v3Destination	= Vector3.zero;

	// Update is called once per frame
	void Update () {
		if (_fPosY == transform.localPosition.y) {
			return;
		}

		_v3Destination					= new Vector3 (transform.localPosition.x, _fPosY, transform.localPosition.z);
		// At a speed of 2 and 60 fps, each frame closes about 3.3% of the gap.
		transform.localPosition			= transform.localPosition + ( _v3Destination - transform.localPosition) * Time.deltaTime * _fSpeed;

		if (Mathf.Abs (_fPosY - transform.localPosition.y) < 0.0001f) {
			transform.localPosition		= _v3Destination;
		}
	}
}
