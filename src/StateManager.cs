using System.Collections.Generic;

/// <summary>
/// A stack of game states; the top one is current.
/// </summary>
public class StateManager {
	
	private List<GameState> states = new List<GameState>();
	
	public void PushState(GameState state)
	{
		states.Add(state);
		if(state.onEnter != null)
		{
			state.onEnter();
		}
	}
	
	public void PopState()
	{
		if(states.Count == 0)
		{
			return;
		}
		GameState state = states[states.Count - 1];
		states.RemoveAt(states.Count - 1);
		if(state.onExit != null)
		{
			state.onExit();
		}
	}
	
	/// <summary>
	/// Null when no state is pushed, as in the menus.
	/// </summary>
	public GameState GetCurrentState()
	{
		return states.Count > 0 ? states[states.Count - 1] : null;
	}
	
	/// <summary>
	/// Empties the stack without running what leaving each state runs.
	/// </summary>
	public void ClearStates()
	{
		states.Clear();
	}
}
