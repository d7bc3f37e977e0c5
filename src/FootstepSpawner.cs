using UnityEngine;

public class FootstepSpawner : MonoBehaviour {
	public GameObject footstepPrefab;
	public float stepSize;
	private Vector3 lastPosition;

	// Use this for initialization
	void Start () {
		lastPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Spawns one footstep per stepSize travelled; a fast frame still spawns only one.
		if ((transform.position - lastPosition).magnitude > stepSize) {
			Instantiate (footstepPrefab, transform.position, transform.rotation);
			lastPosition = transform.position;
		}
	}
}
