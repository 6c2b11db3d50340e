/*
 * Runs an enemy that patrols Waypoints with a NavMeshAgent and chases when the player is in sight
 * within a 70-degree cone. When close, it plays a kill sequence that shows KillScreen and hides
 * the player and HUD. A sighting keeps plpos tracking the player through timer; once timer lapses,
 * the agent walks to plpos and goes back to patrol on reaching it. Seeing a hiding player sets
 * timernash negative, which both extends the pursuit and allows a kill while hiding. While
 * touching a closed, unlocked door, the agent forces it open.
 */
using UnityEngine;
using UnityEngine.AI;


public class WalkerAi : MonoBehaviour {
	public GameObject Player;
	public GameObject KillScreen;
	public GameObject Hud;
	public GameObject PlayerCameraRig;
	public GameObject doorS;
	public float timer;
	public float timernash;
	public Transform[] Waypoints;
	public int WaypointIndex;
	public bool kill;
	public bool waygo;
	public LayerMask mask;
	public Vector3 plpos;
	// Use this for initialization
	void Start () {
		plpos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		timernash += Time.deltaTime;
		if (!kill) {
			// The ray starts one unit above the agent and is aimed at the player's position.
			Ray ray = new Ray (transform.position + transform.up, Player.transform.position - transform.position - transform.up);
			Debug.DrawRay (transform.position + transform.up, Player.transform.position - transform.position - transform.up);
			RaycastHit hit;
			if (Quaternion.Angle (transform.rotation, Quaternion.LookRotation (Player.transform.position - transform.position)) < 70f) {
				// A visible, non-hiding player within 16 units restarts the 0.2 s timer, so plpos
				// keeps following the player for 0.2 s after the last sighting.
				if (Physics.Raycast (ray, out hit, 16f,mask) && hit.transform.tag == "Player" && !PlayerCameraRig.GetComponent<CameraRig> ().IsHiding) {
					waygo = false;
					timer = 0.2f;
				}
				// After this, timernash takes 7 s to climb back to zero. On the next frame with
				// timer at or below zero, the check below sends the agent to patrol and sets
				// timernash to 20, outside the 0..10 window.
				if (Physics.Raycast (ray, out hit,20f) && hit.transform.tag == "Player" && PlayerCameraRig.GetComponent<CameraRig> ().IsHiding && hit.transform.tag == "Player" && PlayerCameraRig.GetComponent<CameraRig> ().prtimer<0f) {
					waygo = false;
					timernash = -7;
					timer = -10f;
				}
			}
			if (timernash < 0f) {
				GetComponent<NavMeshAgent> ().SetDestination (Player.transform.position);
			}
			if (timer > 0f) {
				plpos = Player.transform.position;
			} else {
				// Patrol resumes once the agent is within 1 unit of the last seen position.
				if (Vector3.Distance(plpos,transform.position)<1f) {
					waygo = true;
				}
				if (timernash>0f && timernash<10f) {
					waygo = true;
					timernash = 20f;
				}
			}
			// Patrol is slower and lower-pitched, while chasing uses speed 5 with a faster
			// animation and higher pitch.
			if (waygo) {
				gameObject.GetComponent<NavMeshAgent> ().SetDestination (Waypoints [WaypointIndex].position);
				gameObject.GetComponent<NavMeshAgent> ().speed = 3f;
				gameObject.GetComponent<AudioSource> ().pitch = 0.7f;
				gameObject.GetComponent<Animator> ().speed = 0.75f;
			} else {
				gameObject.GetComponent<NavMeshAgent> ().speed = 5f;
				gameObject.GetComponent<NavMeshAgent> ().SetDestination (plpos);
				gameObject.GetComponent<AudioSource> ().pitch = 1.2f;
				gameObject.GetComponent<Animator> ().speed = 1.25f;
			}
			// Only x and z are compared, and the next waypoint is taken within 1 unit, as the agent
			// may stop a little off it.
			if (Vector3.Distance (transform.position, new Vector3 (Waypoints [WaypointIndex].position.x, transform.position.y, Waypoints [WaypointIndex].position.z)) < 1f) {
				WaypointIndex++;
			}
			// Moving past the last waypoint wraps back to the first, so the patrol loops.
			if (WaypointIndex > Waypoints.Length-1) {
				WaypointIndex = 0;
			}
			// timer = 100 starts the kill-screen clock. Since timer keeps falling by deltaTime,
			// the KillScreen eases into place from 3 to 10 seconds after the kill.
			if (Vector3.Distance (Player.transform.position, transform.position) < 2f && Physics.Raycast (ray, out hit, 20f,mask) && kill == false && hit.transform.tag == "Player" && !PlayerCameraRig.GetComponent<CameraRig>().IsHiding) {
				gameObject.GetComponent<Animator> ().speed = 1f;
				transform.LookAt(new Vector3(Player.transform.position.x,transform.position.y,Player.transform.position.z));
				gameObject.GetComponent<Animator>().SetTrigger("kill");
				gameObject.GetComponent<NavMeshAgent> ().enabled = false;
				gameObject.GetComponent<AudioSource> ().enabled = false;
				KillScreen.SetActive (true);
				kill = true;
				Player.SetActive (false);
				Hud.SetActive (false);
				timer = 100f;
			}
			// A hiding player can be killed only while timernash is negative, meaning after being
			// spotted hiding. This branch leaves the AudioSource enabled.
			if (Vector3.Distance (Player.transform.position, transform.position) < 2f && PlayerCameraRig.GetComponent<CameraRig>().IsHiding && timernash < 0f) {
				gameObject.GetComponent<Animator> ().speed = 1f;
				transform.LookAt(new Vector3(Player.transform.position.x,transform.position.y,Player.transform.position.z));
				gameObject.GetComponent<Animator>().SetTrigger("kill");
				gameObject.GetComponent<NavMeshAgent> ().enabled = false;
				KillScreen.SetActive (true);
				kill = true;
				Player.SetActive (false);
				Hud.SetActive (false);
				timer = 100f;
			}
		} else {
			KillScreen.SetActive (true);
		}
		if (timer > 90f && timer < 97f) {
			KillScreen.transform.localPosition = Vector3.Lerp (KillScreen.transform.localPosition, new Vector3 (0.1f,-0.9f,0.9f),Time.deltaTime*5f);
			KillScreen.transform.localEulerAngles = new Vector3(0f,Mathf.Lerp(KillScreen.transform.localEulerAngles.y,195f,Time.deltaTime*3f),Mathf.Lerp(KillScreen.transform.localEulerAngles.z,75f,Time.deltaTime*3f));
		}
	}

	/// <summary>
	/// Snaps a closed, unlocked door's Angle to its open end and spawns doorS. DoorLock then
	/// applies that angle and sets open, which stops this from repeating.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		if(other.tag == "door" && !other.GetComponent<DoorLock>().open && !other.GetComponent<DoorLock>().locked)
		{
			if (other.GetComponent<DoorLock> ().open2) {
				other.GetComponent<DoorLock> ().Angle = other.GetComponent<DoorLock> ().max;
			} else {
				other.GetComponent<DoorLock> ().Angle = other.GetComponent<DoorLock> ().min;
			}
			Instantiate (doorS, transform.position, transform.rotation);
		}
	}
}
