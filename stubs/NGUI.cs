// Stand-in for the NGUI UI plug-in: only the sprite name and the UI sound volume that the game
// sets. NGUI's own click delivery is the host's SendMessage("OnClick").
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public static class NGUITools
{
	public static float soundVolume = 1f;
}
