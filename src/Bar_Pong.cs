/*
 * Pushes a bar 50 units outward on a hit, with the sign taken from _fPosX. Each frame it shrinks
 * that offset by 8×deltaTime of itself and disables itself once the offset is within ±1.
 */
using UnityEngine;

public class Bar_Pong : MonoBehaviour 
{
	public float _fPosX;
	private float _fImpact = 50.0f;

	void Update () 
	{
		if(_fImpact > 1 ||_fImpact < -1)
		{
			_fImpact -= _fImpact * Time.deltaTime * 8.0f;
		}
		else
		{
			this.enabled = false;
		}
		transform.localPosition = new Vector3( _fPosX + _fImpact, transform.localPosition.y , 1000 );
	}

	public void AddImpact()
	{
		if(_fPosX > 0)
			_fImpact = 50.0f;
		else
			_fImpact = -50.0f;
		this.enabled = true;
		transform.localPosition = new Vector3( _fPosX + _fImpact, transform.localPosition.y , 1000 );
	}
}
