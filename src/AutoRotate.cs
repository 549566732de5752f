/*
 * Spins the object about the chosen axis at _Speed degrees per second; the default of 500 is about
 * 1.4 turns per second.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {
	public EAxis			Axis		= EAxis.Y;
	public float			_Speed		= 500;
	// Update is called once per frame
	void Update () {
		switch (Axis) {
		case EAxis.X :
			transform.Rotate (Time.deltaTime * _Speed, 0, 0);
			break;
		case EAxis.Y :
			transform.Rotate (0, Time.deltaTime * _Speed, 0);
			break;
		case EAxis.Z :
			transform.Rotate (0, 0, Time.deltaTime * _Speed);
			break;
		}
	}
}
