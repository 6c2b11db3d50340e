/*
 * Drives the example level through text input lines, frame by frame, and reads its state back by
 * object name through Host.Find. The tests cover movement, hiding, the flashlight, doors, keys,
 * the padlock, menus, scripted scenes, the walker and the material cache. Host, Time.timeScale and
 * Level.Materials are static and shared by every test, so the assembly turns off parallel runs.
 * Distances below use the pace of 0.06 per walking frame that WalkingAndLooking asserts.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>One test a job, played on the example's level through its input lines.</summary>
public class Jobs {
	/// <summary>
	/// xUnit builds a new instance for each test, so each test begins with Host.Start. Tests that
	/// call it again midway begin a second run from the start position.
	/// </summary>
	public Jobs () => Host.Start ();

	static void Play (params string[] lines) {
		foreach (var line in lines) Host.Play (line);
	}

	static T Get<T> (string name) => Host.Find (name).GetComponent<T> ();
	static Transform Body => Host.Find ("Player").transform;
	static CameraRig Rig => Get<CameraRig> ("MainCamera");
	static GameController Game => Get<GameController> ("MenuObject");
	/// <summary>
	/// Reads activeSelf, the object's own flag, so it can be false for an object that is still
	/// present.
	/// </summary>
	static bool Shown (string name) => Host.Find (name).activeSelf;

	// Runs single frames until the condition holds; fails when it never does.
	static void Until (Func<bool> condition, int frames = 3000) {
		for (int i = 0; !condition (); i++) {
			// The check comes before each frame, so with frames 50 the condition must hold by the
			// 50th extra frame or the test fails.
			Assert.True (i < frames, "never reached");
			Host.Play ("1");
		}
	}

	// From the start: walk to z 10 and click the final key on the left, then face +z again.
	static void TakeFinalKey () => Play ("W 167", "MouseX=-90 1", "Mouse0 1", "1", "MouseX=90 1");

	static WalkerAi Walker => Get<WalkerAi> ("Walker");

	[Fact]
	public void WalkingAndLooking () {
		Play ("W 60");
		// Sixty frames of W reach z 3.6, or 0.06 a frame, checked to three decimals; W 167 in
		// TakeFinalKey gives 10.02.
		Assert.Equal (3.6f, Body.position.z, 3);
		Assert.Equal (1, Get<AudioSource> ("MainCamera").oneShots);
		// The first footstep pans to 0.5 and the second to -0.5, so steps alternate sides.
		Assert.Equal (0.5f, Get<AudioSource> ("MainCamera").panStereo);
		Play ("W 50");
		Assert.Equal (2, Get<AudioSource> ("MainCamera").oneShots);
		Assert.Equal (-0.5f, Get<AudioSource> ("MainCamera").panStereo);
		Play ("A 100");
		Assert.InRange (Body.position.x, -3.66f, -3.59f);
		Get<Slider> ("SensitivitySlider").value = 2;
		Play ("MouseX=30 1");
		// The slider value scales mouse input: MouseX 30 at sensitivity 2 turns the body 60
		// degrees.
		Assert.Equal (60, Body.eulerAngles.y, 3);
	}

	[Fact]
	public void SprintAndCrouch () {
		Play ("200", "W 10");
		float walked = Body.position.z;
		Play ("LeftShift W 10");
		// The player starts at z 0, so walked is also the distance of ten walking frames, and ten
		// sprinting frames must cover more than twice that.
		Assert.True (Body.position.z - walked > 2 * walked);
		Play ("LeftShift W 300");
		float tired = Body.position.z;
		Play ("LeftShift W 10");
		// After 300 frames of sprinting, ten more frames cover at least 0.5 but no more than the
		// walking distance.
		Assert.InRange (Body.position.z - tired, 0.5f, walked);
		Play ("C 50");
		Assert.Equal (1.5f, Rig.speed);
		Assert.InRange (Body.position.y, 2, 2.1f);
	}

	[Fact]
	public void HidingInTheBed () {
		Play ("S 42");
		Assert.Equal (-0.5f, Rig.prtimer);
		Play ("S 25", "C 2");
		// Backing 67 frames from the start, to about z -4.02, and crouching puts the player into
		// hiding at speed 1.
		Assert.True (Rig.IsHiding);
		Assert.Equal (1, Rig.speed);
		Play ("W 100");
		Assert.False (Rig.IsHiding);
		// Walking forward 100 frames both ends hiding and leaves the place where hiding is
		// allowed.
		Assert.False (Rig.CanHide);
	}

	[Fact]
	public void FlashlightZoomAndLean () {
		Play ("F 1");
		// F on the very first frame leaves the light off; after one plain frame F turns it on.
		Assert.False (Shown ("fllight"));
		Play ("1", "F 1");
		Assert.True (Shown ("fllight"));
		Play ("Mouse1 40");
		// Holding Mouse1 narrows both cameras to 30 and stretches the light to 60; 50 frames after
		// release they are back at 70 and 22.
		Assert.Equal (30, Get<Camera> ("MainCamera").fieldOfView);
		Assert.Equal (30, Get<Camera> ("ZoomCamera").fieldOfView);
		Assert.Equal (60, Get<Light> ("fllight").range);
		Play ("50");
		Assert.Equal (70, Get<Camera> ("MainCamera").fieldOfView);
		Assert.Equal (22, Get<Light> ("fllight").range);
		Play ("E 60");
		Assert.True (Rig.transform.localPosition.x > 0.5f);
		Play ("Q 120");
		Assert.True (Rig.transform.localPosition.x < -0.5f);
		// Something within 1.2 on that side holds the lean.
		Play ("60", "D 100", "E 60");
		Assert.Equal (0, Rig.transform.localPosition.x, 2);
	}

	[Fact]
	public void Doors () {
		// At z 1.98, facing right, dragging with Mouse0 and MouseX 5 for ten frames swings the
		// door to -90.
		Play ("W 33", "MouseX=90 1", "Mouse0 MouseX=5 10");
		var door = Get<DoorLock> ("Door");
		Assert.Equal (-90, door.Angle);
		Assert.True (door.open);
		// Two frames of dragging back clear the open flag, and ten more bring the angle back to 0.
		Play ("1", "Mouse0 MouseX=-5 2");
		Assert.False (door.open);
		Play ("Mouse0 MouseX=-5 10");
		Assert.Equal (0, door.Angle);
		Play ("1", "MouseX=-90 1", "W 34", "MouseX=90 1", "Mouse0 MouseX=5 5");
		// The key door does not move under the same drag and shows the locked prompt instead.
		Assert.Equal (0, Get<DoorLock> ("KeyDoor").Angle);
		Assert.True (Shown ("Glocked"));
	}

	[Fact]
	public void Keys () {
		Play ("W 33", "MouseX=-90 1", "Mouse0 1", "1");
		// Clicking the key removes its object, shows the prompt and unlocks the key door.
		Assert.True (Shown ("KeyPrompt"));
		Assert.Null (Host.Find ("Key"));
		Assert.False (Get<DoorLock> ("KeyDoor").locked);
		Play ("MouseX=90 1", "W 34", "MouseX=-90 1", "Mouse0 1", "1");
		Assert.True (Shown ("Ghum"));
		Assert.Null (Host.Find ("HumKey"));
		// With the second key taken, dragging the key door shows the unlocked prompt and clears
		// PendingUnlock.
		Play ("MouseX=180 1", "Mouse0 MouseX=5 2");
		Assert.True (Shown ("Gunlocked"));
		Assert.False (Get<DoorLock> ("KeyDoor").PendingUnlock);
	}

	/// <summary>
	/// W 100 reaches z 6, which Padlock asserts, before turning left to click.
	/// </summary>
	static void ClickPadlock () => Play ("W 100", "MouseX=-90 1", "Mouse0 1", "1");

	// At the padlock, sets its code 1 0 0 9: the first dial up once, the last (wrapping round) down once.
	static void DialTheCode () => Play ("S 1", "1", "W 1", "1", "A 1", "1", "W 1", "1", "D 1");

	[Fact]
	public void Padlock () {
		ClickPadlock ();
		Assert.False (Rig.ControlsEnabled);
		DialTheCode ();
		Play ("20");
		Assert.True (Get<DoorLock> ("LockDoor").enabled);
		Assert.True (Get<BoxCollider> ("LockDoor").enabled);
		Assert.True (Rig.ControlsEnabled);
		Assert.Null (Host.Find ("Padlock"));
		// Solving the code gives controls back without moving the player.
		Assert.Equal (6, Body.position.z, 3);
		Host.Start ();
		ClickPadlock ();
		Play ("A 1", "Escape 1");
		// Escape leaves the padlock with its dial value kept and the door still disabled.
		Assert.False (Get<lockk> ("Padlock").use);
		Assert.Equal (new[] { 1, 0, 0, 0 }, Get<lockk> ("Padlock").DialValues);
		Assert.False (Get<DoorLock> ("LockDoor").enabled);
	}

	[Fact]
	public void ReadingThePaper () {
		Play ("W 133", "MouseX=-90 1", "Mouse0 1", "1");
		Assert.False (Rig.ControlsEnabled);
		Assert.True (Shown ("LampLight"));
		// Escape also pauses the game, and a second one resumes it.
		Play ("Escape 1", "1", "Escape 1", "20");
		Assert.False (Get<paper> ("Paper").use);
		Assert.True (Rig.ControlsEnabled);
	}

	[Fact]
	public void ExitPrompt () {
		Play ("W 167", "MouseX=90 1", "Mouse0 1", "1");
		// Facing right at z 10.02 and clicking shows the exit prompt.
		Assert.True (Shown ("Gexit"));
	}

	[Fact]
	public void Pause () {
		Play ("Escape 1");
		float timer = Game.timer;
		Play ("100");
		Assert.True (Shown ("Gmen"));
		Assert.Equal (0, Time.timeScale);
		Assert.True (Cursor.visible);
		// With timeScale 0 the game timer does not advance over 100 frames.
		Assert.Equal (timer, Game.timer);
		Play ("Escape 1");
		Assert.False (Shown ("Gmen"));
		Assert.Equal (1, Time.timeScale);
		Assert.False (Cursor.visible);
		Assert.True (Screen.lockCursor);
	}

	[Fact]
	public void MenuQuitAndRestart () {
		Play ("W 20", "Escape 1", "restart 1", "1");
		Assert.Equal (0, Body.position.z);
		Assert.False (Shown ("Gmen"));
		Play ("quit 1");
		// Quit does nothing while the menu is closed and requests quit once Escape has opened it.
		Assert.False (Application.quitRequested);
		Play ("Escape 1", "quit 1");
		Assert.True (Application.quitRequested);
	}

	[Fact]
	public void DeskScene () {
		TakeFinalKey ();
		Assert.True (Shown ("doska"));
		Assert.Null (Host.Find ("BoardCover"));
		Assert.True (Shown ("Subtitle"));
		// 600 frames after the key the subtitle is gone but the walker is still off; 310 more
		// start it.
		Play ("600");
		Assert.False (Shown ("Subtitle"));
		Assert.False (Walker.enabled);
		Play ("310");
		Assert.Contains ("des", Get<Animator> ("DeskCharacter").triggers);
		Assert.False (Get<BoxCollider> ("DeskCharacter").enabled);
		Assert.True (Walker.enabled);
		Assert.Contains ("walk", Get<Animator> ("Walker").triggers);
		Play ("100");
		Assert.False (Game.DeskActive);
		Assert.False (Get<Animator> ("DeskCharacter").enabled);
		Assert.Equal (1, Get<AudioSource> ("DeskCharacter").oneShots);
	}

	[Fact]
	public void Ending () {
		TakeFinalKey ();
		// W 270 takes the player to about z 26.22 before dragging the object there.
		Play ("W 270", "Mouse0 MouseX=5 3", "1");
		Assert.False (Get<Rigidbody> ("doska1").isKinematic);
		Assert.False (Get<Rigidbody> ("doska2").isKinematic);
		Assert.False (Shown ("Walker"));
		Assert.False (Shown ("SecondWalker"));
		Play ("MouseX=180 1", "1");
		Assert.True (Shown ("SecondWalker"));
		Assert.True (Get<AudioSource> ("MenuObject").isPlaying);
		Play ("200");
		Assert.False (Shown ("Player"));
		Assert.True (Shown ("Gend"));
	}

	[Fact]
	public void TimedHints () {
		Play ("17490");
		// The camera prompt first shows between frames 17490 and 17540 and is hidden again within
		// the next 50.
		Until (() => Shown ("vrcam"), 50);
		Play ("50");
		Assert.False (Shown ("vrcam"));
		Play ("17400");
		Until (() => Shown ("hint"), 200);
		Assert.False (Get<Animator> ("LightSwitch").enabled);
		ClickPadlock ();
		DialTheCode ();
		Play ("1");
		// Solving the padlock hides the hint and starts the light switch animator.
		Assert.False (Shown ("hint"));
		Assert.True (Get<Animator> ("LightSwitch").enabled);
	}

	[Fact]
	public void HideHint () {
		Play ("S 20");
		Assert.True (Shown ("Ghide2"));
		Assert.Null (Host.Find ("HideHint"));
		Play ("W 250");
		Assert.False (Shown ("Ghide2"));
		Play ("S 200");
		// The hide prompt does not show a second time after the player walks away and comes back.
		Assert.False (Shown ("Ghide2"));
	}

	// After the final key, back toward the bed behind the start, hiding at once or not, until the
	// walker has reached its first waypoint.
	static void WaitForWalker (string back, bool hide) {
		// S 234 ends at about z -4.02, the spot where HidingInTheBed hides; S 207 stops at about
		// -2.4.
		TakeFinalKey ();
		Play (back, hide ? "C 1" : "1");
		// Waits up to the default 3000 frames.
		Until (() => Walker.enabled && Walker.WaypointIndex == 1);
	}

	[Fact]
	public void WalkerPatrolAndChase () {
		WaitForWalker ("S 234", false);
		Assert.Equal (3, Get<NavMeshAgent> ("Walker").speed);
		Until (() => !Walker.waygo);
		// Speed rises from 3 to 5 when waygo turns false, with the player within 16.5 of the
		// walker.
		Assert.Equal (5, Get<NavMeshAgent> ("Walker").speed);
		Assert.True (Vector3.Distance (Body.position, Walker.transform.position) < 16.5f);
		Play ("C 1");
		Until (() => Walker.waygo);
		Assert.Equal (3, Get<NavMeshAgent> ("Walker").speed);
		Until (() => Walker.WaypointIndex == 2);
		Until (() => Walker.WaypointIndex == 0);
		Assert.True (Shown ("Player"));
		// An agent that halts a little short of a waypoint still goes on to the next.
		Get<NavMeshAgent> ("Walker").stoppingDistance = 0.1f;
		Until (() => Walker.WaypointIndex == 1);
	}

	[Fact]
	public void HuntAndKill () {
		WaitForWalker ("S 234", false);
		Until (() => Walker.kill);
		Assert.Contains ("kill", Get<Animator> ("Walker").triggers);
		Assert.True (Shown ("WalkerKillScreen"));
		Assert.False (Shown ("Player"));
		Assert.False (Shown ("Hud"));

		Host.Start ();
		WaitForWalker ("S 207", false);
		Until (() => !Walker.waygo);
		Play ("S 2", "C 1");
		// Hiding after the walker has turned from its waypoints does not stop the kill.
		Assert.True (Walker.timernash < 0);
		Until (() => Walker.kill);
		Assert.True (Rig.IsHiding);

		Host.Start ();
		WaitForWalker ("S 234", true);
		Until (() => Walker.WaypointIndex == 0);
		// Hiding before the walker arrives lets it finish its round back to waypoint 0 with no
		// kill.
		Assert.False (Walker.kill);
		Assert.True (Shown ("Player"));
	}

	[Fact]
	public void WalkerOpensDoors () {
		TakeFinalKey ();
		Play ("W 270");
		Until (() => Walker.WaypointIndex == 2);
		Play ("1");
		Assert.True (Get<DoorLock> ("Door").open);
		// Unity names an instantiated copy after its source with "(Clone)" appended.
		Assert.NotNull (Host.Find ("doorS(Clone)"));
		Assert.False (Get<DoorLock> ("KeyDoor").open);
		Assert.Equal (0, Get<DoorLock> ("KeyDoor").Angle);
	}

	[Fact]
	public void Wheel () {
		var motion = Shader.PropertyToID ("_MotionAmount");
		var wheel = Get<MeshRenderer> ("Wheel").material;
		Play ("UpArrow 5");
		// Five frames of UpArrow raise the amount only partway; fifty more hold it at 0.25, and
		// DownArrow reaches -0.25.
		Assert.InRange (wheel.GetFloat (motion), 0.01f, 0.24f);
		Play ("UpArrow 50");
		Assert.Equal (0.25f, wheel.GetFloat (motion));
		Play ("DownArrow 200");
		Assert.Equal (-0.25f, wheel.GetFloat (motion));
	}

	[Fact]
	public void MaterialFactoryCaches () {
		var shared = Level.Materials.Get (Level.MotionShader);
		Assert.Same (Get<MeshRenderer> ("Wheel").material, shared);
		Assert.Equal ("PostFX - Motion Vectors", shared.name);
		Assert.Throws<ArgumentException> (() => Level.Materials.Get ("Missing/Shader"));
		// A second request for the missing shader throws again.
		Assert.Throws<ArgumentException> (() => Level.Materials.Get ("Missing/Shader"));
		Level.Materials.Dispose ();
		Play ("1");
		// Unity's overloaded == reports a destroyed object as null, so Dispose destroyed the
		// cached material, and the next Get builds a new one.
		Assert.True (shared == null);
		Assert.NotSame (shared, Level.Materials.Get (Level.MotionShader));
	}
}
