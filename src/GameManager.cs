using UnityEngine;

/// <summary>
/// Kept across scenes: the level clock, the stack of game states, the driving input and the
/// windows the game opens.
/// </summary>
public class GameManager : Singleton<GameManager> {
	
	/// <summary>
	/// The steering that Left (+) or Right (-) gives while held.
	/// </summary>
	private const float WHEEL_ROTATION = 200f;
	
	public Prefabs prefabs = new Prefabs();
	public StateManager stateManager = new StateManager();
	public GameStates gameStates = new GameStates();
	
	public int currentLevelIndex = 1;
	public int currentVehicleIndex = 0;
	public int currentGear = 0;
	public float musicVolume = 1f;
	public float soundVolume = 1f;
	public bool skipNextAd = false;
	public bool accelerating = false;
	public bool reversing = false;
	public float acumWheelRotation = 0f;
	
	/// <summary>
	/// A victory under the first time wins 3 medals, under the second 2, else 1.
	/// </summary>
	public float threeMedalsTime = 30f;
	public float twoMedalsTime = 60f;
	
	private float elapsedTime = 0f;
	
	protected override void Awake()
	{
		base.Awake();
		PlayerInfo.LoadValues();
		musicVolume = PlayerInfo.musicOn ? 1 : 0;
		soundVolume = PlayerInfo.soundOn ? 1 : 0;
		NGUITools.soundVolume = soundVolume;
		
		gameStates.pause.onExit = ResumeTime;
		gameStates.defeat.onEnter = OpenDefeatWindow;
		gameStates.victory.onEnter = SaveVictory;
	}
	
	void Update()
	{
		// The level clock runs in the action phase only.
		if(stateManager.GetCurrentState() == gameStates.actionPhase)
		{
			elapsedTime += Time.deltaTime;
		}
		
		accelerating = Input.GetKey(KeyCode.UpArrow) && currentGear == 0;
		reversing = Input.GetKey(KeyCode.UpArrow) && currentGear == 1;
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			acumWheelRotation = WHEEL_ROTATION;
		}
		else if(Input.GetKey(KeyCode.RightArrow))
		{
			acumWheelRotation = -WHEEL_ROTATION;
		}
		else
		{
			acumWheelRotation = 0;
		}
		
		// The back key asks before quitting, pausing the game meanwhile.
		if(Input.GetKeyDown(KeyCode.Escape) && stateManager.GetCurrentState() != gameStates.pause)
		{
			Time.timeScale = 0;
			stateManager.PushState(gameStates.pause);
			Instantiate(prefabs.windowPreClose);
		}
	}
	
	public float GetElapsedTime()
	{
		return elapsedTime;
	}
	
	public void SetElapsedTime(float time)
	{
		elapsedTime = time;
	}
	
	public void LoadLevel(int levelIndex)
	{
		currentLevelIndex = levelIndex;
		elapsedTime = 0;
		stateManager.ClearStates();
		stateManager.PushState(gameStates.actionPhase);
		Application.LoadLevel("Level" + levelIndex);
	}
	
	/// <summary>
	/// The level selection.
	/// </summary>
	public void BackToMenu()
	{
		LoadMenuScene("Menu");
	}
	
	public void BackToMainMenu()
	{
		LoadMenuScene("MainMenu");
	}
	
	private void LoadMenuScene(string sceneName)
	{
		stateManager.ClearStates();
		Time.timeScale = 1f;
		Application.LoadLevel(sceneName);
	}
	
	private void ResumeTime()
	{
		Time.timeScale = 1f;
	}
	
	private void OpenDefeatWindow()
	{
		Instantiate(prefabs.windowDefeat);
	}
	
	/// <summary>
	/// Keeps the better medals, unlocks the next level and makes it the current one.
	/// </summary>
	private void SaveVictory()
	{
		int medals = 1;
		if(elapsedTime < threeMedalsTime)
		{
			medals = 3;
		}
		else if(elapsedTime < twoMedalsTime)
		{
			medals = 2;
		}
		if(medals > PlayerInfo.levelScore[currentLevelIndex - 1])
		{
			PlayerInfo.levelScore[currentLevelIndex - 1] = medals;
		}
		PlayerInfo.currentUnlockedLevel = Mathf.Max(PlayerInfo.currentUnlockedLevel, Mathf.Min(currentLevelIndex + 1, PlayerInfo.LEVEL_COUNT));
		PlayerInfo.SaveValues();
		currentLevelIndex++;
		Instantiate(prefabs.windowVictory);
	}
}
