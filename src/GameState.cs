using System;

/// <summary>
/// One state of the game. GameManager sets what runs on entering and on leaving it.
/// </summary>
public class GameState {
	
	public string name;
	public Action onEnter;
	public Action onExit;
	
	public GameState(string name)
	{
		this.name = name;
	}
}
