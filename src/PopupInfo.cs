/*
 * Sets the text, then activates the panel so the message shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInfo : MonoBehaviour {
	public Text text;

	public void Show (string message) {
		text.text = message;
		gameObject.SetActive (true);
	}
}
