using UnityEngine;

public class TuningForkMissile : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Any collision destroys the missile, whatever it hits.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
