/*
 * Runs a four-dial combination padlock. While CameraRig's click has set use, the camera and
 * padlock ease toward campos and lpos. W and S pick a dial and A and D step its digit, with both
 * wrapping around. Matching all four entries of pass enables the door's DoorLock and collider,
 * turns player controls back on and destroys the lock. Escape, Space or Return clears use, and
 * when use is false every dial shows the unselected material.
 */
using UnityEngine;

public class lockk : MonoBehaviour {
	public bool use;
	public GameObject CameraObject;
	public GameObject campos;
	public GameObject Padlock;
	public GameObject lpos;
	public GameObject LockLight;
	public GameObject LockedDoor;
	public GameObject MenuObject;
	public GameObject[] Dials;
	public int[] DialValues;
	public int SelectedDial;
	public Material SelectedMaterial;
	public Material UnselectedMaterial;
	public int[] pass;
	void Update () {
		if (Input.GetKey (KeyCode.Escape) || Input.GetKey (KeyCode.Space) || Input.GetKey (KeyCode.Return)) {
			use = false;
		}
		if (use) {
			// While the lock is in use, timerch2 is held at a small negative value every frame.
			MenuObject.GetComponent<GameController> ().timerch2 = -Time.deltaTime * 10f;
			CameraObject.transform.position = Vector3.Lerp (CameraObject.transform.position, campos.transform.position, Time.deltaTime * 4f);
			CameraObject.transform.eulerAngles = new Vector3 (Mathf.LerpAngle(CameraObject.transform.eulerAngles.x,campos.transform.eulerAngles.x,Time.deltaTime*5f),Mathf.LerpAngle(CameraObject.transform.eulerAngles.y,campos.transform.eulerAngles.y,Time.deltaTime*5f),Mathf.LerpAngle(CameraObject.transform.eulerAngles.z,campos.transform.eulerAngles.z,Time.deltaTime*5f));
			Padlock.transform.position = Vector3.Lerp (Padlock.transform.position, lpos.transform.position, Time.deltaTime * 4f);
			Padlock.transform.eulerAngles = new Vector3 (Mathf.LerpAngle(Padlock.transform.eulerAngles.x,lpos.transform.eulerAngles.x,Time.deltaTime*5f),Mathf.LerpAngle(Padlock.transform.eulerAngles.y,lpos.transform.eulerAngles.y,Time.deltaTime*5f),Mathf.LerpAngle(Padlock.transform.eulerAngles.z,lpos.transform.eulerAngles.z,Time.deltaTime*5f));
			LockLight.SetActive (true);
			LockLight.GetComponent<Light> ().intensity = 1.3f;
			LockLight.GetComponent<Light> ().range = 22f;
			LockLight.GetComponent<Light> ().spotAngle = 110f;
			if (Input.GetKeyDown (KeyCode.S)) {
				SelectedDial += 1;
			}
			if (Input.GetKeyDown (KeyCode.W)) {
				SelectedDial -= 1;
			}
			// The selection wraps, so W on dial 0 goes to dial 3 and S on dial 3 goes to dial 0.
			if (SelectedDial < 0) {
				SelectedDial = 3;
			}
			if (SelectedDial > 3) {
				SelectedDial = 0;
			}
			if (Input.GetKeyDown (KeyCode.A)) {
				DialValues [SelectedDial] += 1;
			}
			if (Input.GetKeyDown (KeyCode.D)) {
				DialValues [SelectedDial] -= 1;
			}
			// Digits wrap within 0..9, so stepping 9 up gives 0 and stepping 0 down gives 9.
			if (DialValues[SelectedDial] < 0) {
				DialValues [SelectedDial] = 9;
			}
			if (DialValues[SelectedDial] > 9) {
				DialValues [SelectedDial] = 0;
			}
			// Each digit is 36 degrees, so digit 0 sits at 36 and digit 3 at -72. Only the
			// selected dial is re-posed; the others keep their last rotation.
			Dials[SelectedDial].transform.localEulerAngles = new Vector3(0,0,-36*DialValues[SelectedDial]+36);
			Dials[SelectedDial].GetComponent<MeshRenderer>().material = SelectedMaterial;
			// The loops and the check below index exactly four dials, so Dials, DialValues and
			// pass each need at least four entries.
			for (int x = 0; x < 4; x++) {
				if (x != SelectedDial) {
					Dials [x].GetComponent<MeshRenderer> ().material = UnselectedMaterial;
				}
			}
			// The code is checked on every frame while in use, so the lock opens as soon as the
			// last digit matches.
			if (DialValues [0] == pass [0] && DialValues [1] == pass [1] && DialValues [2] == pass [2] && DialValues [3] == pass [3]) {
				LockedDoor.GetComponent<DoorLock> ().enabled = true;
				LockedDoor.GetComponent<BoxCollider> ().enabled = true;
				CameraObject.GetComponent<CameraRig> ().ControlsEnabled = true;
				use = false;
				MenuObject.GetComponent<GameController> ().Tunlocked = 1f;
				Destroy (gameObject);
			}
		} else {
			for (int z = 0; z < 4; z++) {
					Dials [z].GetComponent<MeshRenderer> ().material = UnselectedMaterial;
			}

		}
	}
}
