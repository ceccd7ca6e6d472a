using UnityEngine;

public class TutorialController : MonoBehaviour {
	public void Show () {
		gameObject.SetActive (true);
	}

	/// <summary>
	/// The close button: the tutorial is not shown again, and the paused game resumes.
	/// </summary>
	public void Close () {
		gameObject.SetActive (false);
		StaticData.TutorialCompleted = true;
		StaticData.Save ();
		MainConroller.Instance.Play ();
	}
}
