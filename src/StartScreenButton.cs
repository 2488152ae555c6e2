using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartScreenButton : MonoBehaviour {

	// Display sound
	public AudioClip SoundClick;
	public Canvas LoadingCanvas;
	public Canvas CreditsCanvas;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnMouseDown () {
		// Start button
		if(this.gameObject.name == "start") {
			LoadingCanvas.gameObject.SetActive(true);
			Camera.main.GetComponent<AudioSource>().PlayOneShot(SoundClick);
			// Invoke Loading()
			Invoke("Loading", 1.0f);
		}
		// Quit button
		else if(this.gameObject.name == "exit") {
			Application.Quit();
		}
		else {
			Camera.main.GetComponent<AudioSource>().PlayOneShot(SoundClick);
			// GameObject.Find only returns active objects, so a second credits click after these
			// are hidden would find nothing.
			GameObject.Find("start").SetActive(false);
			GameObject.Find("exit").SetActive(false);
			this.gameObject.SetActive(false);
			CreditsCanvas.gameObject.SetActive(true);
		}
	}

	private void Loading() {
		// Coroutine method LoadScene()
		StartCoroutine("LoadScene");
	}

	// Coroutine
	private IEnumerator LoadScene() {
		// Load GameScene
		AsyncOperation async = Application.LoadLevelAsync(1);
		yield return async;
	}
}
