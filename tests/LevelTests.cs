/*
 * Plays whole levels on the stub engine, each test starting from GameTest's fresh main menu and
 * then loading a level or an empty scene. Input comes from stepped frames of 0.02 s at timeScale
 * 1, held keys, button OnClick messages and trigger or collision messages sent by SendMessage. The
 * tests then check the state manager, positions, PlayerPrefs-backed progress and the lines the
 * host logs for sounds, animations and forces. Named finds only active scene objects, so it
 * returns null for objects that are destroyed, inactive or prefabs. Tests that need a small rig
 * build it with Scenes.Make and Scenes.Wake in an empty scene where the kept managers survive.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The levels: GameManager.LoadLevel, frames stepped, keys held, trigger and collision
/// messages sent as the engine sends them.
/// </summary>
public class LevelTests : GameTest {
	
	[Fact]
	public void LoadLevelStartsTheActionPhaseWithTheClockAtZero()
	{
		// The clock is set to a nonzero value first so that LoadLevel has to reset it to zero.
		manager.SetElapsedTime(3);
		manager.LoadLevel(4);
		Assert.Equal("Level4", Application.loadedLevelName);
		Assert.Equal(4, manager.currentLevelIndex);
		Assert.Equal(0, manager.GetElapsedTime());
		Assert.Same(manager.gameStates.actionPhase, State);
		// Ten steps of 0.02 s each give the 0.2 s checked next, compared to three decimals.
		Scenes.Step(10);
		Assert.Equal(0.2f, manager.GetElapsedTime(), 3);
	}
	
	[Fact]
	public void IntroBringsTheClientToTheTaxiWhileTheCameraChangesShots()
	{
		StartLevel(1);
		Vehicle taxi = Find<Vehicle>();
		Transform camera = Find<SmoothFollow>().transform;
		Assert.Equal(AnimState.moveToClient, taxi.animSate);
		// Instantiate appends (Clone) to the name, which is how the client spawned for the intro
		// is found.
		Assert.NotNull(Named("Client(Clone)"));
		Scenes.Step();
		Assert.InRange(Vector3.Distance(taxi.cameraTransformOpenDoor.position, camera.position), 0, 0.11f);
		
		// StepWhile stops after 2000 steps (40 s of game time) even if the condition still holds,
		// so a stuck intro fails the assertion below instead of hanging.
		StepWhile(() => taxi.animSate == AnimState.moveToClient);
		Assert.Equal(AnimState.loadClient, taxi.animSate);
		// The taxi's z must match Waypoint2's to zero decimal places, that is, within rounding to
		// a whole unit.
		Assert.Equal(taxi.Waypoint2.position.z, taxi.transform.position.z, 0);
		Assert.True(Logged("Door plays doorOpen"));
		StepWhile(() => taxi.animSate != AnimState.normal);
		Assert.True(Logged("Door plays doorClose"));
		// Null here means the client object was destroyed or deactivated once the door closed.
		Assert.Null(Named("Client(Clone)"));
		Assert.False(taxi.rigidbody.isKinematic);
		
		StepWhile(() => manager.GetElapsedTime() < 2.1f);
		Assert.InRange(Vector3.Distance(taxi.cameraTransformLoadPatient.position, camera.position), 0, 0.11f);
		StepWhile(() => manager.GetElapsedTime() < 6.3f);
		Assert.Equal(11.18f, Vector3.Distance(camera.position, taxi.cameraTarget.transform.position), 2);
	}
	
	[Fact]
	public void SkipAnimEndsTheIntroAndHidesItself()
	{
		StartLevel(1);
		Vehicle taxi = Find<Vehicle>();
		// SkipAnim jumps the clock straight to the end of the intro instead of stepping through
		// it.
		Press("SkipAnim");
		Assert.Equal(6.01f, manager.GetElapsedTime());
		// Named sees only active scene objects, so null means the button was destroyed or hidden.
		Assert.Null(Named("SkipAnim"));
		Assert.False(taxi.Waypoint1.gameObject.activeInHierarchy);
		Assert.False(taxi.Waypoint2.gameObject.activeInHierarchy);
		Scenes.Step();
		Assert.Equal(AnimState.normal, taxi.animSate);
		
		StartLevel(2);
		StepWhile(() => manager.GetElapsedTime() < 5.9f);
		Assert.NotNull(Named("SkipAnim"));
		// Seven steps are 0.14 s, so on level 2 the button must disappear on its own shortly after
		// the 5.9 s mark.
		Scenes.Step(7);
		Assert.Null(Named("SkipAnim"));
	}
	
	[Fact]
	public void UpArrowDrivesFromTheEndOfTheIntroAndArrowsSteer()
	{
		StartLevel(1);
		PlayerVehicle player = Find<PlayerVehicle>();
		Transform taxi = player.transform;
		Press("SkipAnim");
		Scenes.Step();
		Vector3 start = taxi.position;
		Host.Hold(KeyCode.UpArrow);
		// For these 20 steps with the key held the taxi must not move at all.
		Scenes.Step(20);
		Assert.Equal(start, taxi.position);
		Scenes.Step(200);
		Assert.True(taxi.position.z > start.z + 20);
		Vector3 before = taxi.position;
		Scenes.Step();
		// One 0.02 s step covering 0.26 units means a steady speed of 13 units per second,
		// compared to three decimals.
		Assert.Equal(13 * 0.02f, Vector3.Distance(before, taxi.position), 3);
		// Across all 220 driving steps the running sound may start only once.
		Assert.Single(Host.log.FindAll(line => line == "play sfx_running at 1"));
		
		Host.Hold(KeyCode.LeftArrow);
		Scenes.Step(10);
		Host.Release(KeyCode.LeftArrow);
		Assert.True(player.FrontLeftWheel.steerAngle < 0);
		// A heading between 300 and 359 degrees means the taxi has turned left of its starting
		// direction.
		Assert.InRange(taxi.eulerAngles.y, 300, 359);
		
		// The front wheel's rpm is set by hand because the stub never spins wheels; a negative
		// value stands for rolling backwards when right is held.
		player.FrontLeftWheel.rpm = -10;
		Host.Hold(KeyCode.RightArrow);
		Scenes.Step(2);
		Assert.True(player.RearLeftWheel.steerAngle < 0);
	}
	
	[Fact]
	public void GearOneReversesAndOnlyTheActionPhaseDrives()
	{
		StartLevel(1);
		Transform taxi = Find<PlayerVehicle>().transform;
		Press("SkipAnim");
		// Clicking ShiftBox once selects gear 1, so the up arrow then moves the taxi towards lower
		// z.
		Press("ShiftBox");
		Scenes.Step(30);
		Vector3 start = taxi.position;
		Host.Hold(KeyCode.UpArrow);
		Scenes.Step(50);
		Assert.True(taxi.position.z < start.z - 1);
		
		// Pushing defeat on top of the action phase must stop the taxi in place even with the key
		// still held.
		manager.stateManager.PushState(manager.gameStates.defeat);
		Vector3 stopped = taxi.position;
		Scenes.Step(10);
		Assert.Equal(stopped, taxi.position);
	}
	
	[Fact]
	public void ShiftBoxTogglesTheGearByClickAndKeys()
	{
		StartLevel(1);
		ButtonShiftBox box = Find<ButtonShiftBox>();
		int shifts = 0;
		// The callback counts every gear change, whichever way it was triggered.
		box.OnGearShift = () => shifts++;
		Press("ShiftBox");
		Assert.Equal(1, manager.currentGear);
		Assert.True(box.reverse.gameObject.activeInHierarchy);
		Assert.False(box.forward.gameObject.activeInHierarchy);
		Press("ShiftBox");
		Assert.Equal(0, manager.currentGear);
		// Tap holds the key through one host step and then releases it, so the key reads as newly
		// pressed for just that step.
		Tap(KeyCode.Alpha2);
		Assert.Equal(1, manager.currentGear);
		Assert.True(box.reverse.gameObject.activeInHierarchy);
		Tap(KeyCode.Alpha1);
		Assert.Equal(0, manager.currentGear);
		Assert.True(box.forward.gameObject.activeInHierarchy);
		// Two clicks and two taps make four shifts in all.
		Assert.Equal(4, shifts);
	}
	
	[Fact]
	public void PauseFreezesTheLevelAfterTheIntroUntilResumed()
	{
		StartLevel(1);
		// Before the intro is skipped Pause must do nothing: the state stays the action phase and
		// no pause window opens.
		Press("Pause");
		Assert.Same(manager.gameStates.actionPhase, State);
		Assert.Null(Named("WindowPause(Clone)"));
		Press("SkipAnim");
		Press("Pause");
		// With timeScale at 0 the stub's deltaTime is 0, so the ten steps below leave the clock at
		// the value SkipAnim set.
		Assert.Equal(0, Time.timeScale);
		Assert.Same(manager.gameStates.pause, State);
		Scenes.Step(10);
		Assert.Equal(6.01f, manager.GetElapsedTime());
		Press("Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.Same(manager.gameStates.actionPhase, State);
		Assert.Null(Named("WindowPause(Clone)"));
	}
	
	[Fact]
	public void HittingAnObstacleEndsInDefeat()
	{
		StartLevel(1);
		GameObject taxi = Find<Vehicle>().gameObject;
		// The GoalPointA hit comes first and must not count as a crash: only the Truck hit plays
		// the crash sound.
		taxi.SendMessage("OnCollisionEnter", Hit(Named("GoalPointA")));
		taxi.SendMessage("OnCollisionEnter", Hit(Named("Truck")));
		Assert.Single(Host.log.FindAll(line => line == "play sfx_crash at 1"));
		// The crash effect sits at the contact point that Hit gives every collision.
		Assert.Equal(new Vector3(1, 0, 2), Named("FxCrash(Clone)").transform.position);
		// Defeat must come on the 25th step after the crash, 0.5 s of game time, and not on the
		// 24th.
		Scenes.Step(24);
		Assert.Same(manager.gameStates.actionPhase, State);
		Scenes.Step();
		Assert.Same(manager.gameStates.defeat, State);
		Assert.NotNull(Named("WindowDefeat(Clone)"));
	}
	
	[Fact]
	public void CargoTouchingTheGroundPushesDefeatOnce()
	{
		StartLevel(1);
		GameObject cargo = Scenes.Make("Cargo");
		cargo.AddComponent<TransportMe>();
		Scenes.Wake();
		// The ground object carries the GROUND tag, unlike the Truck hit that is sent first.
		Collision ground = Hit(Scenes.Make("Ground", null, 0, 0, 0, "GROUND"));
		cargo.SendMessage("OnCollisionEnter", Hit(Named("Truck")));
		cargo.SendMessage("OnCollisionEnter", ground);
		Scenes.Step();
		// The second ground hit must not open a second defeat window; All counts every active
		// copy.
		cargo.SendMessage("OnCollisionEnter", ground);
		Scenes.Step(30);
		Assert.Same(manager.gameStates.defeat, State);
		Assert.Single(All("WindowDefeat(Clone)"));
	}
	
	[Fact]
	public void StoppingInTheGoalWinsOnceAndSavesTheMedals()
	{
		// Level 3 is made the furthest unlocked level, so winning it must unlock level 4.
		PlayerInfo.currentUnlockedLevel = 3;
		StartLevel(3);
		Press("SkipAnim");
		CollisionPoint[] points = Find<GoalArea>().collisionPoints;
		Collider body = Named("Body").collider;
		points[0].gameObject.SendMessage("OnTriggerEnter", body);
		// Entering only the first collision point, even for 40 steps, is not enough to win.
		Scenes.Step(40);
		Assert.Same(manager.gameStates.actionPhase, State);
		points[1].gameObject.SendMessage("OnTriggerEnter", body);
		Scenes.Step(60);
		Assert.Same(manager.gameStates.victory, State);
		Assert.Single(All("WindowVictory(Clone)"));
		float clock = manager.GetElapsedTime();
		Scenes.Step(5);
		// After victory the clock must stay fixed across further steps.
		Assert.Equal(clock, manager.GetElapsedTime());
		
		// Reloading from PlayerPrefs shows that the medals and the unlock were saved, not just
		// kept in memory. levelScore is zero-based: index 2 is level 3.
		PlayerInfo.LoadValues();
		Assert.Equal(3, PlayerInfo.levelScore[2]);
		Assert.Equal(4, PlayerInfo.currentUnlockedLevel);
		Scenes.Click(Find<ButtonNextLevel>());
		Assert.Equal("Level4", Application.loadedLevelName);
	}
	
	[Fact]
	public void VictoryKeepsTheBetterMedalsAndUnlocksNoFurtherThanLevel20()
	{
		StartLevel(20);
		// A win at 45 s on the last level gives 2 medals, and the unlock stays capped at 20. The
		// next-level button on level 20 leads to Menu.
		Win(45);
		Assert.Equal(2, PlayerInfo.levelScore[19]);
		Assert.Equal(20, PlayerInfo.currentUnlockedLevel);
		Scenes.Click(Find<ButtonNextLevel>());
		Assert.Equal("Menu", Application.loadedLevelName);
		
		StartLevel(20);
		// A slower second win at 90 s must not lower the 2 medals already stored for level 20.
		Win(90);
		Assert.Equal(2, PlayerInfo.levelScore[19]);
		StartLevel(5);
		// The same 90 s on level 5 gives 1 medal, and must not move the unlock back from 20.
		Win(90);
		Assert.Equal(1, PlayerInfo.levelScore[4]);
		Assert.Equal(20, PlayerInfo.currentUnlockedLevel);
	}
	
	/// <summary>
	/// Wins by setting the clock and pushing victory directly, skipping the goal triggers, so only
	/// the clock decides the medals.
	/// </summary>
	private void Win(float clock)
	{
		manager.SetElapsedTime(clock);
		manager.stateManager.PushState(manager.gameStates.victory);
	}
	
	[Fact]
	public void RetryReloadsTheLevelAndBackToMenuLeavesIt()
	{
		StartLevel(2);
		Press("SkipAnim");
		Scenes.Step(30);
		Press("Pause");
		// Retry follows a Pause, which set timeScale to 0, so it must restore timeScale to 1 as
		// well as reload Level2 with the clock at zero.
		Press("Retry");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(0, manager.GetElapsedTime());
		
		Scenes.Step();
		Press("SkipAnim");
		Scenes.Step(30);
		Press("Pause");
		Press("Menu");
		// Leaving for the menu must stop the engine sound, set skipNextAd, restore time and leave
		// no current state.
		Assert.True(Logged("stop sfx_running"));
		Assert.True(manager.skipNextAd);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Null(State);
	}
	
	[Fact]
	public void CheckPointCountsTheTaxiOnce()
	{
		StartLevel(1);
		Vehicle taxi = Find<Vehicle>();
		GameObject checkPoint = Named("CheckPoint");
		// The Body collider must not count; only the taxi's own collider does.
		checkPoint.SendMessage("OnTriggerEnter", Named("Body").collider);
		Assert.Equal(0, taxi.GetCheckPointCount());
		checkPoint.SendMessage("OnTriggerEnter", taxi.collider);
		// A second entry by the same taxi must not add to the count.
		checkPoint.SendMessage("OnTriggerEnter", taxi.collider);
		Assert.Equal(1, taxi.GetCheckPointCount());
		Assert.True(Logged("play sfx_checkpoint at 1"));
		// The checkpoint removes itself once passed.
		Assert.Null(Named("CheckPoint"));
	}
	
	[Fact]
	public void TrafficStartsOnItsTriggerAndStopsOnACollision()
	{
		StartLevel(1);
		ObstacleVehicle truck = Find<ObstacleVehicle>();
		GameObject trigger = Named("StartTraffic");
		// The Vehicle's collider must not start the traffic; the Body collider sent next does.
		trigger.SendMessage("OnTriggerEnter", Find<Vehicle>().collider);
		Scenes.Step();
		Assert.False(truck.isActivated);
		trigger.SendMessage("OnTriggerEnter", Named("Body").collider);
		Scenes.Step(50);
		// After 50 steps (1 s) the truck has driven to x = 4.5, to two decimals.
		Assert.Equal(4.5f, truck.transform.position.x, 2);
		
		truck.gameObject.SendMessage("OnCollisionEnter", Hit(Find<Vehicle>().gameObject));
		// The impact itself stops the truck; the stand-in does not simulate it.
		truck.rigidbody.velocity = Vector3.zero;
		Scenes.Step(10);
		// The collision alone must leave the truck deactivated and stopped ten steps later.
		Assert.False(truck.isActivated);
		Assert.Equal(Vector3.zero, truck.rigidbody.velocity);
	}
	
	[Fact]
	public void AICarsFollowTheChainFromTheNearestWaypointAndLoop()
	{
		EmptyScene();
		GameObject route = Scenes.Make("Route");
		// The chain is a(0,0) to b(0,20) to c(20,20); c has no next, which is what the single
		// not-connected log line reports.
		WayPoint a = Point(route, 0, 0), b = Point(route, 0, 20), c = Point(route, 20, 20);
		a.next = b;
		b.next = c;
		// The car starts at z = 17: 17 units from a, 3 from b and about 20.2 from c. So b is the
		// nearest waypoint and the route never needs to pass a.
		AIVehicle car = Car("Car", route, 17);
		car.gameObject.AddComponent<BoxCollider>();
		car.isActivated = true;
		// This car is never activated and gets a child collider, so the checks below can see it
		// stay put and have its collisions ignored.
		AIVehicle idle = Car("IdleCar", route, -30);
		Scenes.Make("IdleBody", idle.gameObject).AddComponent<BoxCollider>();
		Scenes.Wake();
		Assert.Single(Host.log.FindAll(line => line.StartsWith("This waypoint is not connected")));
		
		bool reachedC = false, backAtB = false;
		// At most 1500 steps (30 s). The car must never come within 2 units of a, and must come
		// back within 2 units of b after having reached c.
		for(int i = 0; i < 1500 && !backAtB; i++)
		{
			Scenes.Step();
			Vector3 p = car.transform.position;
			Assert.True(Vector3.Distance(p, a.transform.position) > 2);
			reachedC |= Vector3.Distance(p, c.transform.position) < 2;
			backAtB = reachedC && Vector3.Distance(p, b.transform.position) < 2;
		}
		Assert.True(backAtB);
		Assert.Equal(new Vector3(0, 0, -30), idle.transform.position);
		// Collisions with the idle car must be ignored both ways, car's collider against the idle
		// body's and back.
		Assert.True(Logged("IgnoreCollision Car IdleBody"));
		Assert.True(Logged("IgnoreCollision IdleBody Car"));
	}
	
	/// <summary>
	/// The waypoint is made as a child of the route at (x, 0, z).
	/// </summary>
	private static WayPoint Point(GameObject route, float x, float z)
	{
		return Scenes.Make("Point", route, x, 0, z).AddComponent<WayPoint>();
	}
	
	private static AIVehicle Car(string name, GameObject route, float z)
	{
		GameObject g = Scenes.Make(name, null, 0, 0, z);
		g.AddComponent<Rigidbody>();
		AIVehicle car = g.AddComponent<AIVehicle>();
		car.waypointContainer = route;
		return car;
	}
	
	[Fact]
	public void PlaneRaisesItsGearAboveTheLevelsHeightAndLowersItBelow()
	{
		EmptyScene();
		// Level 16 at a height of 20 counts as above the level's height, so the wheels animation
		// plays forward at speed 1.
		manager.currentLevelIndex = 16;
		PlaneMovement plane = Plane(20);
		Animation wheels = plane.raisedWheelsAnim;
		Scenes.Step(6);
		Assert.Equal(1, wheels["subidaDeRuedas"].speed);
		Assert.True(Logged("Plane plays at speed 1"));
		// At a height of 5 the plane is below the mark for level 16, so the animation turns to
		// speed -1. Switching the level to 1 at the same height makes it count as above again.
		plane.transform.position = new Vector3(0, 5, 0);
		Scenes.Step(5);
		Assert.Equal(-1, wheels["subidaDeRuedas"].speed);
		manager.currentLevelIndex = 1;
		Scenes.Step(5);
		Assert.Equal(1, wheels["subidaDeRuedas"].speed);
	}
	
	[Fact]
	public void PlaneFliesByItsCallsAndKeysAndShakesTheCameraOnALongTouch()
	{
		EmptyScene();
		GameObject camera = Scenes.Make("Main Camera", null, 0, 0, 0, "MainCamera");
		camera.AddComponent<Camera>();
		SmoothFollow follow = camera.AddComponent<SmoothFollow>();
		// SmoothFollow stays on the camera but disabled; its shake value is read directly through
		// Shake.
		follow.enabled = false;
		PlaneMovement plane = Plane(0);
		Scenes.Step();
		plane.SetThrottleSpeed(1);
		Scenes.Step(50);
		Assert.True(plane.rigidbody.velocity.z > 1);
		Assert.True(Logged("play sfx_takeOffStart at 1"));
		Host.Hold(KeyCode.LeftArrow);
		Scenes.Step(20);
		Assert.InRange(plane.transform.eulerAngles.y, 180, 359.99f);
		
		Collision obstacle = Hit(Scenes.Make("Hill", null, 0, 0, 0, "OBSTACLE"));
		// A touch of 2 steps followed by an exit must leave the shake at zero, while a touch held
		// for 6 steps sets it to 0.25.
		plane.gameObject.SendMessage("OnCollisionEnter", obstacle);
		Scenes.Step(2);
		plane.gameObject.SendMessage("OnCollisionExit", obstacle);
		Scenes.Step(10);
		Assert.Equal(0f, Shake(follow));
		plane.gameObject.SendMessage("OnCollisionEnter", obstacle);
		Scenes.Step(6);
		Assert.Equal(0.25f, Shake(follow));
	}
	
	private static PlaneMovement Plane(float height)
	{
		GameObject g = Scenes.Make("Plane", null, 0, height, 0);
		// The rigidbody is given a mass of 1000.
		g.AddComponent<Rigidbody>().mass = 1000;
		PlaneMovement plane = g.AddComponent<PlaneMovement>();
		plane.raisedWheelsAnim = g.AddComponent<Animation>();
		Scenes.Wake();
		return plane;
	}
	
	private static float Shake(SmoothFollow follow)
	{
		// shakeInt is private, so it is read by reflection.
		return (float)typeof(SmoothFollow).GetField("shakeInt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(follow);
	}
	
	[Fact]
	public void WheelMeshSitsOnTheGroundSkidsAndReportsLosingIt()
	{
		EmptyScene();
		GameObject car = Scenes.Make("Car", null, 0, 0.5f, 0);
		WheelCollider wheel = Scenes.Make("Wheel", car, 0, 0.5f, 0).AddComponent<WheelCollider>();
		WheelAlignScript mesh = Scenes.Make("WheelMesh", car).AddComponent<WheelAlignScript>();
		mesh.CorrespondingCollider = wheel;
		// MakePrefab keeps the template out of the scene, so Named finds only the spawned
		// Skid(Clone) and not the prefab itself.
		mesh.SlipPrefab = Host.MakePrefab(Scenes.Make("Skid"));
		int lost = 0;
		mesh.OnLoseGround = () => lost++;
		wheel.rpm = 60;
		wheel.steerAngle = 30;
		Scenes.Wake();
		Scenes.Step(2);
		Assert.Equal(0.5f, mesh.transform.position.y, 3);
		Assert.Equal(30, mesh.transform.eulerAngles.y, 1);
		Assert.Equal(1.8f, mesh.transform.eulerAngles.x, 1);
		Assert.Null(Named("Skid(Clone)"));
		// A sideways slip of 2 must spawn a skid mark, while the ground is still held.
		wheel.sidewaysSlip = 2;
		Scenes.Step();
		Assert.NotNull(Named("Skid(Clone)"));
		Assert.Equal(0, lost);
		
		// Lifting the car makes the wheel's ground hit fail, so the mesh follows the raised wheel
		// and OnLoseGround fires once.
		car.transform.position = new Vector3(0, 3, 0);
		Scenes.Step();
		Assert.Equal(2.9f, mesh.transform.position.y, 3);
		Assert.Equal(1, lost);
	}
	
	[Fact]
	public void AntiRollBarPushesTheMoreCompressedSideUp()
	{
		EmptyScene();
		GameObject car = Scenes.Make("Car", null, 0, 0.5f, 0);
		car.AddComponent<Rigidbody>();
		AntiRollBar bar = car.AddComponent<AntiRollBar>();
		bar.WheelL = Scenes.Make("WheelL", car, -1, 0.5f, 0).AddComponent<WheelCollider>();
		// GetGroundHit counts a wheel as grounded when its centre y minus radius 0.5 and
		// suspension 0.1 is at most 0. For WheelR at 0.55 that gives -0.05, so both wheels are
		// grounded and each logs a force.
		bar.WheelR = Scenes.Make("WheelR", car, 1, 0.55f, 0).AddComponent<WheelCollider>();
		Scenes.Wake();
		Scenes.Step();
		Assert.True(Logged("force (0.00, 2500.00, 0.00) at (-1.00, 0.50, 0.00)"));
		Assert.True(Logged("force (-0.00, -2500.00, -0.00) at (1.00, 0.55, 0.00)"));
		
		Host.log.Clear();
		// At y = 2 WheelR gives 2 - 0.6 = 1.4 > 0, so it is in the air. The only force logged is
		// on the left wheel, at double the earlier size.
		bar.WheelR.transform.position = new Vector3(1, 2, 0);
		Scenes.Step();
		Assert.Equal(new[] { "force (0.00, 5000.00, 0.00) at (-1.00, 0.50, 0.00)" }, Host.log);
	}
	
	[Fact]
	public void RocksDetachOnTerrainAndTractorsAndRotorsTurn()
	{
		StartLevel(1);
		GameObject cliff = Scenes.Make("Cliff");
		GameObject rock = Scenes.Make("Rock", cliff, 0, 5, 0);
		rock.AddComponent<Rock>();
		Transform tractor = Scenes.Make("Tractor").AddComponent<RotatingTractor>().transform;
		Transform rotor = Scenes.Make("Rotor").AddComponent<Rotor>().transform;
		Scenes.Wake();
		GameObject terrain = Scenes.Make("Terrain");
		// The stub hands the new name a user layer, which the rock must recognise as terrain.
		terrain.layer = LayerMask.NameToLayer("Terrain");
		rock.SendMessage("OnCollisionEnter", Hit(Named("Truck")));
		// A hit from the Truck must leave the rock attached to the cliff; only the terrain hit
		// detaches it.
		Assert.True(rock.transform.parent == cliff.transform);
		rock.SendMessage("OnCollisionEnter", Hit(terrain));
		Assert.True(rock.transform.parent == null);
		
		// The taxi is set moving before the 50 steps, and the tractor and rotor must have turned
		// into the checked angle ranges by the end.
		Find<Vehicle>().rigidbody.velocity = new Vector3(0, 0, 10);
		Scenes.Step(50);
		Assert.InRange(tractor.eulerAngles.y, 302, 303.5f);
		Assert.InRange(rotor.eulerAngles.z, 216, 218);
	}
	
	[Fact]
	public void PassengersLeaveLastInFirstOutAndFullStopBrakesTheFrontWheels()
	{
		StartLevel(1);
		PlayerVehicle taxi = Find<PlayerVehicle>();
		GameObject first = new GameObject("First"), second = new GameObject("Second");
		taxi.AddPassenger(first);
		taxi.AddPassenger(second);
		// Passengers come back last in, first out, and null once none are left.
		Assert.Same(second, taxi.GetPassenger());
		Assert.Same(first, taxi.GetPassenger());
		Assert.Null(taxi.GetPassenger());
		taxi.CurrentGear = 2;
		taxi.FullStop();
		// FullStop puts 1000 on the front brakes and 30 on the rear ones, and sets the gear back
		// from 2 to 0.
		Assert.Equal(1000, taxi.FrontLeftWheel.brakeTorque);
		Assert.Equal(1000, taxi.FrontRightWheel.brakeTorque);
		Assert.Equal(30, taxi.RearLeftWheel.brakeTorque);
		Assert.Equal(0, taxi.CurrentGear);
	}
	
	private static Collision Hit(GameObject other)
	{
		// Every collision built here has a single contact at (1, 0, 2), which the crash effect
		// test checks.
		return new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = new Vector3(1, 0, 2) } } };
	}
}
