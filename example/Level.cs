/*
 * Builds the scene in code: it makes named GameObjects at fixed places, adds the components the
 * game's scripts read and fills their fields with references to each other. Host.Start calls Build
 * after Engine.Reset, and Engine.LevelBuilder calls it again when the game reloads. Small helpers
 * place objects, give them sized box colliders and assemble the repeated doors, keys and walkers.
 * Door and Key copy the static menu into their scripts, so Build sets menu before it calls them.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The level as the scene would hold it and the inspector would wire it: blank placeholders, only the
/// objects and fields that the scripts use. The player starts at (0, 2.5, 0) facing +z down a hall.
/// </summary>
public static class Level {
	/// <summary>
	/// Layer numbers. Masks are built as 1 &lt;&lt; layer, so the rig's mask of Interact and Wall
	/// is 1024 | 256 = 1280, and the walkers' mask of PlayerLayer and Wall is 768.
	/// </summary>
	public const int Wall = 8, PlayerLayer = 9, Interact = 10;
	public const string MotionShader = "Hidden/Post FX/Motion Vectors";
	public static MaterialFactory Materials;
	/// <summary>
	/// Build assigns this first. The rig, every door and key, the padlock, the paper and the hint
	/// all get it as MenuObject.
	/// </summary>
	static GameObject menu;

	public static void Build () {
		menu = Make ("MenuObject", 0, 0, 0);
		var game = menu.AddComponent<GameController> ();
		menu.AddComponent<AudioSource> ();

		var body = Make ("Player", 0, 2.5f, 0);
		body.tag = "Player";
		body.layer = PlayerLayer;
		body.AddComponent<CapsuleCollider> ().height = 1.8f;
		// The camera is a child of the body, so its local (0, 0.73, 0) sits at world (0, 3.23, 0)
		// while the body is at y 2.5.
		var camera = Make ("MainCamera", 0, 0.73f, 0, body);
		body.AddComponent<BedTrigger> ().CameraObject = camera;
		var rig = camera.AddComponent<CameraRig> ();
		camera.AddComponent<Camera> ().fieldOfView = 70;
		camera.AddComponent<AudioSource> ();
		rig.mask = 1 << Interact | 1 << Wall;
		rig.WallMask = 1 << Wall;
		rig.speed = 3;
		rig.timercam = 70;
		rig.PlayerBody = body;
		// flpos moves with the camera. Flashlight is top-level but starts at the same world point:
		// (0, 3.23, 0) + (0.3, -0.3, 0.5) = (0.3, 2.93, 0.5).
		rig.flpos = Make ("flpos", 0.3f, -0.3f, 0.5f, camera);
		rig.Flashlight = Make ("Flashlight", 0.3f, 2.93f, 0.5f);
		rig.fllight = Make ("fllight", 0, 0, 0, rig.Flashlight);
		rig.fllight.AddComponent<Light> ();
		rig.ZoomCamera = Make ("ZoomCamera", 0, 0, 0, camera);
		rig.ZoomCamera.AddComponent<Camera> ().fieldOfView = 70;
		rig.SensitivitySlider = Make ("SensitivitySlider", 0, 0, 0);
		rig.SensitivitySlider.AddComponent<Slider> ().value = 1;
		rig.MenuObject = menu;
		rig.FootstepClips = new[] { new AudioClip { name = "step1" }, new AudioClip { name = "step2" } };

		game.MainCamera = camera;
		game.Player = body;
		game.KeyPrompt = Hidden ("KeyPrompt");
		game.Glocked = Hidden ("Glocked");
		game.Gunlocked = Hidden ("Gunlocked");
		game.Ghum = Hidden ("Ghum");
		game.Ghide2 = Hidden ("Ghide2");
		game.Gexit = Hidden ("Gexit");
		game.Gmen = Hidden ("Gmen");
		// Host.Press finds Gmen by name and clears useGUILayout on these two scripts as the quit
		// and restart buttons, but only while Gmen is active.
		game.Gmen.AddComponent<exit> ();
		game.Gmen.AddComponent<LevelReloader> ();
		game.Subtitle = Hidden ("Subtitle");
		game.hint = Hidden ("hint");
		game.vrcam = Hidden ("vrcam");
		game.Gend = Hidden ("Gend");
		game.doska = Hidden ("doska");
		game.BoardCover = Make ("BoardCover", 3, 2.5f, 16);
		game.DeskCharacter = Make ("DeskCharacter", 3, 2.5f, 17);
		game.DeskCharacter.AddComponent<Animator> ().enabled = false;
		var voice = game.DeskCharacter.AddComponent<AudioSource> ();
		voice.enabled = false;
		voice.loop = true;
		game.DeskCharacter.AddComponent<BoxCollider> ();
		game.DeskAudio = new AudioClip { name = "desk" };
		game.DeskTrigger = true;
		game.LightSwitch = Make ("LightSwitch", -3, 4, 8);
		game.LightSwitch.AddComponent<Animator> ().enabled = false;

		// The hall: x from -4 to 4, z from -6 to 30.
		Solid ("BackWall", 0, 2.5f, -6.1f, 8.4f, 5, 0.2f, Wall);
		Solid ("FrontWall", 0, 2.5f, 30.1f, 8.4f, 5, 0.2f, Wall);
		// The side walls are centred at z 12 and are 36.4 long, so they span z -6.2 to 30.2. Every
		// wall is 0.2 thick, so the inner faces sit at x ±4, z -6 and z 30.
		Solid ("LeftWall", -4.1f, 2.5f, 12, 0.2f, 5, 36.4f, Wall);
		Solid ("RightWall", 4.1f, 2.5f, 12, 0.2f, 5, 36.4f, Wall);

		// Doors stand on the right at z 2, 4, 6 and 8, what opens them on the left.
		var door = Door ("Door", 1.5f, 2, false);
		var keyDoor = Door ("KeyDoor", 1.5f, 4, true);
		var humDoor = Door ("HumDoor", 1.5f, 6, true);
		game.doorlock = Door ("LockDoor", 1.5f, 8, false);
		// LockDoor starts with its DoorLock and collider off, and the same object becomes the
		// padlock script's LockedDoor.
		game.doorlock.GetComponent<DoorLock> ().enabled = false;
		game.doorlock.GetComponent<BoxCollider> ().enabled = false;
		var finalDoor = Door ("FinalDoor", 0, 28, true);
		var hinge = finalDoor.GetComponent<DoorLock> ();
		hinge.IsFinalDoor = true;
		hinge.doska1 = Make ("doska1", 0, 2, 27.8f);
		hinge.doska2 = Make ("doska2", 0, 3, 27.8f);
		hinge.doska1.AddComponent<Rigidbody> ().isKinematic = true;
		hinge.doska2.AddComponent<Rigidbody> ().isKinematic = true;
		// Keys lie at x -1.5 and are tied to doors by reference, not by place: the key at z 2 gets
		// the door at z 4.
		Key ("Key", 2, keyDoor);
		Key ("HumKey", 4, humDoor).IsHumKey = true;
		Key ("FinalKey", 10, finalDoor).IsFinalKey = true;

		var padlock = Solid ("Padlock", -1.5f, 3.2f, 6, 0.2f, 1, 1, Interact);
		padlock.tag = "lock";
		var shackle = padlock.AddComponent<lockk> ();
		shackle.CameraObject = camera;
		shackle.campos = Make ("LockView", -0.6f, 3.2f, 6);
		// Yaw 270 turns forward from +z to -x, so the view at x -0.6 faces the padlock at x -1.5.
		// The paper repeats this layout at z 8.
		shackle.campos.transform.eulerAngles = new Vector3 (0, 270, 0);
		shackle.Padlock = padlock;
		shackle.lpos = Make ("LockHold", -1.1f, 3.2f, 6);
		shackle.LockLight = Lamp ("LockLight", 6);
		shackle.LockedDoor = game.doorlock;
		shackle.MenuObject = menu;
		shackle.Dials = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// Local y 0.3 - 0.2i gives 0.3, 0.1, -0.1 and -0.3, which is world y 3.5 down to 2.9
			// on the padlock at 3.2.
			shackle.Dials [i] = Make ("Dial" + i, 0, 0.3f - 0.2f * i, 0, padlock);
			shackle.Dials [i].AddComponent<MeshRenderer> ();
		}
		shackle.DialValues = new int[4];
		shackle.pass = new[] { 1, 0, 0, 9 };
		var standard = new Shader ("Standard");
		shackle.SelectedMaterial = new Material (standard) { name = "Selected" };
		shackle.UnselectedMaterial = new Material (standard) { name = "Unselected" };

		var note = Solid ("Paper", -1.5f, 3.2f, 8, 0.2f, 1, 1, Interact);
		note.tag = "paper";
		var reading = note.AddComponent<paper> ();
		reading.MenuObject = menu;
		reading.ReadCamera = camera;
		reading.campos = Make ("PaperView", -0.6f, 3.2f, 8);
		reading.campos.transform.eulerAngles = new Vector3 (0, 270, 0);
		reading.lpos = Make ("PaperHold", -1.1f, 3.2f, 8);
		reading.LampLight = Lamp ("LampLight", 8);
		reading.ReadPaper = note;

		Solid ("Exit", 1.5f, 3.2f, 10, 0.2f, 1, 1, Interact).tag = "exit";
		// Behind the start: the hide hint, then the bed.
		Solid ("HideHint", 0, 2.5f, -2, 2, 4, 1, 0, true).AddComponent<trig3> ().MenuObject = menu;
		Solid ("Bed", 0, 2.5f, -4, 2, 4, 2, 0, true).tag = "bed";

		var hud = Make ("Hud", 0, 0, 0);
		var doorSound = Make ("doorS", 0, -10, 0);
		doorSound.AddComponent<AudioSource> ();
		// The walker starts at z 20, turned 180 degrees to face the start. Its route runs to z 22,
		// then (1, 1.5), then z -2.5 behind the player's start.
		game.WalkerCharacter = Walker ("Walker", 20, 180, body, camera, hud, doorSound, new[] { new Vector3 (0, 2.5f, 22), new Vector3 (1, 2.5f, 1.5f), new Vector3 (0, 2.5f, -2.5f) });
		game.WalkerCharacter.GetComponent<WalkerAi> ().enabled = false;
		game.WalkerCharacter.GetComponent<AudioSource> ().enabled = false;
		var touch = game.WalkerCharacter.AddComponent<BoxCollider> ();
		touch.size = new Vector3 (1, 4, 1);
		touch.isTrigger = true;
		game.SecondWalker = Walker ("SecondWalker", 14, 0, body, camera, hud, doorSound, new[] { new Vector3 (0, 2.5f, 14) });
		game.SecondWalker.SetActive (false);

		// Making a Shader registers it for Shader.Find here, so this runs before MaterialFactory
		// is made and asked for the wheel's material.
		new Shader (MotionShader);
		Materials = new MaterialFactory ();
		var wheel = Make ("Wheel", 3, 1, 0);
		wheel.AddComponent<Rigidbody> ();
		var wheelRenderer = wheel.AddComponent<MeshRenderer> ();
		wheelRenderer.material = Materials.Get (MotionShader);
		var spin = wheel.AddComponent<ExampleWheelController> ();
		spin.acceleration = 50;
		spin.motionVectorRenderer = wheelRenderer;
	}

	/// <summary>
	/// Parent is set first, so x, y and z are local to the parent when there is one, and world
	/// coordinates otherwise. A destroyed parent counts as none.
	/// </summary>
	static GameObject Make (string name, float x, float y, float z, GameObject parent = null) {
		var made = new GameObject (name);
		made.transform.parent = parent ? parent.transform : null;
		made.transform.localPosition = new Vector3 (x, y, z);
		return made;
	}

	/// <summary>
	/// The object is made at the origin and switched off, so its scripts get no Start or Update
	/// until something activates it.
	/// </summary>
	static GameObject Hidden (string name) {
		var made = Make (name, 0, 0, 0);
		made.SetActive (false);
		return made;
	}

	static GameObject Solid (string name, float x, float y, float z, float width, float height, float depth, int layer, bool trigger = false) {
		var made = Make (name, x, y, z);
		made.layer = layer;
		var box = made.AddComponent<BoxCollider> ();
		box.size = new Vector3 (width, height, depth);
		box.isTrigger = trigger;
		return made;
	}

	static GameObject Lamp (string name, float z) {
		var lamp = Make (name, -1, 4, z);
		lamp.AddComponent<Light> ();
		lamp.SetActive (false);
		return lamp;
	}

	// A door on the right swings by the player's side in x; one across the hall by the side in z.
	static GameObject Door (string name, float x, float z, bool locked) {
		// An x of 0 marks a door across the hall, 2 wide in x and 0.2 deep. Any other x gives a
		// side door, 0.2 in x and 1.6 along z, and only side doors get UsesBothAxes.
		var door = Solid (name, x, 2.5f, z, x == 0 ? 2 : 0.2f, 4, x == 0 ? 0.2f : 1.6f, Interact);
		door.tag = "door";
		door.AddComponent<AudioSource> ();
		var hinge = door.AddComponent<DoorLock> ();
		hinge.locked = locked;
		hinge.UsesBothAxes = x != 0;
		hinge.min = -90;
		hinge.Sensitivity = 2;
		hinge.MenuObject = menu;
		return door;
	}

	static key Key (string name, float z, GameObject door) {
		var made = Solid (name, -1.5f, 3.2f, z, 0.2f, 1, 1, Interact);
		made.tag = "key";
		var opener = made.AddComponent<key> ();
		opener.door = door;
		opener.MenuObject = menu;
		return opener;
	}

	static GameObject Walker (string name, float z, float yaw, GameObject body, GameObject camera, GameObject hud, GameObject doorSound, Vector3[] route) {
		var walker = Make (name, 0, 2.5f, z);
		// Yaw comes first so that KillScreen's local (0, 0, 1) follows the walker's facing: for
		// Walker at z 20 with yaw 180, it lands at world z 19.
		walker.transform.eulerAngles = new Vector3 (0, yaw, 0);
		var ai = walker.AddComponent<WalkerAi> ();
		walker.AddComponent<NavMeshAgent> ();
		walker.AddComponent<AudioSource> ();
		walker.AddComponent<Animator> ();
		ai.Player = body;
		ai.PlayerCameraRig = camera;
		ai.Hud = hud;
		ai.doorS = doorSound;
		ai.mask = 1 << PlayerLayer | 1 << Wall;
		ai.KillScreen = Make (name + "KillScreen", 0, 0, 1, walker);
		ai.KillScreen.SetActive (false);
		// Waypoints are top-level objects named like WalkerPoint0, so they stay put when the
		// walker moves.
		ai.Waypoints = new Transform[route.Length];
		for (int i = 0; i < route.Length; i++)
			ai.Waypoints [i] = Make (name + "Point" + i, route [i].x, route [i].y, route [i].z).transform;
		return walker;
	}
}
