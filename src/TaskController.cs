/*
 * SetTask sets a kill-every-bot task sized by the bots spawned so far and fills the mission box;
 * Init counts each bot death into the box and raises OnComplete when the count reaches that size.
 */
using UnityEngine;
using System;

public class TaskController : MonoBehaviour {
	public class Task {
		public string text;
		public int required;
		public int reward;
	}

	public MissionBox box;
	public Task Current_task;
	public event Action OnComplete;
	int killed;

	/// <summary>
	/// Every spawned bot must be killed; the reward grows with the level.
	/// </summary>
	public void SetTask (int level) {
		// Level 3 gives 100 × 4 = 400; the bots must already be spawned.
		Current_task = new Task {
			text = "消灭所有敌人",
			required = BotController.Instance.GetSpawnedObjects ().Count,
			reward = 100 * (level + 1)
		};
		box.SetText (Current_task.text);
		box.SetProgress (0, Current_task.required);
	}

	public void Init () {
		BotController.Instance.OnDeath += bot => {
			killed++;
			box.SetProgress (killed, Current_task.required);
			if (killed == Current_task.required) {
				box.HideProgress ();
				if (OnComplete != null)
					OnComplete ();
			}
		};
	}
}
