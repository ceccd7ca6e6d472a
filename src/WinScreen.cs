/*
 * Writes the reward amount into its text and shows the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour {
	public Text reward;

	public void Show (int amount) {
		reward.text = amount.ToString ();
		gameObject.SetActive (true);
	}
}
