/*
 * The first Player entering the trigger raises LevelWon with NextLevel; activated blocks any
 * repeat.
 */
using UnityEngine;

public class Goal : MonoBehaviour {
	public string NextLevel;
	private bool activated = false;

	void OnTriggerEnter(Collider other) {
		if (activated) {
			return;
		}

		Player p = other.GetComponent<Player> ();

		if (p) {
			activated = true;
			ScriptEventSystem.Instance.LevelWon (NextLevel);
		}
	}
}
