/*
 * Moves a Pong ball in a straight line along its own up axis. On trigger contact it bounces off
 * walls and bars with a few degrees of random jitter, plays a sound, and on a bar hit flashes for
 * 0.1 s and kicks the bar. Touching an "Out" collider resets the game.
 */
using UnityEngine;

public class Ball_Pong : MonoBehaviour {
	public Game_Pong	_Game_Pong;
	public GameObject	_goFlash;
	public AudioSource	_SoundBallBar;
	public AudioSource  _SoundBallWall;
	private float		_fSpeed = 1.0f;

	public void SetBall( bool p_Enable , float p_Speed , float p_Angle , float p_Scale )
	{
		gameObject.SetActive(p_Enable);
		_fSpeed = p_Speed;
		transform.localEulerAngles = new Vector3( 0, 0, p_Angle );
		transform.localScale = Vector3.one * p_Scale;
		// Whether or not it is enabled, the ball is placed back at the same start position.
		transform.localPosition = new Vector3(0, -60, 1000 );
	}

	void Update()
	{
		transform.Translate( 0.0f, Time.deltaTime * _fSpeed, 0.0f );
	}

	public void OnTriggerEnter( Collider col )
	{
		// The new heading is the current Z angle plus up to ±5 degrees, so repeated bounces don't
		// trace the same path.
		float fAngle = transform.localEulerAngles.z + Random.Range(-5.0f,5.0f);
		if(col.tag == "Wall")
		{
			// Adding 180 degrees about X mirrors the vertical part of the travel direction, which
			// is a bounce off a horizontal wall.
			transform.localEulerAngles = new Vector3( transform.localEulerAngles.x + 180, transform.localEulerAngles.y, fAngle );
			_SoundBallWall.Play();
		}
		else if(col.tag == "Bar")
		{
			// Adding 180 degrees about Y mirrors the horizontal part of the travel direction,
			// sending the ball back across the field.
			transform.localEulerAngles = new Vector3( transform.localEulerAngles.x, transform.localEulerAngles.y + 180, fAngle );
			_SoundBallBar.Play();
			_goFlash.SetActive(true);
			Invoke("Off_Effect"	, 0.1f);
			Bar_Pong scrBarPong = col.gameObject.GetComponent<Bar_Pong>();
			if(scrBarPong != null)
			{
				scrBarPong.AddImpact();
			}
		}
		else if(col.tag == "Out")
		{
			_Game_Pong.GameReset();
		}
	}

	void Off_Effect()
	{
		_goFlash.SetActive(false);
	}
}
