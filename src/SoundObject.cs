using UnityEngine;

public class SoundObject : MonoBehaviour {

	public float SoundRadius;
	public bool EnemyReact; //If set to true, enemies can hear this sound

	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Destroys the sound object, which ends its broadcast to guards.
	/// </summary>
	public void SoundCompleted() {
		Destroy (this.gameObject);
	}

	// Update is called once per frame
	void Update () {
		// Broadcasts every frame while alive, so hearing guards keep retargeting to this spot.
		if (EnemyReact) {
			Collider[] hits = Physics.OverlapSphere(transform.position, SoundRadius);
			foreach (Collider hit in hits) {
				hit.GetComponent<Collider>().SendMessage("SoundHit", this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
