/*
 * Moves the player from the Horizontal and Vertical axes while alive and turns it toward the move
 * direction. The input is clamped to length 1 so a diagonal (1, 0, 1) of length 1.41 moves no
 * faster than a straight line.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	private CharacterController character;
	private Animator animator;

	public float speed;
	public float rotationSpeed;
	public bool alive;

	// Use this for initialization
	void Start () {
		character = GetComponent<CharacterController> ();
		animator = GetComponentInChildren<Animator> ();
	}

	void Update() {
		if (alive) {
			Vector3 vel = Vector3.ClampMagnitude (new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical")), 1.0f);
			character.SimpleMove (vel * speed);

			bool isMoving = vel.magnitude > 0.01f;
			animator.SetBool ("IsWalking", isMoving);
			if (isMoving) {
				transform.forward = Vector3.Slerp (transform.forward, vel, rotationSpeed * Time.deltaTime);
			}
		}
	}
		
	/// <summary>
	/// Enemy sends this every frame to colliders in its kill radius, so the alive check makes death
	/// fire only once.
	/// </summary>
	public void EnemyHit() {
		if (alive) {
			ScriptEventSystem.Instance.PlayerDeath ();
			alive = false;
			animator.SetTrigger ("Death");
		}
	}
}
