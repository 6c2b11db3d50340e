/*
 * Runs the scene's per-frame state in Update. Countdown timers, written here and by other scripts
 * such as trig3 and paper, decide which prompt objects are shown, and timerch2 gates the player's
 * controls. Escape toggles a pause that freezes time and frees the cursor. A desk sequence plays
 * once DeskActive is set, hands off to the walker and then shuts itself down. Setting end later
 * brings in a second walker when the player turns away or moves back.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
    public float Tkey, Tlocked, Tunlocked, timerch2, timerd, Thum, Thide2, timer, Texit;
    public GameObject KeyPrompt, Glocked, Gunlocked, MainCamera, DeskCharacter, Subtitle, doska, BoardCover, Ghum, WalkerCharacter, SecondWalker, Player, Ghide2, Gmen, doorlock, hint, vrcam, Gexit, Gend, LightSwitch;
    public bool DeskActive, DeskTrigger, end, WalkerHidden, PauseActive, EndReady;
    public AudioClip DeskAudio;

	// Update is called once per frame
	void Update () {
        // These count down, so writing a positive value shows the matching object for that many
        // seconds; trig3's 4.5 keeps Ghide2 up for 4.5 s.
        Tkey -= Time.deltaTime; Tlocked -= Time.deltaTime; Tunlocked -= Time.deltaTime; Thum -= Time.deltaTime; Thide2 -= Time.deltaTime; Texit -= Time.deltaTime;
        // timerch2 counts up, so a negative value written elsewhere holds ControlsEnabled off until it climbs
        // back past zero.
        timerch2 += Time.deltaTime; timer += Time.deltaTime;
        if (timerch2 < 0) { MainCamera.GetComponent<CameraRig>().ControlsEnabled = false; }
        else { MainCamera.GetComponent<CameraRig>().ControlsEnabled = true; }
        if (Tkey > 0) { KeyPrompt.SetActive(true); }
        else { KeyPrompt.SetActive(false); }
        if (Tlocked > 0) { Glocked.SetActive(true); }
        else { Glocked.SetActive(false); }
        if (Tunlocked > 0) { Gunlocked.SetActive(true); }
        else { Gunlocked.SetActive(false); }
        if (Thum > 0) { Ghum.SetActive(true); }
        else { Ghum.SetActive(false); }
        if (Thide2 > 0) { Ghide2.SetActive(true); }
        else { Ghide2.SetActive(false); }
        if (Texit > 0) { Gexit.SetActive(true); }
        else { Gexit.SetActive(false); }
        if (Input.GetKeyDown(KeyCode.Escape)) { if (PauseActive) { PauseActive = false; } else { PauseActive = true; } }
        // A timeScale of 0 makes Time.deltaTime 0, so every timer here stops while paused.
        if (PauseActive) { Screen.lockCursor = false; Gmen.SetActive(true); Cursor.visible = true; Time.timeScale = 0; }
        else { Screen.lockCursor = true; Gmen.SetActive(false); Cursor.visible = false; Time.timeScale = 1; }
        if (!useGUILayout) { Application.Quit(); }
        if (DeskActive) { doska.SetActive(true); Destroy(BoardCover); DeskCharacter.GetComponent<Animator>().enabled = true; DeskCharacter.GetComponent<AudioSource>().enabled = true; timerd += Time.deltaTime;
            if (timerd < 12) { Subtitle.SetActive(true); }
            else { Subtitle.SetActive(false); }
        }
        else { Subtitle.SetActive(false); }
        // Runs once: clearing DeskTrigger stops it repeating after timerd passes 18 seconds.
        if (DeskActive && timerd > 18 && DeskTrigger) { DeskCharacter.GetComponent<AudioSource>().loop = false; DeskCharacter.GetComponent<AudioSource>().PlayOneShot(DeskAudio); DeskCharacter.GetComponent<Animator>().SetTrigger("des");  DeskCharacter.GetComponent<BoxCollider>().enabled = false; WalkerCharacter.GetComponent<WalkerAi>().enabled = true; WalkerCharacter.GetComponent<AudioSource>().enabled = true; WalkerCharacter.GetComponent<Animator>().SetTrigger("walk"); DeskTrigger = false; }
        // Two seconds later the desk switches off; with DeskActive false, timerd stops advancing
        // and stays just past 20.
        if (timerd > 20 && timerd < 100 && DeskActive) { DeskCharacter.GetComponent<AudioSource>().enabled = false; DeskCharacter.GetComponent<Animator>().enabled = false; DeskActive = false; }
        if (end)
        { if (!WalkerHidden) { WalkerCharacter.SetActive(false); WalkerHidden = true; }
            // && binds tighter than ||, so this fires when yaw is between 70 and 280 degrees or z
            // is below 21; clearing end makes it fire once.
            if (Player.transform.eulerAngles.y > 70 && Player.transform.eulerAngles.y < 280 || Player.transform.position.z < 21) { SecondWalker.SetActive(true); SecondWalker.GetComponent<Animator>().SetTrigger("walk"); GetComponent<AudioSource>().Play(); end = false; EndReady = true; }
        }
        if (EndReady && Player.active == false) { Gend.SetActive(true); }
        else { Gend.SetActive(false); }
        if (doorlock.GetComponent<DoorLock>().enabled == false && timer > 700) { hint.SetActive(true); }
        else { hint.SetActive(false); }
        if (Player.active) {
            // Shows vrcam only during the half-second window from 350 to 350.5 s of play time.
            if (timer > 350 && timer < 350.5f) { vrcam.SetActive(true); }
            else { vrcam.SetActive(false); } }
        if (doorlock.GetComponent<DoorLock>().enabled) { LightSwitch.GetComponent<Animator>().enabled = true; }
	}
}
