using UnityEngine;

/// <summary>
/// Has no behaviour; only its presence on an object matters.
/// </summary>
public class TuningFork : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
