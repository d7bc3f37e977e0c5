// The example start, in the engine's place (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using static Level;

// The handler runs at the end of the frame that finishes a load, after every old object has been
// destroyed, so each load, restart included, rebuilds this same level.
SceneManager.sceneLoaded += scene => {
	Console.WriteLine ($"scene \"{scene.name}\" loaded");
	Build ();
};
SceneManager.LoadScene ("Level 1");
// LoadScene only records the name; this single frame completes the load, and the new objects get
// their Start in the next frame.
Run (0);
for (string line; (line = Console.ReadLine ()) != null;) {
	string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	float seconds = 0;
	if (words[0] == "restart") {
		// Buttons are cleared at the end of every frame, so this press lasts for one frame.
		Input.buttonsDown.Add ("Restart");
	} else if (words[0] == "load") {
		// Substring (5) drops "load " from the trimmed line, so a name with spaces, such as "Level
		// 2", stays whole.
		map.LoadLevel (line.Trim ().Substring (5));
	} else {
		float[] numbers = words.Select (w => float.Parse (w, CultureInfo.InvariantCulture)).ToArray ();
		Input.axes["Horizontal"] = numbers[0];
		Input.axes["Vertical"] = numbers[1];
		seconds = numbers[2];
	}
	Run (seconds);
	Show (player, player.alive ? "alive" : "dead");
	Show (camera, "");
	Show (guard, guard.state);
	// !missile uses the stub's bool conversion, which is false once the object has been destroyed.
	Console.WriteLine ($"footsteps so far {SoundAnimation.played}, missile {(!missile ? "destroyed" : missile.activeSelf ? "shown" : "hidden")}");
}

static void Show (Component c, object state) {
	Animator a = c.GetComponent<Animator> ();
	Console.WriteLine ($"{c.gameObject.name} {c.transform.position} facing {c.transform.forward} {state} [{string.Join (" ", a.bools.Where (p => p.Value).Select (p => p.Key).Concat (a.triggers.Distinct ()))}]");
}

// One level, built from the real classes with their public fields set as a scene sets them.
public static class Level {
	public static MapManager map;
	public static Player player;
	public static FollowPlayerCamera camera;
	public static Enemy guard;
	public static GameObject missile;

	static GameObject Make (string name, float x, float z) {
		GameObject o = new GameObject (name);
		o.transform.position = new Vector3 (x, 0, z);
		return o;
	}

	public static void Build () {
		GameObject o = Make ("Game", 0, 0);
		o.AddComponent<ScriptEventSystem> ();
		map = o.AddComponent<MapManager> ();

		// Because it is made out of the scene, the prefab itself never starts or updates; only its
		// copies do.
		GameObject footstep = new GameObject ("Footstep", false);
		SoundObject sound = footstep.AddComponent<SoundObject> ();
		sound.SoundRadius = 4;
		sound.EnemyReact = true;
		footstep.AddComponent<SoundAnimation> ();

		o = Make ("Player", 0, 0);
		o.AddComponent<CharacterController> ();
		o.AddComponent<Animator> ();
		FootstepSpawner spawner = o.AddComponent<FootstepSpawner> ();
		spawner.footstepPrefab = footstep;
		spawner.stepSize = 1;
		player = o.AddComponent<Player> ();
		player.speed = 3;
		player.rotationSpeed = 5;
		player.alive = true;

		o = Make ("Camera", 0, 0);
		o.AddComponent<Animator> ();
		camera = o.AddComponent<FollowPlayerCamera> ();
		camera.speed = 2;
		camera.lookAhead = 2;

		o = Make ("Guard", -6, 15);
		o.AddComponent<NavMeshAgent> ().speed = 2;
		o.AddComponent<Collider> ();
		guard = o.AddComponent<Enemy> ();
		guard.animator = o.AddComponent<Animator> ();
		guard.waypoints = new[] { Make ("Waypoint", -6, 15).transform, Make ("Waypoint", 6, 15).transform };
		guard.closeDistance = 0.5f;
		guard.killRadius = 1;
		guard.state = Enemy.EnemyState.Patrol;

		missile = Make ("Missile", 0, 8);
		missile.AddComponent<Collider> ();
		missile.AddComponent<TuningForkMissile> ();
		// Inactive objects are left out of Live, so the missile gets no Start, Update or
		// collisions until something shows it.
		missile.SetActive (false);
		o = Make ("Trigger", 0, 5);
		o.AddComponent<Collider> ().isTrigger = true;
		o.AddComponent<EnableOnTrigger> ().obj = missile;

		o = Make ("Goal", 0, 30);
		o.AddComponent<Collider> ().isTrigger = true;
		o.AddComponent<Goal> ().NextLevel = "Level 2";
	}

	public static void Run (float seconds) {
		// Runs twenty frames of 0.05 s per second, rounded, and at least one frame: 0.02 s gives
		// 0.4, which rounds to 0, so it still runs one frame.
		for (int i = 0; i < Math.Max (1, MathF.Round (seconds * 20)); i++) {
			Engine.Frame (0.05f);
		}
	}
}

// Stands in for a footstep's sound animation, whose event ends the sound.
public class SoundAnimation : MonoBehaviour {
	/// <summary>
	/// Static, so it keeps counting footstep copies across reloads.
	/// </summary>
	public static int played;

	void Start () {
		played++;
		// Runs SoundCompleted half a second later through Engine.Later; the call is dropped if the
		// SoundObject is destroyed first.
		GetComponent<SoundObject> ().Invoke ("SoundCompleted", 0.5f);
	}
}
