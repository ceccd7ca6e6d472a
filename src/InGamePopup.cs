using UnityEngine;
using UnityEngine.UI;

public class InGamePopup : MonoBehaviour {
	public Text text;

	/// <summary>
	/// Shows the message at position for one second, then goes back to the pool inactive.
	/// </summary>
	public void Show (Vector3 position, Color color, string message) {
		transform.position = position;
		text.color = color;
		text.text = message;
		Invoke ("Hide", 1f);
	}

	void Hide () {
		gameObject.SetActive (false);
	}
}
