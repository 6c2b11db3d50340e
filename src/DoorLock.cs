/*
 * Turns a door by horizontal mouse drag while CameraRig has set use and the left button is held.
 * Angle stays within min and max and is applied as local yaw, or as local Z rotation when
 * RotatesOnZ is set. A locked door only signals GameController. After a key sets PendingUnlock,
 * the first grab fires the unlock notice, and for the final door it also frees the two rigidbodies
 * and ends the game.
 */
using UnityEngine;

public class DoorLock : MonoBehaviour {
	public bool use;
	public bool SideX;
	public bool SideZ;
	public bool UsesBothAxes;
	public bool locked;
	public bool PendingUnlock;
	public bool open;
	public bool open2;
	public bool RotatesOnZ;
	public bool IsFinalDoor;
	public bool hint;
	public bool first;
	public int SwingDirection;
	public int max;
	public int min;
	public int Sensitivity;
	public float CurrentYaw;
	public float Angle;
	public GameObject MenuObject;
	public GameObject doska1;
	public GameObject doska2;
	public GameObject Viewpoint;
	public GameObject PlayerBody;
	void Update () {
		// The creak is paused on any frame without an active drag of an unlocked door.
		if (locked == true || Input.GetAxis("Mouse X")==0 || use == false || !Input.GetMouseButton(0)) {
			gameObject.GetComponent<AudioSource> ().Pause ();
		}
		if (locked == false) {
			// open is true at the max end when open2 is set and at the min end otherwise. It is
			// false strictly between the two.
			if (open2) {
				if (Angle >= max) {
					open = true;
				}
			} else if (Angle <= min) {
				open = true;
			}
			if (Angle < max && Angle > min) {
				open = false;
			}

			if (UsesBothAxes == true) {
				if (SideX == true) {
					SwingDirection = 1;
				} else {
					SwingDirection = -1;
				}
			} else if (SideZ == true) {
				SwingDirection = 1;
			} else {
				SwingDirection = -1;
			}
			if (Input.GetMouseButton (0)) {
				if (use == true) {
					if (PendingUnlock == true) {
						PendingUnlock = false;
						MenuObject.GetComponent<GameController> ().Tunlocked = 1f;
						if (IsFinalDoor == true) {
							doska1.GetComponent<Rigidbody> ().isKinematic = false;
							doska2.GetComponent<Rigidbody> ().isKinematic = false;
							MenuObject.GetComponent<GameController> ().end = true;
						}
					}
					// For example, Mouse X 0.5 with Sensitivity 2 and SwingDirection -1 raises
					// Angle by 3.
					Angle -= Input.GetAxis ("Mouse X") * SwingDirection * 3f*Sensitivity;
					if (Input.GetAxis ("Mouse X") != 0f && gameObject.GetComponent<AudioSource> ().isPlaying == false && Angle < max && Angle > min) {
						gameObject.GetComponent<AudioSource> ().Play ();
					}
				}
			} else {
				// Releasing clears use, so the next drag needs a fresh hit from CameraRig's ray.
				use = false;
			}
			CurrentYaw = transform.eulerAngles.y;
				// Clamping happens after the open check, so an overshoot reports open and is then
				// pulled back to the limit.
				if (Angle > max) {
					Angle = max;
				}
				if (Angle < min) {
					Angle = min;
				}
			if (RotatesOnZ == false) {
				transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, Angle, transform.localEulerAngles.z);
			} else {
				transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, Angle);
			}
		} else {
			if (use && Input.GetMouseButton (0)) {
				MenuObject.GetComponent<GameController> ().Tlocked = 0.1f;
			}
			if (!Input.GetMouseButton (0)) {
				use = false;
			}

		}
	}
}
