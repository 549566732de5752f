/*
 * Removes a maze ball with a shrink effect. DelayHideBall disables the collider, sets the scale to
 * 100 and starts shrinking, and HideBall runs 0.2 s later to deactivate the ball and restore its
 * scale to 70 and its collider.
 */
using UnityEngine;

public class SimulationMazeBall : MonoBehaviour
{
	public Simulation_Maze _Simulation_Maze;
	public SphereCollider _colBall;
	bool _bAni;
	
	void Update()
	{
		if(_bAni == true)
		{
			// The ball shrinks 500 units per second, so in the 0.2 s before HideBall it goes from
			// 100 to about 0.
			transform.localScale = Vector3.one * (transform.localScale.x - Time.deltaTime * 500);
		}
	}
	
	public void DelayHideBall()
	{
		_bAni = true;
		_colBall.enabled = false;
		transform.localScale = Vector3.one * 100;
		
		Invoke("HideBall", 0.2f);
	}
	
	public void HideBall()
	{
		_bAni = false;
		gameObject.SetActive(false);
		transform.localScale = Vector3.one * 70;
		_colBall.enabled = true;

		// The ball is shown again if the maze simulation has not started and _nStateOld is 1.
		if(_Simulation_Maze._bIsStart == false && _Simulation_Maze._nStateOld == 1)
			gameObject.SetActive(true);
	}
}
