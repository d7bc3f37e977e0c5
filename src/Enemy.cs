using UnityEngine;
using UnityEngine.AI;

public class Enemy : MonoBehaviour {

	private NavMeshAgent agent;

	public bool WrapAroundWaypoints;
	public Animator animator;

	public Transform[] waypoints;
	public int waypointN;
	/// <summary>
	/// Distance from target, when considered waypoint has been reached.
	/// </summary>
	public float closeDistance;
	/// <summary>
	/// When player is this close, player is dead.
	/// </summary>
	public float killRadius;

	public Vector3 lastSoundPosition;

	public enum EnemyState {
		Idle,//Do nothing
		Patrol,//Move to next waypoint
		HuntSound, //Wander towards noise
		Noticed//Move to last know player position
	};

	public EnemyState state;

	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();

		if (state == EnemyState.Patrol) {
			// Requires waypoints to be non-empty and waypointN within range when starting in
			// Patrol.
			agent.SetDestination(waypoints[waypointN].position);
		}

		animator.SetBool ("IsEnemy", true);
	}
	
	// Update is called once per frame
	void Update () {
		// Any collider within killRadius gets EnemyHit; objects without that method ignore it.
		Collider[] hits = Physics.OverlapSphere(transform.position, killRadius);
		foreach (Collider hit in hits) {
			hit.GetComponent<Collider>().SendMessage("EnemyHit", this, SendMessageOptions.DontRequireReceiver);
		}

		switch (state) {
		case EnemyState.Patrol:
			Patrol ();
			break;
		case EnemyState.HuntSound:
			HuntSound();
			break;
		default:
			break;
		}

		// Walking animation follows actual agent speed, so an agent stopped by the NavMesh shows
		// idle.
		animator.SetBool ("IsWalking", (agent.velocity.magnitude > 0.1f));
	}

	private bool canNotify = true;
	public void SoundHit(object sound) {
		SoundObject s = sound as SoundObject;
		if (s) {
			// Only a patrolling guard plays the notice animation, at most once per second while
			// canNotify is false.
			if (state == EnemyState.Patrol && canNotify) {
				animator.SetTrigger ("Notices");
				canNotify = false;
				Invoke ("CanNotifyAgain", 1.0f);
			}
			// A new sound always overrides the current target, even mid-hunt, and retargets the
			// agent.
			state = EnemyState.HuntSound;
			lastSoundPosition = s.transform.position;
			agent.SetDestination (lastSoundPosition);
		}
	}

	private void CanNotifyAgain() {
		canNotify = true;
	}

	private void HuntSound() {
		float distance = (lastSoundPosition - transform.position).magnitude;
		// Reaching the sound resumes patrol at the waypoint index it left, or idles with no waypoints.
		if (distance < closeDistance) {
			state = EnemyState.Idle;
			if (waypoints.Length > 0) {
				state = EnemyState.Patrol;
				agent.SetDestination(waypoints[waypointN].position);
			}
		}
	}

	private void Patrol() {
		Vector3 target = waypoints [waypointN].position;
		float distance = (target - this.transform.position).magnitude;
		if (distance < closeDistance) {
			// Loops back to waypoint 0 after the last one, e.g. with 3 waypoints 2 becomes 0.
			waypointN = (waypointN + 1) % waypoints.Length;
			agent.SetDestination(waypoints[waypointN].position);
		}
	}
}
