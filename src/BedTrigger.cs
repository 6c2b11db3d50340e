using UnityEngine;

public class BedTrigger : MonoBehaviour {
    public GameObject CameraObject;
	void OnTriggerEnter (Collider other) {
        // Entering a bed resets prtimer to a half second below zero before CanHide takes effect.
        if (other.tag == "bed") { CameraObject.GetComponent<CameraRig>().prtimer = -0.5f; }
    }
    void OnTriggerStay(Collider other) { if (other.tag == "bed") { CameraObject.GetComponent<CameraRig>().CanHide = true; } }
    /// <summary>
    /// Leaving the bed clears both CanHide and IsHiding so no hiding state lingers.
    /// </summary>
    void OnTriggerExit(Collider other) { if (other.tag == "bed") { CameraObject.GetComponent<CameraRig>().CanHide = false; CameraObject.GetComponent<CameraRig>().IsHiding = false; } }
}
