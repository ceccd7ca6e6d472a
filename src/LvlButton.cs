/*
 * Level-select button: Set finds its Button and child Text and labels both with the level. It also
 * adds a click listener that stores that level in StaticData.MissionLevel and then loads "game".
 */
using UnityEngine;
using UnityEngine.UI;

public class LvlButton : MonoBehaviour {
	public Text lvlText;
	public Button btn;
	public int lvl = 1;

	public void Set(int level){
		lvl = level;
		btn = GetComponent<Button> ();
		lvlText = GetComponentInChildren<Text> ();
		btn.name = lvl.ToString ();
		lvlText.text = lvl.ToString ();
		// Each call to Set adds one more listener.
		btn.onClick.AddListener (() => {
			StaticData.MissionLevel = lvl;
			Loading.LoadLevel ("game");
		});
	}
}
