using UnityEngine;
using System;
using System.Collections.Generic;

public class BotController : MonoBehaviour {
	static BotController instance;
	public static BotController Instance {
		get {
			if (instance == null)
				instance = FindObjectOfType<BotController> ();
			return instance;
		}
	}

	public NPCBehaviour prefab;
	public event Action<NPCBehaviour> OnDeath;
	List<NPCBehaviour> spawned = new List<NPCBehaviour> ();

	/// <summary>
	/// Spawns one bot at each mission point "1", "2", … up to the first key that is missing.
	/// </summary>
	public void Init () {
		for (int i = 1; MissionPoints.instance.Contains (i.ToString ()); i++) {
			NPCBehaviour bot = Instantiate (prefab);
			bot.transform.position = MissionPoints.instance [i.ToString ()].position;
			spawned.Add (bot);
		}
	}

	/// <summary>
	/// A new list each call, so the caller may add to it.
	/// </summary>
	public List<NPCBehaviour> GetSpawnedObjects () {
		return new List<NPCBehaviour> (spawned);
	}

	public void Kill (NPCBehaviour bot) {
		spawned.Remove (bot);
		Destroy (bot.gameObject);
		if (OnDeath != null)
			OnDeath (bot);
	}
}
