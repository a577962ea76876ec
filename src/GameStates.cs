/// <summary>
/// The four game states, one set per GameManager; StateManager and its callers compare them by
/// reference.
/// </summary>
public class GameStates {
	
	public GameState actionPhase = new GameState("actionPhase");
	public GameState pause = new GameState("pause");
	public GameState defeat = new GameState("defeat");
	public GameState victory = new GameState("victory");
}
