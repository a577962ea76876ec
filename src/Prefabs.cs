using UnityEngine;

/// <summary>
/// The windows and effects that the game opens, set on GameManager in the scene.
/// </summary>
[System.Serializable]
public class Prefabs {
	
	public GameObject windowLevelSelection;
	public GameObject windowVictory;
	public GameObject windowDefeat;
	public GameObject windowPreClose;
	public GameObject fxCrash;
}
