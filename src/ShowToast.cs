using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ShowToast : MonoBehaviour {

	public Text text;

	/// <summary>
	/// Shows the message and hides it again about two seconds later; a new message restarts the wait.
	/// </summary>
	public void dispToast (string message) {
		StopCoroutine ("hideToast");
		text.text = message;
		text.enabled = true;
		StartCoroutine ("hideToast");
	}

	IEnumerator hideToast () {
		float hideTime = Time.time + 2f;
		while (Time.time < hideTime) {
			yield return null;
		}
		text.enabled = false;
	}
}
