/*
 * Builds each scene in code for the host and stands in for the physics engine's trigger events.
 * Register maps the main menu, the level selection and the twenty level names to builder methods.
 * Each builder makes its root objects inactive through Make, fills in their fields, then calls
 * Wake, so Awake runs with every field already set. The first main menu also builds GameManager
 * and SoundManager with the window prefabs, which the static fields keep for later scenes. Level
 * records its triggers with a reach, and Step checks the taxi against each one after every frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The host's part of the game's scenes: builds in code the objects each scene holds, as the engine
/// would load them, and sends the trigger messages when the taxi comes within a trigger's reach.
/// </summary>
public static class Scenes {
	
	/// <summary>
	/// These window prefabs are made once by Managers and read by later scenes; for example, each
	/// level's pause button reads windowPause.
	/// </summary>
	public static GameObject windowMainMenu;
	public static GameObject windowCredits;
	public static GameObject popupRateMe;
	public static GameObject windowPause;
	
	/// <summary>
	/// The level's triggers, each with the distance at which the taxi is inside it.
	/// </summary>
	private static Dictionary<GameObject, float> triggers = new Dictionary<GameObject, float>();
	/// <summary>
	/// Holds the triggers that currently contain the taxi. A message goes out only when a trigger's
	/// new distance check disagrees with this set.
	/// </summary>
	private static HashSet<GameObject> inside = new HashSet<GameObject>();
	/// <summary>
	/// Parentless objects made since the last Wake; they are still inactive.
	/// </summary>
	private static List<GameObject> roots = new List<GameObject>();
	
	public static void Register()
	{
		Host.AddLevel("MainMenu", MainMenu);
		Host.AddLevel("Menu", Menu);
		// Every level name maps to the same builder, so Level1 to Level20 share one layout.
		// GameManager.LoadLevel picks the name from the level index.
		for(int i = 1; i <= PlayerInfo.LEVEL_COUNT; i++)
		{
			Host.AddLevel("Level" + i, Level);
		}
	}
	
	/// <summary>
	/// A new object at a world position. Roots wait inactive until Wake, so that every field is set
	/// before Awake runs, as when the engine loads a scene.
	/// </summary>
	public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		// A child stays active and waits on its inactive root. Its position is set after
		// parenting, so it is a world position.
		if(parent != null)
		{
			g.transform.parent = parent.transform;
		}
		else
		{
			g.SetActive(false);
			roots.Add(g);
		}
		g.transform.position = new Vector3(x, y, z);
		return g;
	}
	
	public static void Wake()
	{
		foreach(GameObject g in roots)
		{
			g.SetActive(true);
		}
		// Clearing the list keeps a later Wake from touching objects of an earlier build.
		roots.Clear();
	}
	
	public static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType(typeof(T)) as T;
	}
	
	public static void Click(Component button)
	{
		// Delivers the click to every script on the button's object that handles OnClick.
		button.gameObject.SendMessage("OnClick");
	}
	
	/// <summary>
	/// Steps frames; after each, the taxi entering or leaving a trigger sends OnTriggerEnter or
	/// OnTriggerExit both ways, as the engine's physics would.
	/// </summary>
	public static void Step(int frames = 1)
	{
		for(int i = 0; i < frames; i++)
		{
			Host.Step();
			GameObject taxi = GameObject.FindGameObjectWithTag("VEHICLE");
			// The menus have no taxi, so their frames skip the trigger checks.
			if(taxi == null)
			{
				continue;
			}
			// Loops over a copy of the keys, because a message handler may change the dictionary,
			// and changing it during enumeration would throw.
			foreach(GameObject trigger in new List<GameObject>(triggers.Keys))
			{
				if(trigger == null)
				{
					continue;
				}
				Vector3 offset = trigger.transform.position - taxi.transform.position;
				// Only the horizontal distance counts, and an inactive trigger counts as far away,
				// so deactivating a trigger sends OnTriggerExit. For example, the checkpoint at z
				// 30 has reach 2: a taxi at z 28.5 is 1.5 away and enters, while at z 32 it is
				// exactly 2 away and leaves.
				bool near = trigger.activeInHierarchy && new Vector3(offset.x, 0, offset.z).magnitude < triggers[trigger];
				if(near != inside.Contains(trigger))
				{
					string message = near ? "OnTriggerEnter" : "OnTriggerExit";
					if(near)
					{
						inside.Add(trigger);
					}
					else
					{
						inside.Remove(trigger);
					}
					// The taxi gets the trigger's collider once. The trigger gets one message for
					// each BoxCollider in the taxi's hierarchy, such as the one on Body.
					taxi.SendMessage(message, trigger.collider);
					foreach(BoxCollider c in taxi.GetComponentsInChildren<BoxCollider>())
					{
						trigger.SendMessage(message, c);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The first scene: GameManager and SoundManager with their prefabs, the main menu window and
	/// the vehicle choice.
	/// </summary>
	private static void MainMenu()
	{
		// GameManager survives scene loads, so a return to the main menu skips Managers and keeps
		// the prefabs from the first build.
		if(Find<GameManager>() == null)
		{
			Managers();
		}
		CustomDragCamera vehicles = MainCamera(0, 0, -10).AddComponent<CustomDragCamera>();
		vehicles.pageCount = 2;
		ScrollCamera("NextVehicle", vehicles, 1);
		ScrollCamera("PreviousVehicle", vehicles, -1);
		for(int i = 0; i < 2; i++)
		{
			// The two vehicles sit 10 apart in x, matching the camera's default page width of 10,
			// so each page shows one vehicle.
			Make("SelectVehicle" + i, null, 10 * i).AddComponent<ButtonSelectVehicle>().vehicleIndex = i;
		}
		Wake();
		Object.Instantiate(windowMainMenu);
	}
	
	private static void Menu()
	{
		MainCamera(0, 0, -10);
		Wake();
		// This needs GameManager from an earlier main menu; without it, Instance makes a bare one
		// whose prefabs are unset.
		Object.Instantiate(Singleton<GameManager>.Instance.prefabs.windowLevelSelection);
	}
	
	private static void Managers()
	{
		windowMainMenu = Window("WindowMainMenu");
		windowCredits = Window("WindowCredits");
		popupRateMe = Window("PopupRateMe");
		windowPause = Window("WindowPause");
		// The windows are prefabs, and their buttons below are children, so each copy brings its
		// buttons along.
		GameObject preClose = Window("WindowPreClose");
		GameObject victory = Window("WindowVictory");
		GameObject defeat = Window("WindowDefeat");
		GameObject levels = Window("WindowLevelSelection");
		
		Button<ButtonAccept>(windowMainMenu, "Play").parentWindow = windowMainMenu;
		ButtonMusic music = Button<ButtonMusic>(windowMainMenu, "MusicButton");
		music.spriteOn = Sprite(music.gameObject, "musicOn");
		music.spriteOff = Sprite(music.gameObject, "musicOff");
		ButtonSound sound = Button<ButtonSound>(windowMainMenu, "SoundButton");
		sound.spriteOn = Sprite(sound.gameObject, "soundOn");
		sound.spriteOff = Sprite(sound.gameObject, "soundOff");
		ButtonNext credits = Button<ButtonNext>(windowMainMenu, "Credits");
		credits.parentWindow = windowMainMenu;
		credits.nextWindow = windowCredits;
		Button<ButtonOpenScene>(windowMainMenu, "Levels").sceneName = "Menu";
		
		ButtonBack back = Button<ButtonBack>(windowCredits, "Back");
		back.parentWindow = windowCredits;
		back.backWindow = windowMainMenu;
		ButtonNext rate = Button<ButtonNext>(windowCredits, "RateUs");
		rate.parentWindow = windowCredits;
		rate.nextWindow = popupRateMe;
		Button<ButtonOpenLink>(windowCredits, "Website").link = "http://localhost/taxi";
		
		Button<ButtonRateMe>(popupRateMe, "Yes").parentWindow = popupRateMe;
		Button<ButtonCloseWindow>(popupRateMe, "No").parentWindow = popupRateMe;
		Button<ButtonNext>(preClose, "Quit").parentWindow = preClose;
		Button<ButtonCloseWindow>(preClose, "Resume").parentWindow = preClose;
		Button<ButtonRateMe>(preClose, "Rate").parentWindow = preClose;
		Button<ButtonResume>(windowPause, "Resume").parentWindow = windowPause;
		Button<ButtonRetry>(windowPause, "Retry");
		Button<ButtonBackToMenu>(windowPause, "Menu");
		Button<ButtonNextLevel>(victory, "Next");
		Button<ButtonRetry>(victory, "Retry");
		Button<ButtonBackToMenu>(victory, "Menu");
		Button<ButtonRetry>(defeat, "Retry");
		Button<ButtonBackToMenu>(defeat, "Menu");
		
		// The level buttons lie on a panel, five to a page.
		CustomDragPanel panel = Make("Panel", levels).AddComponent<CustomDragPanel>();
		panel.pageCount = 4;
		for(int i = 1; i <= PlayerInfo.LEVEL_COUNT; i++)
		{
			ButtonPlay play = Button<ButtonPlay>(panel.gameObject, "Level" + i);
			play.parentWindow = levels;
			play.levelIndex = i;
			play.lockedSprite = Make("Lock", play.gameObject);
			play.medalSprite01 = Sprite(play.gameObject, "medalSmallEmpty");
			play.medalSprite02 = Sprite(play.gameObject, "medalSmallEmpty");
			play.medalSprite03 = Sprite(play.gameObject, "medalSmallEmpty");
		}
		ButtonScrollPanel nextPage = Button<ButtonScrollPanel>(levels, "NextPage");
		nextPage.draggablePanel = panel;
		nextPage.direction = 1;
		Button<ButtonScrollPanel>(levels, "PreviousPage").draggablePanel = panel;
		Button<ButtonBackToMainMenu>(levels, "Back");
		
		// GameManager and SoundManager are made after the windows and woken by the Wake at the
		// end, before any object of the calling scene. By then PlayerInfo is loaded and the state
		// callbacks are set.
		GameManager manager = Make("GameManager").AddComponent<GameManager>();
		manager.prefabs.windowLevelSelection = levels;
		manager.prefabs.windowVictory = victory;
		manager.prefabs.windowDefeat = defeat;
		manager.prefabs.windowPreClose = preClose;
		manager.prefabs.fxCrash = Window("FxCrash");
		
		// Blank placeholder clips: the game's sounds are not part of the code.
		SoundManager sounds = Make("SoundManager").AddComponent<SoundManager>();
		// SoundManager finds clips by name, so these names must match what scripts pass to it; a
		// name with no match plays nothing.
		sounds.music = Clip("music");
		sounds.clips = new AudioClip[] { Clip("sfx_crash"), Clip("sfx_checkpoint"), Clip("sfx_engineStart"), Clip("sfx_running"),
			Clip("sfx_reverse"), Clip("sfx_takeOffStart"), Clip("sfx_takeOffLoop") };
		Wake();
	}
	
	/// <summary>
	/// Every level: the taxi with its intro, the camera, the HUD, a checkpoint, traffic behind a
	/// trigger, and the goal.
	/// </summary>
	private static void Level()
	{
		// A new level starts with no triggers and with the taxi inside none. Entries from the
		// previous level can then neither linger nor suppress a first OnTriggerEnter.
		triggers.Clear();
		inside.Clear();
		// The height used for the taxi, several of its children and, in Wheel, the wheels.
		const float y = 0.239f;
		
		// The VEHICLE tag is how Step and Program find the taxi.
		GameObject taxi = Make("Taxi", null, 0, y, 0, "VEHICLE");
		taxi.AddComponent<Rigidbody>();
		taxi.AddComponent<BoxCollider>();
		Make("Body", taxi, 0, y, 0, "VEHICLE_COLLIDER").AddComponent<BoxCollider>();
		Vehicle vehicle = taxi.AddComponent<Vehicle>();
		// The children are placed while the taxi sits at (0, y, 0), so each one's offset from the
		// taxi is its given position minus that. For example, Camera1 ends up 6 behind the taxi
		// and 2.761 above it.
		vehicle.cameraTarget = Make("CameraTarget", taxi, 0, 1, 0);
		vehicle.cameraTransform1 = Make("Camera1", taxi, 0, 3, -6).transform;
		vehicle.cameraTransform2 = Make("Camera2", taxi, 0, 3, 6).transform;
		vehicle.cameraTransformOpenDoor = Make("CameraOpenDoor", taxi, -3, 2, 2).transform;
		vehicle.cameraTransformLoadPatient = Make("CameraLoadPatient", taxi, 3, 2, -2).transform;
		vehicle.doorAnim = Make("Door", taxi, 1, y, 0).AddComponent<Animator>();
		// The waypoints are triggers with a reach of 0.6, and they move with the taxi as its
		// children.
		vehicle.Waypoint1 = Trigger(Make("Waypoint1", taxi, 0, y, 5, "CHECKPOINT"), 0.6f).transform;
		vehicle.Waypoint2 = Trigger(Make("Waypoint2", taxi, 0, y, 10, "CHECKPOINT"), 0.6f).transform;
		vehicle.clientPositionHolder = Make("ClientPosition", taxi, 2, y, 10).transform;
		// The client is a prefab, kept out of the scene until it is copied; the Animator is added
		// to the prefab itself.
		vehicle.clientPrefab = Host.MakePrefab(Make("Client"));
		vehicle.clientPrefab.AddComponent<Animator>();
		PlayerVehicle player = taxi.AddComponent<PlayerVehicle>();
		player.FrontLeftWheel = Wheel(taxi, "WheelFL", -0.8f, 1.2f);
		player.FrontRightWheel = Wheel(taxi, "WheelFR", 0.8f, 1.2f);
		player.RearLeftWheel = Wheel(taxi, "WheelRL", -0.8f, -1.2f);
		player.RearRightWheel = Wheel(taxi, "WheelRR", 0.8f, -1.2f);
		
		MainCamera(0, 3, -6).AddComponent<SmoothFollow>().target = vehicle.cameraTarget.transform;
		Make("Pause").AddComponent<ButtonPause>().pauseWindow = windowPause;
		ButtonShiftBox shiftBox = Make("ShiftBox").AddComponent<ButtonShiftBox>();
		shiftBox.forward = Sprite(shiftBox.gameObject, "gearForward");
		shiftBox.reverse = Sprite(shiftBox.gameObject, "gearReverse");
		Make("SkipAnim").AddComponent<ButtonSkipAnim>();
		
		Trigger(Make("CheckPoint", null, 0, 0, 30), 2).AddComponent<CheckPoint>();
		GameObject truck = Make("Truck", null, 6, 0, 32, "OBSTACLE");
		// Turned -90 degrees about y, the truck's forward (0, 0, 1) becomes (-1, 0, 0). From x 6
		// it therefore faces the line x 0, where the taxi, the triggers and the goal lie.
		truck.transform.rotation = Quaternion.Euler(0, -90, 0);
		truck.AddComponent<Rigidbody>();
		truck.AddComponent<BoxCollider>();
		truck.AddComponent<ObstacleVehicle>();
		// The traffic trigger sits at z 20, ten short of the checkpoint, and hands the truck to
		// StartVehiclesTrigger.
		Trigger(Make("StartTraffic", null, 0, 0, 20), 2).AddComponent<StartVehiclesTrigger>().vehiclesToStart = new GameObject[] { truck };
		GoalArea goal = Make("Goal", null, 0, 0, 45).AddComponent<GoalArea>();
		// The goal points at z 44 and 46 each have reach 2.5, so a taxi at z 45 is 1 from each and
		// inside both.
		goal.collisionPoints = new CollisionPoint[] {
			Trigger(Make("GoalPointA", goal.gameObject, 0, 0, 44), 2.5f).AddComponent<CollisionPoint>(),
			Trigger(Make("GoalPointB", goal.gameObject, 0, 0, 46), 2.5f).AddComponent<CollisionPoint>() };
		Wake();
	}
	
	private static GameObject MainCamera(float x, float y, float z)
	{
		GameObject camera = Make("Main Camera", null, x, y, z, "MainCamera");
		camera.AddComponent<Camera>();
		return camera;
	}
	
	private static GameObject Window(string name)
	{
		// Made as a root, so it is in the roots list and Wake activates it, yet as a prefab it
		// stays out of the scene.
		return Host.MakePrefab(Make(name));
	}
	
	private static T Button<T>(GameObject window, string name) where T : Component
	{
		return Make(name, window).AddComponent<T>();
	}
	
	private static UISprite Sprite(GameObject parent, string spriteName)
	{
		UISprite sprite = Make(spriteName, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}
	
	private static AudioClip Clip(string clipName)
	{
		AudioClip clip = new AudioClip();
		clip.name = clipName;
		return clip;
	}
	
	private static void ScrollCamera(string name, CustomDragCamera pages, int direction)
	{
		ButtonScrollCamera button = Make(name).AddComponent<ButtonScrollCamera>();
		button.scrollingCamera = pages;
		button.direction = direction;
	}
	
	private static GameObject Trigger(GameObject g, float reach)
	{
		g.AddComponent<BoxCollider>();
		// Indexing rather than Add lets a trigger be registered again with a new reach instead of
		// throwing.
		triggers[g] = reach;
		return g;
	}
	
	private static WheelCollider Wheel(GameObject taxi, string name, float x, float z)
	{
		// Matches Level's height constant; the radius is fixed at 0.3.
		WheelCollider wheel = Make(name, taxi, x, 0.239f, z).AddComponent<WheelCollider>();
		wheel.radius = 0.3f;
		return wheel;
	}
}
