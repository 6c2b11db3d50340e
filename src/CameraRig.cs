/*
 * Drives first-person play each frame: it eases the flashlight toward its anchor and raycasts
 * forward to pass clicks on to tagged objects. It also moves and turns the body with wall checks,
 * plays alternating footsteps, switches between standing, crouching and hiding poses, and handles
 * the flashlight toggle, zoom and leaning. Interactions work by setting flags such as use or
 * ShouldUnlock on DoorLock, key, lockk and paper, or timers on GameController, which those scripts
 * act on in their own Update. Everything from the interaction ray to leaning runs only while
 * ClickReady and ControlsEnabled are both true. Grabbing a door clears ClickReady, which freezes
 * movement and mouse look until the button is released, so the mouse drag turns the door instead
 * of the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraRig : MonoBehaviour {
	public LayerMask mask;
	public LayerMask WallMask;
	public float timer;
	public float speed;
	public float prtimer;
	public float timerrun;
	public float timercam;
	public float step;
	public GameObject PlayerBody;
	public GameObject Flashlight;
	public GameObject flpos;
	public GameObject fllight;
	public GameObject vrag;
	public GameObject ZoomCamera;
	public GameObject SensitivitySlider;
	public GameObject MenuObject;
	public GameObject ClickHint;
	public bool duse;
	public bool ClickReady;
	public bool ControlsEnabled;
	public bool CanHide;
	public bool IsHiding;
	public bool stepLR;
	public AudioClip[] FootstepClips;
	void Update () {
		Debug.DrawRay(transform.position,transform.forward);
		Ray ray = new Ray (transform.position, transform.forward);
		RaycastHit hit;
		// timerrun gains one unit per second here and is clamped to 0..4 before any sprint drain.
		// Because the clamp comes first, a sprinting frame can leave it slightly below zero.
		prtimer += Time.deltaTime;
		timerrun += Time.deltaTime;
		if (timerrun < 0) {
			timerrun = 0;
		}
		if (timerrun > 4f) {
			timerrun = 4f;
		}
			// Re-arms interaction only once the left button is up, so one press cannot grab a door
			// and then carry on to other objects.
			if (!Input.GetMouseButton (0)) {
				ClickReady = true;
			}
			if (ControlsEnabled) {
				// The flashlight lags behind flpos, with a follow rate that scales with the
				// current speed.
				Flashlight.transform.position = Vector3.Lerp (Flashlight.transform.position, flpos.transform.position, Time.deltaTime * 7f * speed);
				Flashlight.transform.eulerAngles = new Vector3 (Mathf.LerpAngle(Flashlight.transform.eulerAngles.x,flpos.transform.eulerAngles.x,Time.deltaTime*10f),Mathf.LerpAngle(Flashlight.transform.eulerAngles.y,flpos.transform.eulerAngles.y,Time.deltaTime*10f),Mathf.LerpAngle(Flashlight.transform.eulerAngles.z,flpos.transform.eulerAngles.z,Time.deltaTime*10f));
			}
			if (ClickReady && ControlsEnabled) {
				if (Physics.Raycast (ray, out hit, 1.8f, mask)) {
				if (hit.transform.tag == "door") 
				{
					if (Input.GetMouseButton(0))
						{
							ClickReady = false;
						// SideX and SideZ record which side of the door the camera is on. DoorLock
						// uses them to choose SwingDirection, so the same drag direction moves the
						// door consistently from either side.
						if (hit.transform.position.x > transform.position.x) {
								hit.transform.GetComponent<DoorLock> ().SideX = true;
							} else {
							hit.transform.GetComponent<DoorLock> ().SideX = false;
							}
						if (hit.transform.position.z > transform.position.z) {
								hit.transform.GetComponent<DoorLock> ().SideZ = true;
							} else {
							hit.transform.GetComponent<DoorLock> ().SideZ = false;
							}
						}
					// This is set on every frame the ray rests on a door, even before a click.
					// DoorLock clears it again whenever the button is up.
					hit.transform.GetComponent<DoorLock> ().use = true;
					}
				if (hit.transform.tag == "key" && Input.GetMouseButtonDown(0)) 
				{
					hit.transform.GetComponent<key> ().ShouldUnlock = true;
				}
				if (hit.transform.tag == "lock" && Input.GetMouseButtonDown(0)) 
				{
					hit.transform.GetComponent<lockk> ().use = true;
				}
				if (hit.transform.tag == "paper" && Input.GetMouseButtonDown(0)) 
				{
					hit.transform.GetComponent<paper> ().use = true;
				}
				if (hit.transform.tag == "exit" && Input.GetMouseButton(0)) 
				{
					MenuObject.GetComponent<GameController> ().Texit = 1f;
				}
				}
				// Each ray points along its own input axis, so a wall within 0.4 units blocks only
				// that axis and the player can slide along the wall.
				Ray rayl = new Ray (PlayerBody.transform.position, PlayerBody.transform.forward * Input.GetAxis ("Vertical"));
				RaycastHit hitl;
				if (!Physics.Raycast (rayl, out hitl, 0.4f, WallMask)) {
					PlayerBody.transform.Translate (0, 0, Input.GetAxis ("Vertical") * Time.deltaTime * speed);
				}
				Ray rayr = new Ray (PlayerBody.transform.position, PlayerBody.transform.right * Input.GetAxis ("Horizontal"));
				RaycastHit hitr;
				if (!Physics.Raycast (rayr, out hitr, 0.4f, WallMask)) {
				PlayerBody.transform.Translate (Input.GetAxis ("Horizontal") * Time.deltaTime * speed, 0, 0);
				}
				// Yaw turns the body and pitch turns this camera. Both are scaled by the
				// sensitivity Slider value.
				PlayerBody.transform.eulerAngles += new Vector3(0,Input.GetAxis("Mouse X")*SensitivitySlider.GetComponent<Slider> ().value,0);
			transform.eulerAngles -= new Vector3 (Input.GetAxis ("Mouse Y") * SensitivitySlider.GetComponent<Slider> ().value, 0, 0);
			// Zeroing the local y and z keeps the camera pitching only, relative to the body.
			transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, 0,0);
				// The footstep timer advances only while an input axis is non-zero and that axis
				// is unblocked. The interval is (8 - speed) * 0.2: 1 s at speed 3, 0.2 s at speed
				// 7, 1.3 s crouched and 1.4 s hiding.
				if ((!Physics.Raycast (rayr, out hitr, 0.4f, WallMask) && Input.GetAxis ("Horizontal") != 0) || (!Physics.Raycast (rayl, out hitl, 0.4f, WallMask) && Input.GetAxis ("Vertical") != 0)) {
					step += Time.deltaTime;
					if (step > (8f - speed) * 0.2f) {
						// Each step flips the stereo pan between left and right.
						if (stepLR == true) {
							GetComponent<AudioSource> ().panStereo = -0.5f;
							stepLR = false;
						} else {
							GetComponent<AudioSource> ().panStereo = 0.5f;
							stepLR = true;
						}
						GetComponent<AudioSource> ().PlayOneShot (FootstepClips [Random.Range (0, FootstepClips.Length)]);
						step = 0f;
					}
				}
			// The hiding pose wins over every other pose once IsHiding and CanHide are both set,
			// whatever keys are held. It lowers the body to y 1.8, the camera to local y 0 and the
			// collider height to 1.
			if (IsHiding == true && CanHide == true) {
				speed = 1f;
				PlayerBody.transform.position = Vector3.Lerp (PlayerBody.transform.position, new Vector3(PlayerBody.transform.position.x,1.8f,PlayerBody.transform.position.z), Time.deltaTime * 5f);
				transform.localPosition = Vector3.Lerp (transform.localPosition, new Vector3 (0, 0f, 0), Time.deltaTime * 5f);
				PlayerBody.GetComponent<CapsuleCollider> ().height = 1f;
			} else if (Input.GetKey (KeyCode.C) || Input.GetKey (KeyCode.LeftControl)) {
				if (CanHide) {
					IsHiding = true;
				}
				speed = 1.5f;
				PlayerBody.transform.position = Vector3.Lerp (PlayerBody.transform.position, new Vector3(PlayerBody.transform.position.x,2f,PlayerBody.transform.position.z), Time.deltaTime * 5f);
				transform.localPosition = Vector3.Lerp (transform.localPosition, new Vector3 (0, 0.4f, 0), Time.deltaTime * 5f);
				PlayerBody.GetComponent<CapsuleCollider> ().height = 1.2f;
			} else {
				if (Input.GetKey (KeyCode.LeftShift)) {
					// A sprint drains a net one stamina unit per second, because of +1 above and
					// -2 here. From a full 4 the speed falls from 7 to 3 over about four seconds,
					// then recovers at the same rate.
					if (Input.GetAxis ("Horizontal") != 0f || Input.GetAxis ("Vertical") != 0f) {
						timerrun -= Time.deltaTime * 2;
						speed = 3f + timerrun;
					} else {
						speed = 3f;
					}
				} else {
					speed = 3f;
				}
				PlayerBody.transform.position = Vector3.Lerp (PlayerBody.transform.position, new Vector3(PlayerBody.transform.position.x,2.5f,PlayerBody.transform.position.z), Time.deltaTime * 5f);
				transform.localPosition = Vector3.Lerp (transform.localPosition, new Vector3 (0, 0.73f, 0), Time.deltaTime * 5f);
				PlayerBody.GetComponent<CapsuleCollider> ().height = 1.8f;
			}
				if (Input.GetKeyDown (KeyCode.F)) {
					if (fllight.active == true) {
						fllight.SetActive (false);
					} else {
						fllight.SetActive (true);
					}
				}
			// While the right button is held, the field of view narrows at 70 per second and the
			// beam grows longer and tighter. On release it widens at 100 per second. Going from 70
			// to 30 takes about 0.57 s.
			if (Input.GetMouseButton (1)) {
				timercam -= Time.deltaTime * 70f;
				fllight.GetComponent<Light> ().range = 60f;
				fllight.GetComponent<Light> ().intensity = 1.8f;
				fllight.GetComponent<Light> ().spotAngle = 30f;
			} else {
				timercam += Time.deltaTime * 100f;
				fllight.GetComponent<Light> ().intensity = 1.3f;
				fllight.GetComponent<Light> ().range = 22f;
				fllight.GetComponent<Light> ().spotAngle = 110f;
			}
				// timercam is clamped to 30..70 and used directly as the field of view of both
				// cameras.
				if (timercam > 70f) {
					timercam = 70f;
				}
				if (timercam < 30f) {
					timercam = 30f;
				}
				ZoomCamera.GetComponent<Camera> ().fieldOfView = timercam;
				GetComponent<Camera> ().fieldOfView = timercam;
				// Leaning moves the flashlight anchor to that side. The camera slides toward local
				// x 1.8 only if a ray from one unit above the body finds nothing within 1.2 units
				// on that side.
				if (Input.GetKey (KeyCode.E)) {
					flpos.transform.localEulerAngles = new Vector3 (-45, -90, 0);
					flpos.transform.localPosition = new Vector3 (0.22f, -0.05f, 0.45f);
					Ray rayle = new Ray (PlayerBody.transform.position + PlayerBody.transform.up, PlayerBody.transform.right);
					RaycastHit hitle;
					if (!Physics.Raycast (rayle, out hitle, 1.2f, mask)) {
						transform.localPosition = Vector3.Lerp (transform.localPosition, new Vector3 (1.8f, transform.localPosition.y, transform.localPosition.z), Time.deltaTime * 5f);
					}
				}
				if (Input.GetKey (KeyCode.Q)) {
					flpos.transform.localEulerAngles = new Vector3 (-135, -90, 0);
					flpos.transform.localPosition = new Vector3 (-0.22f, -0.05f, 0.45f);
					Ray rayle = new Ray (PlayerBody.transform.position + PlayerBody.transform.up, -PlayerBody.transform.right);
					RaycastHit hitle;
					if (!Physics.Raycast (rayle, out hitle, 1.2f, mask)) {
						transform.localPosition = Vector3.Lerp (transform.localPosition, new Vector3 (-1.8f, transform.localPosition.y, transform.localPosition.z), Time.deltaTime * 5f);
					}
				}
			}
	}
}
