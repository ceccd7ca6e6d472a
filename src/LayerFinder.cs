/*
 * Groups every GameObject that FindObjectsOfTypeAll returns, inactive ones included, by layer
 * name. It then logs the hierarchy paths of the objects on NeedLayer, one per line, or logs an
 * error if no object uses that layer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class LayerFinder : MonoBehaviour {

	Dictionary<string, List<string>> ObjOnLayer;
	public string NeedLayer;

	[ContextMenu("Find")]
	void Find () {
		ObjOnLayer = new Dictionary<string, List<string>> ();
		GameObject[] all_objs = FindObjectsOfTypeAll (typeof(GameObject)) as GameObject[];

		string[] allPath = new string[all_objs.Length];
		int count = 0;

		foreach (var obj in all_objs) {
			Transform t = obj.transform;
			string objLayer = LayerMask.LayerToName (obj.layer);
			while (t != null) {
				// The path is built from the object up to the root, so a child "Gun" under
				// "Player" becomes "Gun/Player/". Each slot starts null, and += treats null as
				// empty.
				allPath [count] += string.Format ("{0}/",t.name);
				t = t.parent;
			}
				
			if (!ObjOnLayer.ContainsKey (objLayer)) {
				ObjOnLayer [objLayer] = new List<string> ();
			}

			ObjOnLayer [objLayer].Add (allPath[count]);
			count++;
		}
			
		if (ObjOnLayer.ContainsKey (NeedLayer)) {
			var data = string.Join ("\n", ObjOnLayer[NeedLayer].ToArray ());
			Debug.Log (data);
		} else {
			Debug.LogErrorFormat (" Key \"{0}\" Not Found in Objects",NeedLayer);
		}
	}
}
