using UnityEngine;
using UnityEngine.UI;

public class EndScript : MonoBehaviour {

	public float time; // set by GameController.Fall before the screen opens

	// Shows the final time when the end screen opens, in the timer's format
	void Start () {
		System.TimeSpan span = System.TimeSpan.FromMilliseconds(time * 1000.0f);
		GetComponent<Text>().text = string.Format("{0:00}.{1:00}", System.Math.Floor(span.TotalSeconds), span.Milliseconds / 10);
	}
}
