/*
 * Any collider entering activates obj, then removes this trigger's object so it fires once.
 */
using UnityEngine;

public class EnableOnTrigger : MonoBehaviour {

	public GameObject obj;

	void OnTriggerEnter(Collider other) {
		obj.SetActive(true);
		Destroy(this.gameObject);
	}
}
