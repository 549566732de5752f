using UnityEngine;

public class Auto_Laser : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Removal relies on world z passing 30, so lasers are expected to fly toward +z.
		transform.Translate (0, 0, Time.deltaTime * 10);
		if (transform.position.z > 30) {
			Kill_Laser ();
		}
	}

	public void Kill_Laser ()
	{
		Destroy (gameObject);
	}
}
