using UnityEngine;

/// <summary>
/// A bot or NPC: the radar colours it by damage and agressive, and a kill pays its reward.
/// </summary>
public class NPCBehaviour : MonoBehaviour {
	public int reward;
	public int damage;
	public bool agressive;
}
