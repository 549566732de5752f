/*
 * Slides the board along local x at 2 units/s. Past local x 2300 it calls
 * _Game_Shuriken.EnterTarget and destroys itself.
 */
using UnityEngine;

public class Auto_TargetBoard : MonoBehaviour {
	public Game_Shuriken	_Game_Shuriken;
	public GameObject		_goFlash;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate (Time.deltaTime * 2, 0, 0);
		if (transform.localPosition.x > 2300) {
			_Game_Shuriken.EnterTarget ();
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Any trigger contact shows the flash for 0.1 s.
	/// </summary>
	public void OnTriggerEnter (Collider col)
	{
		_goFlash.SetActive (true);
		Invoke ("Off_Effect", 0.1f);
	}
	
	void Off_Effect ()
	{
		_goFlash.SetActive (false);
	}
}
