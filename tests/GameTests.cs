/*
 * Drives the game through Host and the UnityEngine classes in stubs/, with console output captured
 * so logged lines and Android calls can be checked along with StaticData, PlayerPrefs and the
 * screen. Parallel runs are off because the tests share static state: live objects, Time,
 * StaticData and the PlayerPrefs file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	StringWriter log = new StringWriter ();

	// Each test starts in the menu scene with no saved data, and reads what the game logs.
	public GameTests () {
		Console.SetOut (log);
		// DeleteAll empties the saved file too; Loaded is cleared so Init rereads it, and
		// timeScale is reset after any paused test.
		PlayerPrefs.DeleteAll ();
		StaticData.Loaded = false;
		Time.timeScale = 1;
		Host.Start ();
	}

	static T Find<T> () where T : Object => Object.FindObjectOfType<T> ();

	/// <summary>
	/// Sets StaticData in memory, with the tutorial marked done so it does not pause; "wait 0"
	/// starts the game scene.
	/// </summary>
	static MainConroller Mission (int level, int highest = 1) {
		StaticData.MissionLevel = level;
		StaticData.HigestLevel = highest;
		StaticData.TutorialCompleted = true;
		SceneManager.LoadSceneAsync ("game");
		Host.Do ("wait 0");
		return Find<MainConroller> ();
	}

	static void KillAll () {
		// Three shots for the three bots spawned at points 1 to 3.
		for (int i = 0; i < 3; i++)
			Host.Do ("shoot");
	}

	[Fact]
	public void ExperienceLevelsUpOnceOrSeveralTimes () {
		StaticData.AddExp (99);
		Assert.Equal (1, StaticData.PlayerLevel);
		StaticData.AddExp (1);
		Assert.Equal ((2, 0), (StaticData.PlayerLevel, StaticData.Experience));
		// 550 more: 550 ≥ 200 leaves 350 at level 3, then 350 ≥ 300 leaves 50 at level 4.
		StaticData.AddExp (550);
		Assert.Equal ((4, 50), (StaticData.PlayerLevel, StaticData.Experience));
	}

	[Fact]
	public void InitReadsWhatSaveWroteOncePerRun () {
		StaticData.HigestLevel = 7;
		StaticData.TutorialCompleted = true;
		StaticData.Save ();
		StaticData.HigestLevel = 2;
		// By now Loaded is expected to be set, so Init returns early and the in-memory 2 stays
		// over the saved 7.
		StaticData.Init ();
		Assert.Equal (2, StaticData.HigestLevel);
		StaticData.Loaded = false;
		StaticData.TutorialCompleted = false;
		// With Loaded cleared, Init rereads the file and restores 7 and true.
		StaticData.Init ();
		Assert.Equal ((7, true), (StaticData.HigestLevel, StaticData.TutorialCompleted));
	}

	[Fact]
	public void MenuShowsThirtyLevelsOnTwoPages () {
		var menu = Find<MenuController> ();
		Assert.Equal (Enumerable.Range (1, 30).Select (i => i.ToString ()), menu.lvl_buttons.Select (b => b.name));
		Assert.Equal ("16", menu.lvl_buttons [15].lvlText.text);
		Assert.Equal (new[] { 15, 15 }, menu.Blocks.Select (b => b.transform.childCount));
		Assert.False (menu.Blocks [1].activeSelf);
		Assert.Equal (12, menu.Levels.GetComponent<GridLayoutGroup> ().padding.left);
	}

	[Fact]
	public void PageTurnSwapsPagesAndArrows () {
		Host.Do ("tap Prew");
		// On the first page Prew calls nothing on Android; Forw logs ChaPing through
		// AndroidJavaObject.Call, turns itself off and hides page one.
		Assert.DoesNotContain ("ChaPing", log.ToString ());
		string screen = Host.Do ("tap Forw");
		Assert.Contains ("Android: ChaPing", log.ToString ());
		Assert.Contains ("[Forw off] [Prew]", screen);
		Assert.Contains ("[16 off]", screen);
		Assert.DoesNotContain ("[1 off]", screen);
	}

	[Fact]
	public void OpenLevelsUnlocksUpToTheHighest () {
		var menu = Find<MenuController> ();
		StaticData.HigestLevel = 5;
		Host.Do ("tap Start");
		// With HigestLevel 5, buttons 1 to 5 are on and 6 is off; level 4 has the completed
		// sprite, 5 the opened one.
		Assert.Equal (new[] { true, true, true, true, true, false }, menu.lvl_buttons.Take (6).Select (b => b.btn.interactable));
		Assert.Same (menu.lvl_completed, menu.lvl_buttons [3].GetComponent<Image> ().sprite);
		Assert.Same (menu.lvl_opened, menu.lvl_buttons [4].GetComponent<Image> ().sprite);
		typeof (MenuController).GetField ("openAllLevels", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (menu, true);
		menu.OpenLevels ();
		Assert.All (menu.lvl_buttons, b => Assert.True (b.btn.interactable));
	}

	[Fact]
	public void TappingALevelLoadsItsMission () {
		StaticData.HigestLevel = 5;
		Host.Do ("tap Start");
		// Invoked directly, with no frames after it, so the loading overlay can be seen before the
		// level loads.
		Object.FindObjectsOfType<Button> ().First (b => b.name == "3").onClick.Invoke ();
		Assert.Equal (3, StaticData.MissionLevel);
		Assert.True (Loading.Instance.Back.activeSelf);
		Assert.Contains ("Task: 消灭所有敌人", Host.Do ("wait 0"));
		// Reward is 100 × (level + 1): 400 for level 3, 800 for level 7.
		Assert.Equal (400, Find<TaskController> ().Current_task.reward);
		Host.Start ();
		Find<MenuController> ().LoadLevel (7);
		Host.Do ("wait 0");
		Assert.Equal (800, Find<TaskController> ().Current_task.reward);
		Host.Start ();
		Host.Do ("tap Quit");
		Assert.Contains ("Android: GameQuit", log.ToString ());
	}

	[Fact]
	public void MissionStartWrapsTheLevelAndTeachesNewPlayers () {
		// Level 31 is past MaxLevel 30 and saves back as 0; with no tutorial flag saved, the
		// tutorial shows with time stopped.
		PlayerPrefs.SetInt ("MissionLevel", 31);
		PlayerPrefs.SetInt ("GoldCurrent", 70);
		StaticData.Loaded = false;
		SceneManager.LoadSceneAsync ("game");
		string screen = Host.Do ("wait 0");
		Assert.Equal (0, PlayerPrefs.GetInt ("MissionLevel", -1));
		Assert.Contains ("Gold: 70", screen);
		Assert.Contains ("[Close]", screen);
		Assert.Equal (0, Time.timeScale);
		Assert.Null (GameObject.Find ("Stick"));
		Host.Do ("tap Close");
		Assert.Equal ((1, 1f), (PlayerPrefs.GetInt ("TutorialCompleted"), Time.timeScale));
		Assert.NotNull (GameObject.Find ("Stick"));
	}

	[Fact]
	public void KillPaysAndShowsTheReward () {
		Mission (1);
		// 60 experience plus the 50 from this kill makes 110: level 2 with 10 left.
		StaticData.Experience = 60;
		string screen = Host.Do ("shoot");
		Assert.Equal ((50, 2, 10), (StaticData.GoldCurrent, StaticData.PlayerLevel, StaticData.Experience));
		foreach (string shown in new[] { "Text: 升级!", "Gold: 50", "Text: +50", "Progress: 完成: 1/3" })
			Assert.Contains (shown, screen);
		var popup = Find<InGamePopup> ();
		Assert.Equal ((0f, 4f, 8f), (popup.transform.position.x, popup.transform.position.y, popup.transform.position.z));
		Assert.Equal (Color.yellow, popup.text.color);
		Assert.True (GameObject.Find ("event").GetComponent<AudioSource> ().isPlaying);
		// Ten frames pass the popup's one-second Invoke, so the next shot reuses the same popup.
		Host.Do ("wait 1");
		Assert.False (popup.gameObject.activeSelf);
		Host.Do ("shoot");
		Assert.Same (popup, Find<InGamePopup> ());
	}

	[Fact]
	public void WinningUnlocksOnlyFromTheHighestLevel () {
		Mission (1);
		KillAll ();
		Assert.Equal (2, PlayerPrefs.GetInt ("HigestLevel"));
		// Counting from the last kill, 1.3 s of game time pass without the win screen; five more
		// frames, 1.8 s in all, show it.
		Assert.DoesNotContain ("Reward", Host.Do ("wait 0.3"));
		Assert.DoesNotContain ("Gameover", log.ToString ());
		Assert.Contains ("Reward: 200", Host.Do ("wait 0"));
		Assert.Contains ("Android: Gameover", log.ToString ());
		// From level 2 with highest 5 nothing unlocks; paused seconds do not count, and reward is
		// 300.
		Mission (2, 5);
		KillAll ();
		Host.Do ("tap Pause");
		Assert.DoesNotContain ("Reward", Host.Do ("wait 3"));
		Host.Do ("tap Resume");
		Assert.Contains ("Reward: 300", Host.Do ("wait 1"));
		Assert.Equal (5, StaticData.HigestLevel);
		Mission (30, 30);
		KillAll ();
		Assert.Equal (30, StaticData.HigestLevel);
	}

	[Fact]
	public void PauseAndPlaySwitchTimeStickSoundAndFog () {
		var main = Mission (1);
		Assert.True (main.player.step_snd.isPlaying);
		Host.Do ("tap Pause");
		// Pause stops time, mutes footsteps, hides the stick and calls ShowPause on Android.
		Assert.Equal ((0f, true, null), (Time.timeScale, main.player.step_snd.mute, GameObject.Find ("Stick")));
		Assert.Contains ("Android: ShowPause", log.ToString ());
		Host.Do ("tap Resume");
		Assert.Equal ((1f, false), (Time.timeScale, main.player.step_snd.mute));
		Assert.NotNull (GameObject.Find ("Stick"));
		log.GetStringBuilder ().Clear ();
		// pausegame does the same but logs nothing.
		main.pausegame ();
		Assert.Equal ((0f, true, null), (Time.timeScale, main.player.step_snd.mute, GameObject.Find ("Stick")));
		Assert.Empty (log.ToString ());
		main.SetFogState (true);
		Assert.True (RenderSettings.fog);
	}

	[Fact]
	public void SceneChangesAndEditorCommands () {
		var main = Mission (4, 6);
		Host.Do ("tap Restart");
		// Restart logs the popup pool's size, and the old controller is destroyed, so it is false.
		Assert.Contains ("Popup: 0", log.ToString ());
		Assert.False (main);
		Find<MainConroller> ().NextLevel ();
		Host.Do ("wait 0");
		// NextLevel from 4 gives 5, saved, with reward 600.
		Assert.Equal ((5, 5, 600), (StaticData.MissionLevel, PlayerPrefs.GetInt ("MissionLevel"), Find<TaskController> ().Current_task.reward));
		Host.Do ("menu MainConroller LoadHigest");
		// LoadHigest opens level 6, the highest, so reward 700.
		Assert.Equal (700, Find<TaskController> ().Current_task.reward);
		Host.Do ("menu MainConroller Add Expirience");
		Assert.Equal (2, StaticData.PlayerLevel);
		Find<MainConroller> ().PlayerLevel = 7;
		Host.Do ("menu MainConroller Set Player Level");
		Assert.Equal (7, PlayerPrefs.GetInt ("PlayerLevel"));
		Host.Do ("menu MainConroller DeletAll");
		Assert.Equal (-1, PlayerPrefs.GetInt ("PlayerLevel", -1));
		Host.Do ("tap Menu");
		PlayerPrefs.SetInt ("GoldCurrent", 9);
		Host.Do ("menu MenuController Clear");
		Assert.Equal (-1, PlayerPrefs.GetInt ("GoldCurrent", -1));
	}

	[Fact]
	public void RadarColoursBotsNpcsAndAllies () {
		var main = Mission (1);
		Func<Color, int> count = c => main.radar.radarObjects.Count (i => i.color.Equals (c));
		// Start's search finds the spawned bots too, so each of them has two dots.
		Assert.Equal ((4, 1, 2, 2), (count (Color.red), count (Color.yellow), count (Color.green), count (new Color (1, 1, 1, 0))));
		Assert.Contains (main.radar.radarObjects, i => i.name == "伙伴 Ally");
		// Turning the player 90° about y turns the radar 90° about z; the killed bot's dots go.
		main.player.transform.rotation = Quaternion.Euler (0, 90, 0);
		Host.Do ("shoot");
		Assert.Equal (90, main.radar.transform.rotation.eulerAngles.z);
		Assert.Equal (2, count (Color.red));
		main.spawn_controller.GetSpawnedObjects () [0].gameObject.SetActive (false);
		Host.Do ("wait 0");
		Assert.Equal (0, count (Color.red));
	}

	[Fact]
	public void MissionPointKeysComeFromChildNames () {
		var bot = Mission (1).spawn_controller.GetSpawnedObjects () [1];
		var missionPoints = Find<MissionPoints> ();
		// The second spawned bot stands at point "2", z 60; a missing key gives null.
		Assert.Equal ((60f, 60f), (missionPoints ["2"].position.z, bot.transform.position.z));
		Assert.Null (missionPoints ["4"]);
		missionPoints.transform.GetChild (0).name = "Point12";
		Host.Do ("menu MissionPoints InitPoints");
		// Keys follow the child's name: "Point12" gives "12", and after Rename Ponts the first key
		// is "1" again.
		Assert.Equal ("12", missionPoints.points [0].key);
		Host.Do ("menu MissionPoints Rename Ponts");
		Host.Do ("menu MissionPoints InitPoints");
		Assert.Equal ("1", missionPoints.points [0].key);
	}

	[Fact]
	public void LayerFinderCoinAndMeshHelpers () {
		Host.Do ("menu LayerFinder Find");
		// Find logs paths under the canvas for the UI layer, and a not-found line for "Water".
		Assert.Contains ("Levels/Canvas/", log.ToString ());
		Find<LayerFinder> ().NeedLayer = "Water";
		Host.Do ("menu LayerFinder Find");
		Assert.Contains ("Key \"Water\" Not Found", log.ToString ());
		log.GetStringBuilder ().Clear ();
		bool heads = Lib.RND.FlipCoin ();
		// FlipCoin logs its random value and gives heads when it is above 0.5.
		Assert.Equal (float.Parse (log.ToString ()) > 0.5f, heads);
		var mesh = new Mesh { vertices = new[] { Vector3.one } };
		var container = new MeshContainer (mesh);
		// The container's vertices are a copy: the mesh changes only after Update.
		container.vertices [0] = new Vector3 (2, 2, 2);
		Assert.Equal (1, mesh.vertices [0].x);
		container.Update ();
		Assert.Equal (2, mesh.vertices [0].x);
	}
}
