using UnityEngine;

public class PlayerController : MonoBehaviour {
	public AudioSource step_snd;

	/// <summary>
	/// Starts the footstep sound, which MainConroller's Pause and Play mute and unmute.
	/// </summary>
	public void Init () {
		step_snd.Play ();
	}
}
