/*
 * On player contact, shows GameController's Ghide2 for 4.5 seconds, then destroys itself.
 */
using UnityEngine;

public class trig3 : MonoBehaviour {
    public GameObject MenuObject;
    void OnTriggerStay(Collider other) { if (other.tag == "Player") { MenuObject.GetComponent<GameController>().Thide2 = 4.5f; Destroy(gameObject); } }
}
