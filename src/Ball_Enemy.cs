/*
 * Moves the ball along -z at 10 units/s and destroys it past local z -100. Each Laser hit destroys
 * the laser, flashes and adds one damage; the hit that takes _nDamage above 5 freezes the ball,
 * hides it, shows the explosion and destroys it 3 s later.
 */
using UnityEngine;

public class Ball_Enemy : MonoBehaviour {
	public GameObject	_goFlash;
	public MeshRenderer	_renBall;
	public GameObject	_goExplosion;


	float		_fSpeed		= 10;
	int			_nDamage;

	// Update is called once per frame
	void Update () {
		if (_nDamage > 5)				return;

		transform.Translate (0, 0, Time.deltaTime * -_fSpeed);

		if (transform.localPosition.z < -100) {
			Kill_Ball ();
		}
	}

	public void OnTriggerEnter (Collider col)
	{
		if (_nDamage > 5)				return;

		if (col.tag == "Laser") {
			Destroy (col.gameObject);

			_goFlash.SetActive (true);
			Invoke ("Off_Effect", 0.1f);
			_nDamage ++;
		}
		// Checked after the increment so the sixth hit explodes at once; later triggers return
		// early at the top, so this runs only once.
		if (_nDamage > 5) {
			_goExplosion.SetActive (true);
			_renBall.enabled	= false;
			
			Off_Effect ();
			Invoke ("Kill_Ball", 3);
		}
	}

	void Off_Effect ()
	{
		_goFlash.SetActive (false);
	}

	public void Kill_Ball ()
	{
		Destroy (gameObject);
	}
}
