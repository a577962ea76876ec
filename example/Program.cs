/*
 * Plays one scripted round on the host and prints a status line after each step. It registers the
 * scene builders, loads the main menu and clicks through to level 1. It then steps frames until
 * the taxi's intro ends, holds the up arrow until the action phase ends, and returns 0 only after
 * a victory.
 */
using UnityEngine;

/// <summary>
/// Plays one round the way the engine runs the game: the main menu, level 1's intro, driving to the
/// goal, the victory and the next level.
/// </summary>
public static class Program {
	
	public static int Main()
	{
		Scenes.Register();
		Application.LoadLevel("MainMenu");
		Show("main menu");
		// One frame runs first, so the new scene's scripts get Start before their buttons are
		// clicked.
		Host.Step();
		Scenes.Click(Scenes.Find<ButtonAccept>());
		Show("level selection opened");
		Host.Step();
		foreach(ButtonPlay play in Object.FindObjectsOfType(typeof(ButtonPlay)))
		{
			if(play.levelIndex == 1)
			{
				Scenes.Click(play);
			}
		}
		Show("level 1 loaded");
		
		Vehicle taxi = Scenes.Find<Vehicle>();
		// Each of the two loops also stops at a frame limit.
		for(int frame = 1; taxi.animSate != AnimState.normal && frame < 1000; frame++)
		{
			Scenes.Step();
			if(frame % 50 == 0)
			{
				Show("intro, " + taxi.animSate);
			}
		}
		Show("intro over");
		
		GameManager manager = Singleton<GameManager>.Instance;
		// This wait needs the action phase to be current, because GameManager's clock advances
		// only in that phase.
		while(manager.GetElapsedTime() < 6.51f)
		{
			Scenes.Step();
		}
		Host.Hold(KeyCode.UpArrow);
		for(int frame = 1; manager.stateManager.GetCurrentState() == manager.gameStates.actionPhase && frame < 3000; frame++)
		{
			Scenes.Step();
			if(frame % 50 == 0)
			{
				Show("driving");
			}
		}
		Host.Release(KeyCode.UpArrow);
		Show("round over");
		// If the driving loop ran out its 3000 frames while still in the action phase, the state
		// is not victory, and the result is 1.
		if(manager.stateManager.GetCurrentState() != manager.gameStates.victory)
		{
			return 1;
		}
		
		Host.Step();
		Scenes.Click(Scenes.Find<ButtonNextLevel>());
		Show("next level");
		return 0;
	}
	
	private static void Show(string step)
	{
		GameManager manager = Singleton<GameManager>.Instance;
		GameState state = manager.stateManager.GetCurrentState();
		GameObject taxi = GameObject.FindGameObjectWithTag("VEHICLE");
		// The medals print as one digit per level, so a fresh save shows twenty zeros. The state
		// shows as none while the stack is empty.
		System.Console.WriteLine("== " + step + ": scene " + Application.loadedLevelName
			+ ", state " + (state == null ? "none" : state.name)
			+ ", clock " + manager.GetElapsedTime().ToString("F2", System.Globalization.CultureInfo.InvariantCulture)
			+ ", taxi " + (taxi == null ? "-" : taxi.transform.position.ToString())
			+ ", medals of levels 1 to 20 " + string.Join("", PlayerInfo.levelScore)
			+ ", unlocked level " + PlayerInfo.currentUnlockedLevel);
	}
}
