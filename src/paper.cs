/*
 * While use is true, eases ReadCamera and ReadPaper toward the campos and lpos markers, sets a
 * fixed lamp light, and keeps player controls off through GameController.timerch2; holding Escape,
 * Space or Return clears use.
 */
using UnityEngine;

public class paper : MonoBehaviour {
    public bool use;
    public GameObject MenuObject, ReadCamera, campos, lpos, LampLight, ReadPaper;

	// Update is called once per frame
	void Update () {
        if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return)) { use = false; }
        if (use)
        {
            // Writes a small negative value each frame, so ControlsEnabled stays off while reading and resumes
            // within about one frame after.
            MenuObject.GetComponent<GameController>().timerch2 = -Time.deltaTime * 10;
            // Lerping by deltaTime*4 covers that fraction of the remaining gap each frame, about
            // 6.7% at 60 fps, so motion eases out and never quite lands.
            ReadCamera.transform.position = Vector3.Lerp(ReadCamera.transform.position, campos.transform.position, Time.deltaTime * 4);
            // LerpAngle per axis takes the short way across 0/360, so 350 to 10 turns 20 degrees
            // rather than 340.
            ReadCamera.transform.eulerAngles = new Vector3(Mathf.LerpAngle(ReadCamera.transform.eulerAngles.x, campos.transform.eulerAngles.x, Time.deltaTime * 5), Mathf.LerpAngle(ReadCamera.transform.eulerAngles.y, campos.transform.eulerAngles.y, Time.deltaTime * 5), Mathf.LerpAngle(ReadCamera.transform.eulerAngles.z, campos.transform.eulerAngles.z, Time.deltaTime * 5));
            ReadPaper.transform.position = Vector3.Lerp(ReadPaper.transform.position, lpos.transform.position, Time.deltaTime * 4);
            ReadPaper.transform.eulerAngles = new Vector3(Mathf.LerpAngle(ReadPaper.transform.eulerAngles.x, lpos.transform.eulerAngles.x, Time.deltaTime * 5), Mathf.LerpAngle(ReadPaper.transform.eulerAngles.y, lpos.transform.eulerAngles.y, Time.deltaTime * 5), Mathf.LerpAngle(ReadPaper.transform.eulerAngles.z, lpos.transform.eulerAngles.z, Time.deltaTime * 5));
            // These light and field-of-view values are set only here; this script does not restore
            // them when use goes false.
            LampLight.SetActive(true); LampLight.GetComponent<Light>().intensity = 1.3f; LampLight.GetComponent<Light>().range = 22; LampLight.GetComponent<Light>().spotAngle = 110; ReadCamera.GetComponent<Camera>().fieldOfView = 70;
        }
	}
}
