/*
 * Drives the main menu, credits, level selection and pause windows by pressing their buttons, and
 * checks what follows: which windows exist, which scene is loaded, the time scale and game state,
 * logged events and URLs, and the music and sound settings. Each test starts from the state
 * GameTest sets up and looks objects up by name or type through its helpers. The music and sound
 * tests call NewStart in the middle, so their second half checks that the switched-off setting
 * survives a rebuilt GameManager and SoundManager.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The menus: windows opened from prefabs, clicks sent as the engine sends them.
/// </summary>
public class MenuTests : GameTest {
	
	[Fact]
	public void AcceptOpensTheLevelSelectionAndClosesItsWindow()
	{
		ButtonAccept accept = Find<ButtonAccept>();
		Scenes.Click(accept);
		// Unity's overloaded == treats a destroyed object as null, which is why this compares with
		// == instead of using Assert.Null.
		Assert.True(accept.parentWindow == null);
		Assert.Equal("WindowLevelSelection(Clone)", Find<ButtonPlay>().parentWindow.name);
	}
	
	[Fact]
	public void NextAndBackSwapTheirWindow()
	{
		Press("Credits");
		Assert.Null(Named("WindowMainMenu(Clone)"));
		Assert.NotNull(Named("WindowCredits(Clone)"));
		Press("Back");
		Assert.Null(Named("WindowCredits(Clone)"));
		Assert.NotNull(Named("WindowMainMenu(Clone)"));
	}
	
	[Fact]
	public void RatePopupOpensTheStoreOrCloses()
	{
		Press("Credits");
		Press("RateUs");
		Press("No");
		Assert.True(Logged("event Rate Screen / No"));
		Assert.Null(Named("PopupRateMe(Clone)"));
		// The popup was closed by "No", so a fresh one is made from the prefab Scenes holds before
		// "Yes" can be pressed.
		Object.Instantiate(Scenes.popupRateMe);
		Press("Yes");
		Assert.True(Logged("event Rate Screen / Yes"));
		// Only the prefix is fixed; any id after it passes.
		Assert.Contains(Host.log, line => line.StartsWith("OpenURL market://details?id="));
		Assert.Null(Named("PopupRateMe(Clone)"));
	}
	
	[Fact]
	public void PreCloseWindowResumesTheLevelOrQuits()
	{
		StartLevel(1);
		// Each round reopens the pause window with Escape, and both choices must leave timeScale
		// at 1 and the state back in actionPhase.
		foreach(string choice in new[] { "Resume", "Rate" })
		{
			Tap(KeyCode.Escape);
			Assert.Equal(0, Time.timeScale);
			Assert.Same(manager.gameStates.pause, State);
			Press(choice);
			Assert.Equal(1, Time.timeScale);
			Assert.Same(manager.gameStates.actionPhase, State);
			Assert.Null(Named("WindowPreClose(Clone)"));
		}
		Assert.True(Logged("event Backpage button click / No (Resume)"));
		// Two Escapes in a row must still leave exactly one pre-close window.
		Tap(KeyCode.Escape);
		Tap(KeyCode.Escape);
		Assert.Single(All("WindowPreClose(Clone)"));
		Press("Quit");
		Assert.True(Logged("event Backpage button click / Yes (Quit)"));
		Assert.True(Logged("Quit"));
	}
	
	[Fact]
	public void LinkAndSceneButtonsOpenTheirTarget()
	{
		Press("Credits");
		Press("Website");
		Assert.True(Logged("OpenURL http://localhost/taxi"));
		Press("Back");
		Press("Levels");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.NotNull(Named("WindowLevelSelection(Clone)"));
	}
	
	[Fact]
	public void MusicSwitchesOffAndOnAndANewStartReadsItBack()
	{
		AudioSource music = MusicSource();
		Press("MusicButton");
		// The volumes are read only after one Host.Step.
		Host.Step();
		Assert.Equal(0, manager.musicVolume);
		Assert.Equal(0, music.volume);
		Assert.True(Find<ButtonMusic>().spriteOff.gameObject.activeInHierarchy);
		Assert.False(Find<ButtonMusic>().spriteOn.gameObject.activeInHierarchy);
		
		NewStart();
		music = MusicSource();
		// NewStart has just set musicOn to true, so false here can only have come from what was
		// saved before the restart.
		Assert.False(PlayerInfo.musicOn);
		Assert.Equal(0, music.volume);
		Assert.True(Find<ButtonMusic>().spriteOff.gameObject.activeInHierarchy);
		Press("MusicButton");
		Host.Step();
		Assert.Equal(1, music.volume);
		Assert.True(Find<ButtonMusic>().spriteOn.gameObject.activeInHierarchy);
	}
	
	[Fact]
	public void SoundSwitchesOffAndOnAndANewStartReadsItBack()
	{
		Press("SoundButton");
		SoundManager.Instance.PlaySound("sfx_crash");
		// After switching sound off, the logged play line ends in 0. After switching it on again,
		// it ends in 1.
		Assert.True(Logged("play sfx_crash at 0"));
		Assert.Equal(0, NGUITools.soundVolume);
		Assert.True(Find<ButtonSound>().spriteOff.gameObject.activeInHierarchy);
		
		NewStart();
		Assert.Equal(0, manager.soundVolume);
		Assert.Equal(0, NGUITools.soundVolume);
		Assert.True(Find<ButtonSound>().spriteOff.gameObject.activeInHierarchy);
		Press("SoundButton");
		SoundManager.Instance.PlaySound("sfx_crash");
		Assert.True(Logged("play sfx_crash at 1"));
		Assert.Equal(1, NGUITools.soundVolume);
		Assert.True(Find<ButtonSound>().spriteOn.gameObject.activeInHierarchy);
	}
	
	private static AudioSource MusicSource()
	{
		// Single fails the test if no child source, or more than one, holds the music clip.
		return SoundManager.Instance.gameObject.GetComponentsInChildren<AudioSource>().Single(s => s.clip == SoundManager.Instance.music);
	}
	
	/// <summary>
	/// The game starts again with what was saved: the managers are made anew and PlayerInfo forgets
	/// what it held.
	/// </summary>
	private void NewStart()
	{
		Object.Destroy(manager.gameObject);
		Object.Destroy(SoundManager.Instance.gameObject);
		// Both flags are set to true so that any false read after the reload comes from saved data
		// and not from memory.
		PlayerInfo.musicOn = PlayerInfo.soundOn = true;
		Application.LoadLevel("MainMenu");
		Host.Step();
		// The old manager was destroyed, so the field is read again from the singleton after the
		// reload step.
		manager = Singleton<GameManager>.Instance;
	}
	
	[Fact]
	public void LevelButtonsShowLocksAndMedalsAndLoadOnlyUnlockedLevels()
	{
		// Level 2 is the highest unlocked level. Level 1 with score 2 shows two full medals and
		// one empty one. Level 2 has no score, so its medals show empty. Level 3 is locked, so its
		// medals are hidden.
		PlayerInfo.currentUnlockedLevel = 2;
		PlayerInfo.levelScore[0] = 2;
		Press("Play");
		Host.Step();
		ButtonPlay[] buttons = (ButtonPlay[])Object.FindObjectsOfType(typeof(ButtonPlay));
		ButtonPlay first = buttons.Single(b => b.levelIndex == 1);
		ButtonPlay second = buttons.Single(b => b.levelIndex == 2);
		ButtonPlay third = buttons.Single(b => b.levelIndex == 3);
		Assert.Equal(new[] { "medalSmall", "medalSmall", "medalSmallEmpty" },
			new[] { first.medalSprite01.spriteName, first.medalSprite02.spriteName, first.medalSprite03.spriteName });
		Assert.False(first.lockedSprite.activeInHierarchy);
		Assert.Equal("medalSmallEmpty", second.medalSprite01.spriteName);
		Assert.True(second.medalSprite01.gameObject.activeInHierarchy);
		Assert.True(third.lockedSprite.activeInHierarchy);
		Assert.False(third.medalSprite01.gameObject.activeInHierarchy);
		
		// The locked level leaves the scene and the window unchanged. The unlocked one loads
		// Level2.
		Scenes.Click(third);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(Named("WindowLevelSelection(Clone)"));
		Scenes.Click(second);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Null(Named("WindowLevelSelection(Clone)"));
	}
	
	[Fact]
	public void ScrollButtonsTurnPagesBetweenTheFirstAndTheLast()
	{
		Transform camera = Find<CustomDragCamera>().transform;
		Press("PreviousVehicle");
		Assert.Equal(0, camera.position.x);
		Press("NextVehicle");
		Press("NextVehicle");
		Assert.Equal(10, camera.position.x);
		Press("PreviousVehicle");
		Assert.Equal(0, camera.position.x);
		
		Press("Play");
		Transform panel = Find<CustomDragPanel>().transform;
		// At 10 per page, five presses would reach -50, so ending at -30 shows the panel stops at
		// its last page. The 3-place precision allows for float drift.
		for(int i = 0; i < 5; i++)
		{
			Press("NextPage");
		}
		Assert.Equal(-30, panel.position.x, 3);
		Press("PreviousPage");
		Assert.Equal(-20, panel.position.x, 3);
	}
	
	[Fact]
	public void SelectVehicleRecordsTheChoice()
	{
		Press("SelectVehicle1");
		Assert.Equal(1, manager.currentVehicleIndex);
	}
	
	[Fact]
	public void BackToMainMenuLoadsTheMainMenu()
	{
		Press("Play");
		Press("Back");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(Named("WindowMainMenu(Clone)"));
	}
}
