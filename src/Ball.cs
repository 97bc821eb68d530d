/*
 * Moves a ball along a closed loop of points and handles its look, crash and win reactions.
 * RegisterNode copies the node positions and turns movement on; Update then steps the ball toward
 * each point in turn and wraps back to the first. Hitting another Ball reports a failure to the
 * shared Game and pushes the ball sideways. StopMove hands the ball over to gravity, and BallWin
 * turns off its collider and plays a victory effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ball : MonoBehaviour
{
	#region PRIVATE VARIABLES

	private bool canMove;
	public float speed;

	private List< Vector3 > positions;
	private int positionID;
	public Game game;
	#endregion

	#region PUBLIC VARIABLES
	public Sprite[] listSprites;
	public Sprite sprBomb;
	public SpriteRenderer sprRend;
	public ParticleSystem[] victoryParticles;
	public ParticleSystem[] idleParticles;

	public TrailRenderer[] trails;

	public int savedID;
	#endregion
	void ShowTrail ()
	{
		trails [savedID].enabled = true;
		trails [savedID].transform.GetChild (0).GetComponent<TrailRenderer> ().enabled = true;
	}

	void Update ()
	{
		if (canMove) {
			// The step scales with frame time and the game-wide speed: speed 2, globalSpeed 1.5
			// and deltaTime 0.02 give 0.06 units this frame.
			float step = speed * Time.deltaTime * game.globalSpeed;
			transform.position = Vector3.MoveTowards (transform.position, positions [positionID], step);

			// MoveTowards stops on the point rather than passing it, so this small threshold is
			// reached and the target moves to the next index, wrapping to 0 after the last.
			if (Vector3.Distance (transform.position, positions [positionID]) < 0.005f) {
				positionID++;
				if (positionID >= positions.Count) {
					positionID = 0;
				}
			}
		}
	}

	public void SetPositionID (int positionID)
	{
		this.positionID = positionID;
	}

	public void SetBallSpeed (float speedMultiplier)
	{
		// This multiplies instead of assigning, so calls add up: speed 2 with two calls of 1.5
		// becomes 4.5.
		speed *= speedMultiplier;
	}

	public void SetSprite (int id, bool bomb = false)
	{
		if (!bomb) {
			sprRend.sprite = listSprites [id];
			savedID = Random.Range (0, idleParticles.Length);
		} else {
			savedID = 6;
			sprRend.sprite = sprBomb;
		}

		idleParticles [savedID].Play ();
		// Invoke looks the method up by its name, so renaming ShowTrail silently stops the trail
		// from appearing 0.9 seconds later.
		Invoke ("ShowTrail", 0.9f);
	}

	public void RegisterNode (List< Transform > nodes)
	{
		positions = new List< Vector3 > ();
		foreach (Transform item in nodes) {
			positions.Add (item.position);
		}
		canMove = true;
	}

	void OnCollisionEnter2D (Collision2D collision)
	{
		if (collision.gameObject.GetComponent<Ball>() != null) {
			game.CallFailed ();
			Rigidbody2D rig = GetComponent<Rigidbody2D> ();
			Vector2 direction = this.transform.position - collision.transform.position;
			direction.y = 0;
			// Only the horizontal part of the offset is kept, so the impulse of 1.5 pushes the
			// ball sideways, away from the other ball.
			rig.AddForce (direction.normalized * 1.5f, ForceMode2D.Impulse);
		}
	}

	public void StopMove ()
	{
		canMove = false;
		Rigidbody2D rig = GetComponent<Rigidbody2D> ();
		rig.gravityScale = 1;
	}

	public void BallWin (int winid)
	{
		// With the collider off, later contacts can no longer call CallFailed after a win.
		GetComponent<Collider2D> ().enabled = false;
		victoryParticles [winid].Play ();
	}
}
