using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game anew for each test the way the example does: the main menu scene, with
/// GameManager, SoundManager and their prefabs.
/// </summary>
public abstract class GameTest {
	
	protected GameManager manager;
	
	protected GameTest()
	{
		Host.Reset();
		Scenes.Register();
		Application.LoadLevel("MainMenu");
		Host.Step();
		manager = Singleton<GameManager>.Instance;
	}
	
	protected GameState State => manager.stateManager.GetCurrentState();
	
	protected static T Find<T>() where T : UnityEngine.Object => Scenes.Find<T>();
	
	protected static GameObject[] All(string name) => ((GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject))).Where(g => g.name == name).ToArray();
	
	protected static GameObject Named(string name) => All(name).FirstOrDefault();
	
	protected static void Press(string name) => Named(name).SendMessage("OnClick");
	
	protected static bool Logged(string line) => Host.log.Contains(line);
	
	protected static void Tap(KeyCode key)
	{
		Host.Hold(key);
		Host.Step();
		Host.Release(key);
	}
	
	protected void StartLevel(int level)
	{
		manager.LoadLevel(level);
		Scenes.Step();
	}
	
	protected static void StepWhile(Func<bool> condition)
	{
		for(int i = 0; i < 2000 && condition(); i++)
		{
			Scenes.Step();
		}
	}
	
	/// <summary>
	/// A scene of its own for objects that a test builds; the kept managers stay.
	/// </summary>
	protected static void EmptyScene()
	{
		Host.AddLevel("Test", () => { });
		Application.LoadLevel("Test");
	}
}
