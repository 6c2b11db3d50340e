using UnityEngine;

public class LevelReloader : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Clearing useGUILayout on this component reloads scene index 1.
        if (!useGUILayout) { Application.LoadLevel(1); }
	}
}
