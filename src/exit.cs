/*
 * Quits the application on any frame where this component's useGUILayout flag is false.
 */
using UnityEngine;

public class exit : MonoBehaviour {
	void Update () {
		if (!useGUILayout) {
			Application.Quit ();
		}
	}
}
