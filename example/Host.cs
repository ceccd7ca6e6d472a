// The host's part, which Unity plays in the real game: builds the "menu" and "game" scenes in code
// on the stubs/ stand-in, runs the frames and turns typed commands into taps.
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Object = UnityEngine.Object;

public static class Host {
	/// <summary>
	/// Prints the menu screen once, then answers each input line with the screen after it; end of
	/// input, where ReadLine returns null, ends the loop.
	/// </summary>
	public static void Main () {
		Start ();
		Console.WriteLine (Screen ());
		string line;
		while ((line = Console.ReadLine ()) != null)
			Console.WriteLine (Do (line));
	}

	/// <summary>
	/// Builders are registered before the load, which looks scenes up by name and first destroys
	/// every live object, so a second Start rebuilds the menu from nothing.
	/// </summary>
	public static void Start () {
		SceneManager.builders ["menu"] = Menu;
		SceneManager.builders ["game"] = Game;
		SceneManager.LoadSceneAsync ("menu");
		Frames (5);
	}

	/// <summary>
	/// Runs one command, then a few frames, enough for a scene that it loads to start, and returns
	/// the screen.
	/// </summary>
	public static string Do (string line) {
		// Repeated spaces are dropped; an empty line gives a null command, matches no branch and
		// only runs frames.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.FirstOrDefault (), rest = string.Join (" ", words.Skip (1));
		if (command == "tap") {
			// Only buttons in active hierarchies are found, so one on a hidden screen cannot be
			// tapped.
			Button button = Object.FindObjectsOfType<Button> ().FirstOrDefault (b => b.name == rest);
			if (button && button.interactable)
				button.onClick.Invoke ();
		} else if (command == "shoot") {
			// Stands for the player's weapon, which is not in these files.
			NPCBehaviour bot = BotController.Instance.GetSpawnedObjects ().FirstOrDefault ();
			if (bot)
				BotController.Instance.Kill (bot);
		} else if (command == "menu") {
			// The editor's context menu on the object's behaviour.
			MonoBehaviour target = GameObject.Find (words [1]).GetComponent<MonoBehaviour> ();
			string item = string.Join (" ", words.Skip (2));
			// Private methods count too; the one whose ContextMenu item equals the rest of the
			// line is called with no arguments, and First throws when none matches.
			target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First (m => m.GetCustomAttribute<ContextMenu> ()?.menuItem == item).Invoke (target, null);
		} else if (command == "wait")
			Frames ((int)Math.Round (float.Parse (rest) / Engine.Step));
		// Half a second of game time at timeScale 1, so a scene the command loads has run Awake
		// and Start before the screen is read.
		Frames (5);
		return Screen ();
	}

	static void Frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.Frame ();
	}

	public static string Screen () {
		// Only objects in active hierarchies are listed: one "name: text" line per Text, then all
		// buttons on one line, such as "[Forw off] [Prew]".
		var texts = Object.FindObjectsOfType<Text> ().Select (t => t.name + ": " + t.text);
		var buttons = Object.FindObjectsOfType<Button> ().Select (b => "[" + b.name + (b.interactable ? "]" : " off]"));
		return string.Join ("\n", texts) + "\n" + string.Join (" ", buttons) + "\n";
	}

	/// <summary>
	/// All references are set right after creation, before any frame runs, so the behaviours' Awake
	/// and Start find them filled in.
	/// </summary>
	static void Menu () {
		Transform canvas = Canvas ();
		Transform prefabs = Prefabs ();
		var menu = Add<MenuController> ("MenuController");
		menu.lvl_opened = new Sprite ();
		menu.lvl_completed = new Sprite ();
		menu.Levels = (RectTransform)Go ("Levels", canvas, typeof (RectTransform)).transform;
		menu.Levels.gameObject.AddComponent<GridLayoutGroup> ().spacing = new Vector2 (25, 25);
		menu.PrefabBlock = Add<GridLayoutGroup> ("Block", prefabs);
		menu.PrefabBtn = Add<LvlButton> ("LvlButton", prefabs);
		menu.PrefabBtn.gameObject.AddComponent<Button> ().interactable = false;
		menu.PrefabBtn.gameObject.AddComponent<Image> ();
		Add<Text> ("Text", menu.PrefabBtn);
		menu.Blocks = new List<GameObject> ();
		menu.Forw = Btn ("Forw", canvas, () => menu.Swipe (1));
		menu.Prew = Btn ("Prew", canvas, () => menu.Swipe (-1));
		Btn ("Start", canvas, menu.OpenLevels);
		Btn ("Quit", canvas, menu.Quit);
		Btn ("More", canvas, menu.MoreGame);
		AddLoading (canvas);
		// The canvas is on layer 5, which LayerToName gives as "UI".
		Add<LayerFinder> ("LayerFinder").NeedLayer = "UI";
	}

	/// <summary>
	/// The object name "Popup" is the key MonoPull pools it under.
	/// </summary>
	static void Game () {
		Transform canvas = Canvas ();
		Transform prefabs = Prefabs ();
		var main = Add<MainConroller> ("MainConroller");
		main.player = Add<PlayerController> ("Player");
		main.player.step_snd = main.player.gameObject.AddComponent<AudioSource> ();
		main.pull = Add<MonoPull> ("MonoPull");
		var popup = Add<InGamePopup> ("Popup", prefabs);
		popup.text = Add<Text> ("Text", popup);
		main.pull.prefabs = new[] { popup.gameObject };
		main.spawn_controller = Add<BotController> ("BotController");
		main.spawn_controller.prefab = Npc ("Enemy", prefabs, 50, 10, true);
		var points = Add<MissionPoints> ("MissionPoints");
		// Points "1" to "3" at z 30, 60 and 90; BotController.Init spawns at consecutive keys from
		// "1", so these give three bots.
		for (int i = 1; i <= 3; i++)
			Go (i.ToString (), points).transform.position = new Vector3 (0, 0, 30 * i);
		main.task_controller = Add<TaskController> ("TaskController");
		MissionBox box = main.task_controller.box = Add<MissionBox> ("MissionBox", canvas);
		box.task = Add<Text> ("Task", box);
		box.progress = Add<Text> ("Progress", box);
		main.ally_controller = Add<AllyController> ("AllyController");
		Go ("Ally", main.ally_controller).transform.position = new Vector3 (5, 0, 5);
		// Two Images that stay as they are, then a dot for each bot, NPC and ally.
		main.radar = Add<Radar> ("Radar", canvas);
		main.radar.gameObject.AddComponent<Image> ();
		for (int i = 0; i < 10; i++)
			Add<Image> ("Dot", main.radar);
		main.popup = Add<PopupInfo> ("PopupInfo", canvas);
		main.popup.text = Add<Text> ("Text", main.popup);
		// The popup panel, tutorial, win and lose screens start hidden until activated.
		main.popup.gameObject.SetActive (false);
		main.gold = Add<Text> ("Gold", canvas);
		var tutorial = Add<TutorialController> ("Tutorial", canvas);
		Btn ("Close", tutorial, tutorial.Close);
		main.tutorialObj = tutorial.gameObject;
		main.tutorialObj.SetActive (false);
		main.win_screen = Add<WinScreen> ("WinScreen", canvas);
		main.win_screen.reward = Add<Text> ("Reward", main.win_screen);
		Btn ("Next", main.win_screen, main.NextLevel);
		Btn ("Menu", main.win_screen, main.Menu);
		main.win_screen.gameObject.SetActive (false);
		main.lose_screen = Go ("LoseScreen", canvas);
		main.lose_screen.SetActive (false);
		// The stick is the rig's only child, so ShowStick(false) makes GameObject.Find("Stick")
		// return null.
		Go ("Stick", Add<MobileControlRig> ("MobileControlRig", canvas));
		Go ("event", Add<Sounder> ("Sounder")).AddComponent<AudioSource> ();
		AddLoading (canvas);
		// Neutral and Friend are scene objects outside BotController's list, so shooting never
		// reaches them.
		Npc ("Neutral", null, 20, 5, false).transform.position = new Vector3 (10, 0, 0);
		Npc ("Friend", null, 0, 0, false).transform.position = new Vector3 (-10, 0, 0);
		Btn ("Pause", canvas, main.Pause);
		// Wrapped in a lambda so the call fits UnityAction, which takes nothing and returns
		// nothing.
		Btn ("Resume", canvas, () => main.Play ());
		Btn ("Restart", canvas, main.Restart);
		Btn ("Menu", canvas, main.Menu);
	}

	// The canvas root, on Unity's UI layer.
	static Transform Canvas () {
		GameObject canvas = Go ("Canvas");
		// Go copies the parent's layer, so everything added under the canvas is on layer 5 too.
		canvas.layer = 5;
		return canvas.transform;
	}

	// Prefab originals sit under an inactive root, so that they are not part of the scene.
	static Transform Prefabs () {
		GameObject prefabs = Go ("Prefabs");
		prefabs.SetActive (false);
		return prefabs.transform;
	}

	static void AddLoading (Transform canvas) {
		var loading = Add<Loading> ("Loading", canvas);
		loading.Back = Go ("Back", loading);
		loading.Progress = Add<Slider> ("Progress", loading.Back.transform);
		loading.Back.SetActive (false);
	}

	/// <summary>
	/// The layer is copied only with a parent; of the types passed, only RectTransform is used.
	/// </summary>
	static GameObject Go (string name, Component parent = null, params Type[] components) {
		var go = new GameObject (name, components);
		if (parent) {
			go.transform.SetParent (parent.transform);
			go.layer = parent.gameObject.layer;
		}
		return go;
	}

	static T Add<T> (string name, Component parent = null) where T : Component {
		return Go (name, parent).AddComponent<T> ();
	}

	static Button Btn (string name, Component parent, UnityAction click) {
		var button = Add<Button> (name, parent);
		button.onClick.AddListener (click);
		return button;
	}

	static NPCBehaviour Npc (string name, Component parent, int reward, int damage, bool agressive) {
		var npc = Add<NPCBehaviour> (name, parent);
		npc.reward = reward;
		npc.damage = damage;
		npc.agressive = agressive;
		return npc;
	}
}
