using UnityEngine;

public class Sounder : MonoBehaviour {
	static Sounder instance;
	public static Sounder Instance {
		get {
			if (instance == null)
				instance = FindObjectOfType<Sounder> ();
			return instance;
		}
	}

	/// <summary>
	/// Plays the AudioSource on the child of that name.
	/// </summary>
	public void Play (string name) {
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild (i).name == name)
				transform.GetChild (i).GetComponent<AudioSource> ().Play ();
	}
}
