/*
 * Flies a shuriken forward while spinning its inner model until it enters a TargetBoard trigger.
 * It then plays the hit sound, pins itself at local z 1450 and drifts along +x at 2 units/s. Kill
 * destroys it 5 s after Start in any case.
 */
using UnityEngine;

public class Auto_Shuriken : MonoBehaviour {
	bool			_bIsPlay	= true;
	public Transform	_trIn_Shuriken;
	float			_fSpeed		= 10;
	public AudioSource	_sndHit;



	// Use this for initialization
	void Start () {
		Invoke ("Kill", 5);
	}
	
	public void SetShuriken (float p_Speed)
	{
		_fSpeed		= p_Speed;
	}



	// Update is called once per frame
	void Update () {
		Update_Spine ();
	}

	void Update_Spine ()
	{
		if (_bIsPlay == false) {
			transform.position		= new Vector3 (transform.position.x + Time.deltaTime * 2, transform.position.y, transform.position.z);
			return;
		}

		// All motion depends on _fSpeed. At 10, both pitch terms are zero and the upward drift is
		// (10 - 8) * 0.2 = 0.4 units/s.
		_trIn_Shuriken.Rotate (Time.deltaTime * (-10 + _fSpeed) * 10, Time.deltaTime * _fSpeed * _fSpeed * 50, 0);
		transform.Rotate (Time.deltaTime * (-10 + _fSpeed) * -1, 0, 0);
		
		transform.Translate (0, Time.deltaTime * (-8 + _fSpeed) * 0.2f, Time.deltaTime * _fSpeed);
		
		if (transform.localPosition.z > 10000) {
			Destroy (gameObject);
		}
	}

	public void OnTriggerEnter (Collider col)
	{
		if (col.tag == "TargetBoard") {
			_sndHit.Play ();

			transform.localPosition	= new Vector3 (transform.localPosition.x, transform.localPosition.y, 1450);
			_bIsPlay				= false;
		}
	}

	void Kill ()
	{
		Destroy (gameObject);
	}
}
