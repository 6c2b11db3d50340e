/*
 * Once CameraRig sets ShouldUnlock, this unlocks the linked door, flags it for the unlock notice,
 * sets a GameController timer and marks the desk active for the final key.
 */
using UnityEngine;

public class key : MonoBehaviour {
	public GameObject door;
	public GameObject MenuObject;
	public bool ShouldUnlock;
	public bool IsFinalKey;
	public bool IsHumKey;
	void Update () {
		if (ShouldUnlock == true) {
			door.GetComponent<DoorLock> ().PendingUnlock = true;
			door.GetComponent<DoorLock> ().locked = false;
			if (IsHumKey == true) {
				MenuObject.GetComponent<GameController> ().Thum = 3f;
			} else {
				MenuObject.GetComponent<GameController> ().Tkey = 1f;
			}
			if (IsFinalKey == true) {
				MenuObject.GetComponent<GameController> ().DeskActive = true;
			}
			// Destroying the key makes these effects happen on one frame only.
			Destroy (gameObject);
		}
	}
}
