/*
 * Scene-wide lookup of mission points. Child transforms are keyed by the first run of digits in
 * their names. They are kept both in a serialized list for the inspector and in a dictionary that
 * the indexer and Contains build lazily on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class MissionPoints : MonoBehaviour {

	static MissionPoints _instance;

	public static MissionPoints instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<MissionPoints> ();
			}
			return _instance;
		}
	}

	[System.Serializable]
	public class Point {

		public string key;
		public Transform t_point;
		public Point(string newKey, Transform new_t_point){
			key = newKey;
			t_point = new_t_point;
		}
	}
	public List<Point> points;

	Dictionary<string,Transform> Points;

	[ContextMenu("InitPoints")]
	public void InitPoints(){

		if (points == null) {
			points = new List<Point> ();
		}
		else
			points.Clear ();

		Points = new Dictionary<string, Transform> ();
		for (int i = 0; i < transform.childCount; i++) {
			var child = transform.GetChild(i);
			// A child named "Point12" gets the key "12". A name without digits gets an empty key,
			// and two children with the same digits make Dictionary.Add throw.
			string g = Regex.Match (child.name, "[0-9]+").Value;

			points.Add(new Point(g,child));
			Points.Add (g,child);
		}
	}

	[ContextMenu("Rename Ponts")]
	void RenamePoints(){
		for (int i = 0; i < transform.childCount; i++) {
				// Renames the children 1, 2, 3 in order, so each key matches the child's position.
				transform.GetChild(i).name = (i+1).ToString();

		}
	}

	public Transform this[string key]{
		get{ 
			if (Points == null) {
				InitPoints ();
			}

			if(Points.ContainsKey(key))
				return Points[key];
			// An unknown key returns null rather than throwing an exception.
			return null;
		}
	}

	public bool Contains(string key){
		if (Points == null) {
			InitPoints ();
		}
		return Points.ContainsKey (key);
	}
}// Mission Points
