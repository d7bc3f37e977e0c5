/*
 * Runs the example level through the stub engine and checks its gameplay with xUnit. Each test
 * gets a fresh level from the constructor, places objects with Put or adds sounds with Sound,
 * advances time with Run, and then asserts on positions, states, animator flags and the active
 * scene name. The engine, Input and Level fields are static, so the constructor's scene load and
 * frame are what destroy any objects left over from an earlier test.
 */
using UnityEngine;
using Xunit;
using static Level;
using static UnityEngine.SceneManagement.SceneManager;

public class GameTests {
	static string scene => GetActiveScene ().name;
	static Animator Animation (Component c) => c.GetComponent<Animator> ();

	public GameTests () {
		LoadScene ("Level 1");
		Run (0);
		Input.axes.Clear ();
		Build ();
	}

	static void Put (Component c, float x, float z) => c.transform.position = new Vector3 (x, 0, z);

	static SoundObject Sound (float x, float z) {
		SoundObject s = new GameObject ("Sound").AddComponent<SoundObject> ();
		Put (s, x, z);
		s.SoundRadius = 4;
		s.EnemyReact = true;
		return s;
	}

	[Fact]
	public void PlayerMovesClampedTurnsGraduallyAndNotOnceDead () {
		Input.axes["Horizontal"] = 1;
		Input.axes["Vertical"] = 1;
		Run (0);
		Assert.InRange (player.transform.forward.x, 0.1f, 0.6f);
		Run (1);
		// 3.15 is 21 frames (one from Run (0), twenty from Run (1)) of 0.05 s at speed 3, which
		// holds only if the diagonal input is held to length 1 rather than about 1.41.
		Assert.Equal (3.15f, player.transform.position.magnitude, 3);
		Assert.True (Animation (player).bools["IsWalking"]);
		player.alive = false;
		Vector3 at = player.transform.position;
		Run (0.5f);
		Assert.Equal (at, player.transform.position);
	}

	[Fact]
	public void CameraEasesTowardPointAheadOfPlayer () {
		Put (player, 4, 0);
		Run (0);
		// This is a tenth of the way (speed 2 times 0.05 s) from the origin to (4, 0, 2), which is
		// the player's position plus lookAhead 2 along its forward.
		Assert.Equal ("(0.40, 0.00, 0.20)", camera.transform.position.ToString ());
	}

	[Fact]
	public void FootstepEachStepSizeAtMostOnePerFrame () {
		Run (0);
		Put (player, 0, 0.8f);
		Run (0);
		Put (player, 0, 3.5f);
		player.transform.forward = new Vector3 (1, 0, 0);
		Run (0);
		Run (0);
		// Copies keep the prefab's name, and the prefab is not in Engine.objects, so this counts
		// only spawned footsteps: none for the 0.8 move, and just one for the 3.5 move.
		Transform step = Assert.Single (Engine.objects, o => o.name == "Footstep").transform;
		Assert.Equal ("(0.00, 0.00, 3.50) (1.00, 0.00, 0.00)", $"{step.position} {step.forward}");
	}

	[Fact]
	public void GuardPatrolsWaypointsInTurnAndStandsStill () {
		Run (1);
		Assert.True (guard.animator.bools["IsEnemy"] && guard.animator.bools["IsWalking"]);
		Assert.Equal (1, guard.waypointN);
		// The waypoints are 12 apart and the guard walks 2 a second, so it reaches the second one
		// at about 6 s and heads back to the first.
		Run (6.5f);
		Assert.Equal (0, guard.waypointN);
		guard.state = Enemy.EnemyState.Idle;
		Run (7);
		Assert.False (guard.animator.bools["IsWalking"]);
	}

	[Fact]
	public void SoundReachesGuardsOnlyWhenEnemyReactUntilCompleted () {
		SoundObject sound = Sound (-6, 11);
		sound.EnemyReact = false;
		Run (0);
		Assert.Equal (Enemy.EnemyState.Patrol, guard.state);
		sound.EnemyReact = true;
		Run (0);
		Assert.Equal (Enemy.EnemyState.HuntSound, guard.state);
		sound.SoundCompleted ();
		Run (0);
		Assert.False (sound);
	}

	[Fact]
	public void GuardHuntsSoundNoticingOnceASecondThenResumesItsWaypoint () {
		Run (1);
		Sound (-4, 13).SoundCompleted ();
		Run (1.5f);
		Assert.Equal (Enemy.EnemyState.Patrol, guard.state);
		Assert.Equal (1, guard.waypointN);
		Assert.InRange (guard.transform.position.x, -3, -2);
		SoundObject near = Sound (guard.transform.position.x, 13.5f);
		Run (0.5f);
		// One trigger per sound: the stub's list also keeps the one set by the first sound.
		Assert.Equal (new[] { "Notices", "Notices" }, guard.animator.triggers);
		guard.waypoints = [];
		near.SoundCompleted ();
		Run (1);
		Assert.Equal (Enemy.EnemyState.Idle, guard.state);
	}

	[Fact]
	public void GuardCatchesPlayerOnce () {
		Put (player, -6, 13.8f);
		Run (0.5f);
		Assert.False (player.alive);
		Assert.Equal (new[] { "Death" }, Animation (player).triggers);
		Assert.Equal (new[] { "CameraOut" }, Animation (camera).triggers);
		Assert.Equal (0, camera.lookAhead);
	}

	[Fact]
	public void DeathReloadsTheLevelAfterDelay () {
		Put (player, -6, 14);
		Run (1.1f);
		Assert.True (player);
		Run (0.2f);
		Assert.False (player);
		Assert.Equal ("Level 1", scene);
	}

	[Fact]
	public void GoalWinsOnceZoomsOutAndLoadsNextLevelAfterDelay () {
		int won = 0;
		ScriptEventSystem.Instance.OnLevelWon += s => won++;
		Put (player, 0, 30);
		Run (0);
		// Stepping 5 away ends the overlap, so returning sends a second enter message, which must
		// not count as a second win.
		Put (player, 0, 25);
		Run (0);
		Put (player, 0, 30);
		Run (1);
		Assert.Equal (1, won);
		Assert.Equal (new[] { "CameraOut" }, Animation (camera).triggers);
		Assert.Equal (0, camera.lookAhead);
		Assert.Equal ("Level 1", scene);
		Run (0.2f);
		Assert.Equal ("Level 2", scene);
	}

	[Fact]
	public void MenuLoadsAfterDelayAndRestartGoesToMainMenuAtOnce () {
		map.LoadLevel ("Level 3");
		Run (1.1f);
		Assert.Equal ("Level 1", scene);
		Run (0.2f);
		Assert.Equal ("Level 3", scene);
		Build ();
		Input.buttonsDown.Add ("Restart");
		Run (0);
		Assert.Equal ("Main Menu", scene);
	}

	[Fact]
	public void TriggerShowsObjectOnlyOnce () {
		Put (player, 0, 5);
		Run (0);
		Assert.True (missile.activeSelf);
		missile.SetActive (false);
		Put (player, 0, 0);
		Run (0);
		Put (player, 0, 5);
		Run (0);
		Assert.False (missile.activeSelf);
	}

	[Fact]
	public void MissileIsDestroyedByAnyCollision () {
		missile.SetActive (true);
		// Half a unit apart with two 0.5 radii counts as overlapping, and neither collider is a
		// trigger, so OnCollisionEnter is sent.
		Put (player, 0, 7.5f);
		Run (0);
		Assert.False (missile);
	}
}
