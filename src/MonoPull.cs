using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Object pool, one pool per prefab name.
/// </summary>
public class MonoPull : MonoBehaviour {
	public GameObject[] prefabs;
	Dictionary<string, List<GameObject>> pools;

	public void Init () {
		pools = new Dictionary<string, List<GameObject>> ();
		foreach (GameObject prefab in prefabs)
			pools [prefab.name] = new List<GameObject> ();
	}

	/// <summary>
	/// Reuses an inactive copy of the named prefab or makes a new one; either way it comes back active.
	/// </summary>
	public GameObject Pop (string name) {
		List<GameObject> pool = pools [name];
		GameObject obj = pool.Find (o => !o.activeSelf);
		if (obj == null) {
			obj = Instantiate (Array.Find (prefabs, p => p.name == name));
			pool.Add (obj);
		}
		obj.SetActive (true);
		return obj;
	}

	public void PrintHash () {
		foreach (var pool in pools)
			Debug.Log (pool.Key + ": " + pool.Value.Count);
	}
}
