/*
 * When a collider tagged "Ball" enters this trigger, it spawns the effect at the ball's position,
 * starts the ball's hide animation if the ball has one, and adds a point through
 * Simulation_Maze.GetPoint.
 */
using UnityEngine;

public class SimulationMazeCube : MonoBehaviour
{
	public Simulation_Maze _Simulation_Maze;
	public GameObject _goEffect;

	void OnTriggerEnter(Collider other)
	{

		if(other.tag != "Ball")
			return ;

		GameObject _goEF = Instantiate(_goEffect);
		_goEF.transform.position = other.transform.position;

		SimulationMazeBall _SimulationMazeBall = other.GetComponent<SimulationMazeBall>();
		
		if(_SimulationMazeBall != null)
			_SimulationMazeBall.DelayHideBall();

		_Simulation_Maze.GetPoint();
	}
}
