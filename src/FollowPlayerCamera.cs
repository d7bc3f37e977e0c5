/*
 * Eases the camera each frame toward a point lookAhead units in front of the player's facing; on a
 * level win or player death it drops the look-ahead and plays the "CameraOut" animation.
 */
using UnityEngine;

public class FollowPlayerCamera : MonoBehaviour {

	private Player follow;
	private Animator animator;

	public float speed;
	public float lookAhead;

	// Use this for initialization
	void Start () {
		follow = FindObjectOfType<Player>();
		animator = GetComponent<Animator> ();

		ScriptEventSystem.Instance.OnLevelWon += (
			(string s) => {
				lookAhead = 0;
				animator.SetTrigger("CameraOut");
			}
		);

		ScriptEventSystem.Instance.OnPlayerDeath += (
			() => {
				animator.SetTrigger("CameraOut");
				lookAhead = 0;
			}
		);
	}

	void Update(){
		// Moves a speed * deltaTime fraction of the remaining gap, e.g. speed 5 at 0.02 s covers
		// 10% per frame.
		transform.position = Vector3.Lerp (transform.position, follow.transform.position + lookAhead * follow.transform.forward, speed * Time.deltaTime);
	}
}
