/*
 * Trigger sensor: _bIsHit is true on entering or staying of any collider not tagged "Ball", and
 * false on exit.
 */
using UnityEngine;

public class EachIR : MonoBehaviour {

	public bool _bIsHit;

	void OnTriggerEnter(Collider other){
		if(other.tag == "Ball")
			return;
		
		_bIsHit = true;
	}
	void OnTriggerStay(Collider other){
		if(other.tag == "Ball")
			return;
		
		_bIsHit = true;
	}
	void OnTriggerExit(Collider other){
		if(other.tag == "Ball")
			return;
		
		_bIsHit = false;
	}
}
