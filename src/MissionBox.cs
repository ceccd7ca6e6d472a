/*
 * Shows a mission's text and a "now/req" progress line under a fixed prefix. HideProgress clears
 * that line to an empty string.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionBox : MonoBehaviour {
	public Text task;
	public Text progress;

	
	public void SetText(string text)
	{
		task.text = text;
	}
	public void SetProgress(int now, int req)
	{
		progress.text = string.Format ("完成: {0}/{1}", now.ToString (), req.ToString ());
	}
	public void HideProgress()
	{
		progress.text = string.Empty;
	}
}
