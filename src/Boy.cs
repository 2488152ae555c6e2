/*
 * Sets the affraid bool on this object's own Animator, off or on.
 */
using UnityEngine;

public class Boy : MonoBehaviour {

	public void Stand () {
		GetComponent<Animator>().SetBool("affraid", false);
	}

	public void Affraid () {
		GetComponent<Animator>().SetBool("affraid", true);
	}
}
