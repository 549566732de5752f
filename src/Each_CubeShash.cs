using UnityEngine;

/// <summary>
/// The slash cube: Each_BGCell scales the body for the height and moves and turns the head.
/// </summary>
public class Each_CubeShash : MonoBehaviour {
	public Transform _trBody;
	public Transform _trHead;
}
