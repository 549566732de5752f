/*
 * Holds one ECross value per compass direction; Start and Update do nothing.
 */
using UnityEngine;

public class EachLinePoint : MonoBehaviour {

	public ECross _eNorth;
	public ECross _eEast;
	public ECross _eSouth;
	public ECross _eWest;

	void Start () {
	
	}
	

	void Update () {
	
	}
}
