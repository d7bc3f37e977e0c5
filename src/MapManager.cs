/*
 * Turns the shared win and death events into scene loads after a 1.2 second delay. A win loads the
 * named level and a death reloads the active scene. LoadLevel reuses the win path, and the Restart
 * button jumps straight to "Main Menu".
 */
using UnityEngine;
using System.Collections;

public class MapManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ScriptEventSystem.Instance.OnLevelWon += (
			(string s) => {
				StartCoroutine(LevelWon(s));
			}
		);

		ScriptEventSystem.Instance.OnPlayerDeath += delegate {
			StartCoroutine(PlayerDeath());
		};
	}

	public void LoadLevel(string s) {
		StartCoroutine (LevelWon (s));
	}

	IEnumerator LevelWon(string nextLevel) {
		yield return new WaitForSeconds (1.2f);
		UnityEngine.SceneManagement.SceneManager.LoadScene (nextLevel);
	}

	IEnumerator PlayerDeath() {
		yield return new WaitForSeconds (1.2f);
		UnityEngine.SceneManagement.SceneManager.LoadScene (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	void Update(){
		if (Input.GetButtonDown ("Restart")) {
			UnityEngine.SceneManagement.SceneManager.LoadScene ("Main Menu");
		}
	}
}
