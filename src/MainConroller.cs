/*
 * Runs one game scene. Awake initialises StaticData, the pool, spawner, player, allies and task
 * controller, picks the mission from StaticData.MissionLevel and subscribes to the kill and
 * mission-complete events. A kill adds experience and gold and shows a floating reward. Completing
 * a mission may unlock the next one and shows the win screen after a delay. Pause, Play and the
 * scene-change methods switch Time.timeScale and the control stick, and several steps call named
 * Java methods on the current Android activity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class MainConroller : MonoBehaviour {
	static MainConroller cInstance;

	public PlayerController player;

	[Header("Controllers")]
	public MonoPull pull;
	public BotController spawn_controller;
	public TaskController task_controller;
	public AllyController ally_controller;


	[Header("GUI")]
	public Radar radar;
	public PopupInfo popup;
	public Text gold;
	public GameObject tutorialObj;
	public WinScreen win_screen;
	public GameObject lose_screen;

	public static MainConroller Instance{ 
		get{
			if (cInstance == null)
				cInstance = FindObjectOfType<MainConroller> ();
			return cInstance;
		}
	}

	public int PlayerLevel;
	public int Experience=100;
	void Awake(){
		
		UnityEngine.Profiling.Profiler.maxNumberOfSamplesPerFrame = -1;

		StaticData.Init ();
		pull.Init ();
		spawn_controller.Init ();
		spawn_controller.OnDeath += RewardForKill;
		player.Init ();
		ally_controller.Init ();
		task_controller.Init ();

		// A mission index one past MaxLevel wraps back to 0 and is saved; with MaxLevel 20,
		// mission 21 becomes 0.
		if (StaticData.MissionLevel == StaticData.MaxLevel + 1) {
			StaticData.MissionLevel = 0;
			StaticData.Save ();
		}

		task_controller.SetTask (StaticData.MissionLevel);
		task_controller.OnComplete += () =>
		{
			// The highest unlocked level advances only when the mission just won is that highest
			// one and is still below MaxLevel, so replaying an earlier mission unlocks nothing.
			if(StaticData.MissionLevel == StaticData.HigestLevel 
				&& StaticData.MissionLevel < StaticData.MaxLevel)
			{
			StaticData.HigestLevel++;
		}
		Invoke("InvokeWinShow", 1.5f);
		StaticData.Save ();
		};

		gold.text = StaticData.GoldCurrent.ToString ();

		// If the tutorial is unfinished, the scene starts paused with the tutorial shown.
		if(!StaticData.TutorialCompleted)
		{
			Pause();
			tutorialObj.GetComponent<TutorialController>().Show();
		}
	}

	void InvokeWinShow(){

		Debug.Log("游戏胜利");
		using (AndroidJavaClass jc = new 
			AndroidJavaClass ("com.unity3d.player.UnityPlayer")) { 
			using (AndroidJavaObject jo = 
				jc.GetStatic<AndroidJavaObject> ("currentActivity")) { 
				jo.Call ("Gameover");
			}
		}
		win_screen.Show (task_controller.Current_task.reward);
	}
	// Use this for initialization
	void Start () 
	{

	}

	void RewardForKill(NPCBehaviour sender)
	{
		int currLvl = StaticData.PlayerLevel;
		StaticData.AddExp (sender.reward);
		StaticData.AddGold (sender.reward);

		// The level read before AddExp is compared afterwards to detect a level-up caused by this
		// kill.
		if (StaticData.PlayerLevel > currLvl) {
			popup.Show ("升级!");
		}
		Sounder.Instance.Play ("event");
		gold.text = StaticData.GoldCurrent.ToString ();
		InGamePopup p = pull.Pop ("Popup").GetComponent<InGamePopup> ();
		p.Show (player.transform.position, Color.yellow, "+" + sender.reward.ToString ());
		// Shifts the pooled popup 4 units up and 8 units forward along the player's local axes.
		p.transform.Translate (0,4,8,player.transform);
	}

	public void SetFogState(bool enable){
		RenderSettings.fog = enable;
	}

	public void Pause(){

		using (AndroidJavaClass jc = new 
			AndroidJavaClass ("com.unity3d.player.UnityPlayer")) { 
			using (AndroidJavaObject jo = 
				jc.GetStatic<AndroidJavaObject> ("currentActivity")) { 
				jo.Call ("ShowPause");
			}
		}

		FindObjectOfType<MobileControlRig> ().ShowStick (false);
		player.step_snd.mute = true;
		Time.timeScale = 0;
	}

	/// <summary>
	/// Does the same as Pause but without the Android activity call.
	/// </summary>
	public void pausegame()
	{
		FindObjectOfType<MobileControlRig> ().ShowStick (false);
		player.step_snd.mute = true;
		Time.timeScale = 0;
	}

	public void Play(bool showStick = true){
		if(showStick)
			FindObjectOfType<MobileControlRig> ().ShowStick (true);
		Time.timeScale = 1;
		player.step_snd.mute = false;
	}

	public void Restart(){
		pull.PrintHash ();
		// Time.timeScale persists across scenes, so it is reset to 1 before loading. Passing false
		// keeps the stick hidden while the load runs.
		Play(false);
		Loading.LoadLevel ("game");
	}
	public void Menu(){
		
		Play (false);
		Loading.LoadLevel ("menu");
	}
	public void NextLevel(){
		Play (false);
		StaticData.MissionLevel++;
		StaticData.Save ();
		Loading.LoadLevel ("game");
	}
	[ContextMenu("LoadHigest")]
	public void LoadLast(){
		StaticData.MissionLevel = StaticData.HigestLevel;
		Loading.LoadLevel ("game");
	}


	[ContextMenu("DeletAll")]
	public void DeletAll(){
		PlayerPrefs.DeleteAll ();
	}

	[ContextMenu("Set Player Level")]
	public void SetPlayerLevel(){
		StaticData.PlayerLevel = PlayerLevel;
		StaticData.Save ();
	}

	[ContextMenu("Add Expirience")]
	void AddExpirience(){
		StaticData.AddExp (Experience);
	}
}
