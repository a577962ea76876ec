using UnityEngine;

/// <summary>
/// The player's saved choices and progress, kept in PlayerPrefs and loaded before any script reads
/// them.
/// </summary>
public static class PlayerInfo {
	
	public const int LEVEL_COUNT = 20;
	
	public static bool musicOn = true;
	public static bool soundOn = true;
	public static int currentUnlockedLevel = 1;
	/// <summary>
	/// Medals won in each level, 0 to 3; index 0 is level 1.
	/// </summary>
	public static int[] levelScore = new int[LEVEL_COUNT];
	
	static PlayerInfo()
	{
		LoadValues();
	}
	
	public static void SaveValues()
	{
		PlayerPrefs.SetInt("musicOn", musicOn ? 1 : 0);
		PlayerPrefs.SetInt("soundOn", soundOn ? 1 : 0);
		PlayerPrefs.SetInt("currentUnlockedLevel", currentUnlockedLevel);
		for(int i = 0; i < LEVEL_COUNT; i++)
		{
			PlayerPrefs.SetInt("levelScore" + i, levelScore[i]);
		}
		PlayerPrefs.Save();
	}
	
	public static void LoadValues()
	{
		musicOn = PlayerPrefs.GetInt("musicOn", 1) == 1;
		soundOn = PlayerPrefs.GetInt("soundOn", 1) == 1;
		currentUnlockedLevel = PlayerPrefs.GetInt("currentUnlockedLevel", 1);
		for(int i = 0; i < LEVEL_COUNT; i++)
		{
			levelScore[i] = PlayerPrefs.GetInt("levelScore" + i, 0);
		}
	}
}
