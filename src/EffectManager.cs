using UnityEngine;

public class EffectManager {
	
	/// <summary>
	/// Plays a copy of the effect at the position, without a parent, so it stays where it was
	/// played.
	/// </summary>
	public static void PlayUnparentedEffect(GameObject effectPrefab, Vector3 position)
	{
		Object.Instantiate(effectPrefab, position, Quaternion.identity);
	}
}
