using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

	private float timer;
	private Text text; 
	public bool stop = false; // controls if the timer should stop...

	// Use this for initialization
	public void Start () {
		text = GetComponent<Text>();
		timer = 0;
		stop = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Once stopped, GetTime keeps returning the final value for the end screen.
		if (stop) return;

		timer += Time.deltaTime;

		// For example 65.437 s shows as "65.43": whole seconds are not wrapped to minutes and
		// hundredths are truncated.
		System.TimeSpan span = System.TimeSpan.FromMilliseconds(timer * 1000.0f);
		string formattedTimer = string.Format("{0:00}.{1:00}", System.Math.Floor(span.TotalSeconds), span.Milliseconds / 10);

		if (text != null)
			text.text = formattedTimer;
	}

	public void Stop() {
		stop = true;
	}

	public float GetTime() {
		return timer;
	}

}
