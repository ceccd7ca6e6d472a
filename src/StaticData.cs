using UnityEngine;

/// <summary>
/// Progress that the menu and game scenes share, kept in PlayerPrefs.
/// </summary>
public static class StaticData {
	public const int MaxLevel = 30;
	public static int MissionLevel = 1;
	public static int HigestLevel = 1;
	public static int PlayerLevel = 1;
	public static int Experience;
	public static int GoldCurrent;
	public static bool TutorialCompleted;
	public static bool Loaded;

	/// <summary>
	/// Reads PlayerPrefs once per run; a later call keeps the values in memory, such as a level
	/// picked in the menu.
	/// </summary>
	public static void Init () {
		if (Loaded)
			return;
		Loaded = true;
		MissionLevel = PlayerPrefs.GetInt ("MissionLevel", 1);
		HigestLevel = PlayerPrefs.GetInt ("HigestLevel", 1);
		PlayerLevel = PlayerPrefs.GetInt ("PlayerLevel", 1);
		Experience = PlayerPrefs.GetInt ("Experience", 0);
		GoldCurrent = PlayerPrefs.GetInt ("GoldCurrent", 0);
		TutorialCompleted = PlayerPrefs.GetInt ("TutorialCompleted", 0) == 1;
	}

	public static void Save () {
		PlayerPrefs.SetInt ("MissionLevel", MissionLevel);
		PlayerPrefs.SetInt ("HigestLevel", HigestLevel);
		PlayerPrefs.SetInt ("PlayerLevel", PlayerLevel);
		PlayerPrefs.SetInt ("Experience", Experience);
		PlayerPrefs.SetInt ("GoldCurrent", GoldCurrent);
		PlayerPrefs.SetInt ("TutorialCompleted", TutorialCompleted ? 1 : 0);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Each player level needs PlayerLevel * 100 experience to reach the next; one gain may pass
	/// several levels.
	/// </summary>
	public static void AddExp (int exp) {
		Experience += exp;
		while (Experience >= PlayerLevel * 100) {
			Experience -= PlayerLevel * 100;
			PlayerLevel++;
		}
	}

	public static void AddGold (int gold) {
		GoldCurrent += gold;
	}
}
