using UnityEngine;

public class AllyController : MonoBehaviour {
	/// <summary>
	/// Puts each child on the radar.
	/// </summary>
	public void Init () {
		for (int i = 0; i < transform.childCount; i++)
			MainConroller.Instance.radar.AddToRadar (transform.GetChild (i));
	}
}
