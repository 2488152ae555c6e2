/*
 * A balancing game: Update raises the cursor's rotation speed as the timer runs, and AddForce,
 * repeated every second from 1.5 s, picks a drift force with a random sign. Each frame until the
 * fall flag is set, GetCursorAngle turns the cursor by tilt and drift, then reacts by band:
 * characters stand, look afraid, sculpture and camera shake, or the device vibrates. Past the
 * outer limit, Fall runs once: it stops the drift, hides the gauge and characters, stops the
 * timer, hands its time to the end screen and shows that screen two seconds later.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

	public float rotationSpeed = 200.0f;
	public GameObject cursor;
	public GameObject sculpture;
	private Animator sculptureAnimator;
	public GameObject gauge;

	public GameObject elio;
	public Timer timer;

	public AudioClip tada;
	public AudioClip boom;

	/// <summary>
	/// Signed drift per second, reset by AddForce and added to the tilt in GetCursorAngle.
	/// </summary>
	private float force = 0.0f;
	private bool fall = false;

	private Vector3 originalCamPos;
	private Vector3 originalSculpturePos;
	private float distance = 0;

	public Boy boy;
	public Girl girl;

	/// <summary>
	/// These limits are compared with the quaternion's z component, not degrees; 0.55 is about 67
	/// degrees of roll.
	/// </summary>
	private float maxRotation = 0.55f;
	private float maxRotationShake = 0.1f;
	private float maxRotationCamShake = 0.3f;
	private float maxRotationVibrate = 0.4f;
	// shake
	public float duration = 0.5f;
	public float magnitude = 0.1f;

	public EndScript EndScreen;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		originalCamPos = Camera.main.transform.position;
		sculptureAnimator = sculpture.GetComponent<Animator>();
		originalSculpturePos = sculpture.transform.position;
		InvokeRepeating("AddForce", 1.5f, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
		float time = timer.GetTime();
		// Speed rises by 20 every 5 seconds up to 380, then jumps to 480 after 50 seconds.
		if(time < 5.0f) {
			rotationSpeed = 200.0f;
		}
		else if(time < 10.0f) {
			rotationSpeed = 220.0f;
		}
		else if(time < 15.0f) {
			rotationSpeed = 240.0f;
		}
		else if(time < 20.0f) {
			rotationSpeed = 260.0f;
		}
		else if(time < 25.0f) {
			rotationSpeed = 280.0f;
		}
		else if(time < 30.0f) {
			rotationSpeed = 300.0f;
		}
		else if(time < 35.0f) {
			rotationSpeed = 320.0f;
		}
		else if(time < 40.0f) {
			rotationSpeed = 340.0f;
		}
		else if(time < 45.0f) {
			rotationSpeed = 360.0f;
		}
		else if(time < 50.0f) {
			rotationSpeed = 380.0f;
		}
		else {
			rotationSpeed = 480.0f;
		}

		if(fall == false) {
			GetCursorAngle();
		}
	}

	void FixedUpdate() {

	}

	void AddForce() {
		float time = timer.GetTime();

		if(time < 2.0f) {
			force = 0.18f;
		}
		else if(time < 4.0f) {
			force = 0.20f;
		}
		else if(time < 6.0f) {
			force = 0.22f;
		}
		else if(time < 8.0f) {
			force = 0.24f;
		}
		else if(time < 10.0f) {
			force = 0.26f;
		}
		else if(time < 12.0f) {
			force = 0.28f;
		}
		else if(time < 20.0f) {
			force = 0.30f;
		}
		else if(time < 30.0f) {
			force = 0.32f;
		}
		else {
			force = 0.36f;
		}

		// Random.Range with ints excludes the upper bound, so lr is 0 or 1 and the drift direction
		// is an even coin flip.
		int lr = Random.Range(0, 2);
		if(lr == 0) {
			force = -force;
		}
	}

	private void GetCursorAngle() {
		float accelero = Input.acceleration.x;
		float angle = cursor.transform.rotation.z; 
		
		if(angle < maxRotation && angle > -maxRotation) {
			// Example: speed 200, no tilt, force 0.18 turns 36 degrees per second; tilting x by
			// 0.18 the right way cancels it.
			cursor.transform.Rotate(0, 0, (rotationSpeed * -accelero + rotationSpeed * force) * Time.deltaTime);
			
			if(angle < maxRotationShake && angle > -maxRotationShake) {
				Stand();
				boy.Stand();
				girl.Stand();
			}
			else if(angle < maxRotationCamShake && angle > -maxRotationCamShake) {
				Shake();
				boy.Affraid();
				girl.Affraid();
			}
			else if(angle < maxRotationVibrate && angle > -maxRotationVibrate) {
				// Stopping all coroutines first keeps only one camera shake running; Shake() then
				// restarts the sculpture shake beside it.
				StopAllCoroutines();
				StartCoroutine("CameraShake");
				Shake();
			}
			else {
				StopAllCoroutines();
				StartCoroutine("CameraShake");
				Shake();
				Handheld.Vibrate();	
			}
		}
		else {
			// The animator's fall flag keeps Fall from running more than once.
			if(sculptureAnimator.GetBool("fall") == false) {
				Fall();
			}
		}
	}

	public void Fall() {
		fall = true;
		GetComponent<AudioSource>().PlayOneShot(boom);
		CancelInvoke("AddForce");
		sculptureAnimator.SetBool("fall", true);
		cursor.GetComponent<Renderer>().enabled = false;
		gauge.GetComponent<Renderer>().enabled = false;
		boy.GetComponent<Renderer>().enabled = false;
		girl.GetComponent<Renderer>().enabled = false;
		timer.Stop();
		Camera.main.transform.position = originalCamPos;
		EndScreen.time = timer.GetTime();
		// The two second delay lets the fall animation and sound play before the end screen
		// appears.
		Invoke("LoadLevel", 2.0f);
	}

	void LoadLevel() {
		EndScreen.gameObject.SetActive(true);
	}

	public void Shake () {
		//	shake sculpture
		Debug.Log("Shake");
		// Stopping first restarts the shake, so repeated calls never stack two copies.
		StopCoroutine("SculptureShake");
		StartCoroutine("SculptureShake");
	}

	public void Stand () {
		Debug.Log ("Stand");
	}

	private IEnumerator CameraShake ()
	{
		float elapsed = 0.0f;
		
		while (elapsed < duration) {
			elapsed += Time.deltaTime;
			
			float percentComplete = elapsed / duration;
			// Damper stays 1 for the first 75% of the duration, then falls linearly to 0; at 0.4
			// of 0.5 s, 4·0.8−3 = 0.2 gives damper 0.8.
			float damper = 1.0f - Mathf.Clamp (4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			x *= magnitude * damper;
			y *= magnitude * damper;

			// The random x and y are used directly as the position; only z comes from the stored
			// camera position.
			Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);
			yield return null;
		}	
		
		Camera.main.transform.position = originalCamPos;
	}

	private IEnumerator SculptureShake ()
	{		
		float elapsed = 0.0f;
		
		while (elapsed < duration) {
			elapsed += Time.deltaTime;
			float percentComplete = elapsed / duration;
			float damper = 1.0f - Mathf.Clamp (4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			x *= magnitude * damper;
			y *= magnitude * damper;
			
			sculpture.transform.position = new Vector3(x, y, originalSculpturePos.z);
			yield return null;
		}	
		
		// Restoring the stored position ends the shake with the sculpture back in place.
		sculpture.transform.position = originalSculpturePos;
	}
}
