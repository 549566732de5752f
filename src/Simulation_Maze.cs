using UnityEngine;

/// <summary>
/// The maze simulation: the cliff exercise's sensor-pattern robot driven through a maze, scoring a
/// point for each ball it touches.
/// </summary>
public class Simulation_Maze : Simulation_Cliff {

	public UILabel _lblPoint;
	public SimulationMazeBall[] _scrMazeBall = new SimulationMazeBall[0];
	int _nPoint;

	public void GetPoint() {
		_nPoint++;
		_lblPoint.text = _nPoint.ToString ();
	}

	/// <summary>
	/// Clears the count and brings back every collected ball as well.
	/// </summary>
	public override void GameReset() {
		base.GameReset ();

		_nPoint = 0;
		_lblPoint.text = _nPoint.ToString ();

		foreach (SimulationMazeBall scrBall in _scrMazeBall)
			scrBall.gameObject.SetActive (true);
	}
}
