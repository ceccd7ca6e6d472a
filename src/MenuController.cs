/*
 * Builds the level-select menu. Awake creates CountLevels buttons, taken from StaticData.MaxLevel,
 * spread over grid blocks of CountInGroup each, with only the first block visible. Swipe steps
 * between blocks and updates the Prew and Forw buttons. OpenLevels unlocks and skins the buttons
 * up to StaticData.HigestLevel. Several actions call named Java methods on the current Android
 * activity.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {
	public Sprite lvl_opened;
	public Sprite lvl_completed;
	public RectTransform Levels;

	public LvlButton PrefabBtn;

	public GridLayoutGroup PrefabBlock;

	public List<LvlButton> lvl_buttons;

	public Button Forw;
	public Button Prew;

	[SerializeField]
	bool openAllLevels;
	[Header("CountLevels = StaticData.Maxlevel")]

	public int CountLevels;
	public int CountInGroup = 15;
	private float Spacing;
	private float[] buttonXposs;

	public List<GameObject> Blocks;
	public int currentBlock;

	private GridLayoutGroup GLG_Block;

	void Awake(){

		StaticData.Init ();

		CountLevels = StaticData.MaxLevel;

		Forw.interactable = true;
		Prew.interactable = false;

		lvl_buttons = new List<LvlButton> ();

		GLG_Block = Instantiate (PrefabBlock);
		GLG_Block.transform.SetParent (Levels);
		GLG_Block.transform.localScale = Vector3.one;
		GLG_Block.name = "Block_1";
		GLG_Block.gameObject.SetActive (true);
		Blocks.Add (GLG_Block.gameObject);

		GridLayoutGroup grid = Levels.GetComponent<GridLayoutGroup> ();
		Spacing = grid.spacing.x;
		// Half the grid spacing becomes the left and right padding; for example, spacing 100 gives
		// 50 on each side.
		grid.padding.left = (int)Spacing / 2;
		grid.padding.right = (int)Spacing / 2;

		int count = 1;
		for (int i = 1; i <= CountLevels; i++) {
			
			LvlButton b = Instantiate (PrefabBtn);
			b.transform.SetParent (GLG_Block.transform);
			b.transform.localScale = Vector3.one;

			b.Set (i);
			// Each button is parented before this check, so the button that fills a block stays in
			// it and a new hidden block opens for the next one. With 40 levels and 15 per group
			// the blocks hold 15, 15 and 10. With 30 levels, the i != CountLevels test stops an
			// empty third block from being made.
			if (i%CountInGroup == 0 && i != 0 && i != CountLevels) {
				count++;

				GLG_Block = Instantiate (PrefabBlock);
				GLG_Block.transform.SetParent (Levels);
				GLG_Block.transform.localScale = Vector3.one;
				GLG_Block.name = "Block_" + count;
				GLG_Block.gameObject.SetActive (false);
				Blocks.Add (GLG_Block.gameObject);
			}
			lvl_buttons.Add (b);
		}
	}



	public void Swipe(int dir){
	
		print ("------chaping------");
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) { 
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) { 
				jo.Call ("ChaPing");
			}
		}

		currentBlock += dir;
		// The modulo wraps the index; with three blocks, 2 + 1 gives 0.
		currentBlock %= Blocks.Count;

		foreach (var item in Blocks) {
			item.SetActive (false);
		}
		Blocks [currentBlock].SetActive (true);

		Prew.interactable = currentBlock != 0;
		Forw.interactable = currentBlock != Blocks.Count - 1;
	}

	public void MoreGame()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) { 
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) { 
			}
		}
	}

	public void OpenLevels(){

		print ("------chaping------");
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) { 
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) { 
				jo.Call ("ChaPing");
			}
		}

		// The first cnt buttons get the completed sprite; with HigestLevel 4, levels 1 to 3 show
		// as completed.
		int cnt = 0;

		if (openAllLevels)
			cnt = CountLevels;
		else
			cnt = StaticData.HigestLevel -1 ;
		
		for (int i = 0; i < cnt; i++) {
			lvl_buttons [i].btn.interactable = true;
			lvl_buttons [i].GetComponent<Image> ().sprite = lvl_completed;
		}

		// The button for HigestLevel itself is then made interactable with the opened sprite,
		// which overrides the completed sprite when openAllLevels is set.
		lvl_buttons[StaticData.HigestLevel - 1].btn.interactable = true;
		lvl_buttons[StaticData.HigestLevel - 1].GetComponent<Image> ().sprite = lvl_opened;
	}

	public void LoadLevel(int lvl){
		
		StaticData.MissionLevel = lvl;
		Loading.LoadLevel ("game");

		print ("------chaping------");
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) { 
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) { 
				jo.Call ("ChaPing");
			}
		}
	}

	[ContextMenu("Clear")]
	public void ClearData(){

		PlayerPrefs.DeleteAll ();
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape))
		{
		}
	}

	public void Quit()
	{
		print ("------退出游戏------");
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) { 
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) { 
				jo.Call ("GameQuit");
			}
		}
	}
}
