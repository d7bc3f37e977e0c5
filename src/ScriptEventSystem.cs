/*
 * Holds the scene's event hub in a static Instance, set in Awake so that other scripts can
 * subscribe from Start.
 */
using UnityEngine;

public class ScriptEventSystem : MonoBehaviour {

	public delegate void voidDelegate ();
	public delegate void stringDelegate(string s);

	public event voidDelegate OnPlayerDeath;
	public event stringDelegate OnLevelWon;

	public static ScriptEventSystem Instance;

	public void PlayerDeath() {
		OnPlayerDeath ();
	}

	public void LevelWon(string s) {
		OnLevelWon (s);
	}

	void Awake(){
		Instance = this;
	}
}
