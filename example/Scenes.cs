/*
 * Setup has to run before Open. It fills the engine's resource table and registers one builder for
 * each entry of Names, so a scene's build index is its position in that array and Open(0) loads
 * Loading. Each builder runs later inside EngineHost.LoadScene, which calls WakeUp on the new
 * components only after the builder returns, so a builder can wire fields between components it
 * has just added. The helpers stack on one another: Obj places a GameObject, SpriteObj adds a
 * blank sprite, Button adds a collider and a tag, and the scene builders combine them. All seven
 * Track scenes come from one builder that reads the loaded level name to change the fuel and the
 * obstacles.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part: builds each scene's objects in code, in build order, with blank placeholder
/// art and silent clips under the names the scripts load.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The order here is the build order: an int given to Open or Application.LoadLevel indexes
	/// this array, so 0 is Loading, 2 is Track1 and 8 is Track7.
	/// </summary>
	public static readonly string[] Names = { "Loading", "Menu", "Track1", "Track2", "Track3", "Track4", "Track5", "Track6", "Track7", "Info" };

	public static void Setup()
	{
		// These sprites are stored under bare keys, so they are reached as Resources.Load("GO")
		// and not through a folder path.
		foreach (string name in new[] { "GO", "1", "2", "3", "timeexpire", "cardamage", "nofuel", "LoadingBackground", "InfoBackground" })
			EngineHost.AddResource(name, Blank(name));
		// The two-digit padding keeps the ordinal sort in Resources.LoadAll in numeric order:
		// "carhealth-09" comes before "carhealth-10", while unpadded "10" would sort before "2".
		for (int i = 1; i <= 16; i++)
			EngineHost.AddResource("car/carhealth-" + i.ToString("00"), Blank("carhealth-" + i.ToString("00")));
		for (int i = 1; i <= 20; i++)
			EngineHost.AddResource("fuel/fuel-" + i.ToString("00"), Blank("fuel-" + i.ToString("00")));
		// Clip lengths follow from the sample count in Silent; for example, 2 s gives 88200
		// samples at 44100 Hz.
		EngineHost.AddResource("startengine", Silent("startengine", 2));
		EngineHost.AddResource("scoring", Silent("scoring", 1));
		EngineHost.AddResource("scorestartsound", Silent("scorestartsound", 0.5f));
		// The BG object is built as a prefab outside any scene. Its 60 s music clip loops and is
		// set to play on awake, which takes effect once the prefab is instantiated.
		EngineHost.AddResource("BG", EngineHost.Prefab("BG", go => Sound(go, "music", 60, true, true)));

		// This array is indexed in step with Names and must have the same length; the seven null
		// entries, Track1 to Track7, fall back to Track.
		Action[] builders = { Loading, Menu, null, null, null, null, null, null, null, Info };
		for (int i = 0; i < Names.Length; i++)
		{
			// A lambda that captured the loop variable i would read its final value, 10, and would
			// run out of range when called. Copying name and build into locals gives each lambda
			// its own values.
			string name = Names[i];
			Action build = builders[i] ?? Track;
			// The builder runs when the scene loads, not here, and the log line comes before any
			// object of the scene exists.
			EngineHost.RegisterScene(name, () => { EngineHost.print("Loaded scene " + name); build(); });
		}
	}

	/// <summary>Loads the scene (name or build index) and runs its first frame, as the engine does before the player sees it.</summary>
	public static void Open(object scene)
	{
		// LoadScene builds the scene and wakes it, but Start only runs inside a frame, so this
		// Frame call leaves the scene started before the first command reaches Player.
		EngineHost.LoadScene(scene);
		EngineHost.Frame();
	}

	static Sprite Blank(string name, int width = 100, int height = 100)
	{
		// The rect covers the whole texture and the pivot is its center, so the sprite is centered
		// on its object.
		return Sprite.Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
	}

	static AudioClip Silent(string name, float seconds)
	{
		// The clip has one channel at 44100 Hz. The cast to int truncates the sample count: 0.2 s
		// gives 8820 samples.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	/// <summary>
	/// Each call makes a new silent clip of its own. By default the source neither loops nor plays
	/// on awake, so a script has to start it.
	/// </summary>
	static AudioSource Sound(GameObject go, string clip, float seconds, bool loop = false, bool playOnAwake = false)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Silent(clip, seconds);
		source.loop = loop;
		source.playOnAwake = playOnAwake;
		return source;
	}

	static GameObject Obj(string name, float x, float y, float z = 0, GameObject parent = null)
	{
		var go = new GameObject(name);
		// Because worldPositionStays is false, the coordinates that follow are relative to the
		// parent; a HUD child at (1.5, 4) ends up at world (1.5, 1004).
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject SpriteObj(string name, float x, float y, GameObject parent = null, int width = 100, int height = 100)
	{
		GameObject go = Obj(name, x, y, 0, parent);
		go.AddComponent<SpriteRenderer>().sprite = Blank(name, width, height);
		return go;
	}

	static GameObject Button(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
	{
		// The sprite is 200×100 pixels and the collider 2×1 units, so the collider's bounds center
		// is the point Player.Touch aims at.
		GameObject go = SpriteObj(name, x, y, parent, 200, 100);
		go.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
		go.tag = tag;
		return go;
	}

	static GameObject Text(string name, float x, float y, string text = "", GameObject parent = null)
	{
		GameObject go = Obj(name, x, y, 0, parent);
		go.AddComponent<TextMesh>().text = text;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static Camera Cam(string name, float x, float y, float size, bool main)
	{
		// The camera sits at z -10, so objects at z 0 lie in front of it with a positive screen
		// depth, which Player.Touch requires.
		GameObject go = Obj(name, x, y, -10);
		// Only a camera built with main set gets the MainCamera tag; each scene builds exactly one
		// such camera.
		if (main) go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera>();
		camera.orthographicSize = size;
		return camera;
	}

	static void Loading()
	{
		Cam("Main Camera", 0, 0, 5, true);
		SpriteObj("LoadingBG", 0, 0);
		LoadingBar bar = Obj("LoadingBar", 0, 0).AddComponent<LoadingBar>();
		bar.emptyTexGUI = Obj("emptyTexGUI", 0, 0);
		bar.emptyTexGUI.AddComponent<GUITexture>();
		bar.fullTexGUI = Obj("fullTexGUI", 0, 0);
		bar.fullTexGUI.AddComponent<GUITexture>();
		// AssetBundleControl is made as a prefab, so it stays out of the scene until some script
		// instantiates it.
		Obj("AssetBundleManager", 0, 0).AddComponent<AssetBundleManager>().assetBundleControl =
			EngineHost.Prefab("AssetBundleControl", go => go.AddComponent<AssetBundleControl>());
		GameObject gui = Obj("DownloadText", 0, 3);
		gui.AddComponent<GUIText>();
		LoadAssetBundle load = Button("Menu", 0, -2).AddComponent<LoadAssetBundle>();
		// The BUNDLE_URL environment variable takes precedence. Otherwise the URL points at
		// Menu.bundle in the program's base directory.
		load.BundleURLANDROID = Environment.GetEnvironmentVariable("BUNDLE_URL") ?? "file://" + Path.Combine(AppContext.BaseDirectory, "Menu.bundle");
		load.AssetName = "Menu";
		load.version = 1;
		load.gui = gui;
	}

	static GameObject NavButtonObj(string name, NavButton.ButtonType type, float x, float y, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = Button(name, x, y, parent, tag);
		go.AddComponent<NavButton>().buttonType = type;
		return go;
	}

	static void Menu()
	{
		Cam("Main Camera", 0, 0, 5, true);
		SpriteObj("Background", 0, 0, null, 1000, 800);
		Text("Score", -6, 4.5f, "0");
		SpriteObj("ScoreImage", -7.5f, 4.5f);
		Text("Price", 2, -2.5f);
		SpriteObj("PriceImage", 1, -2.5f);
		Sound(Obj("SoundMain", 0, 0), "click", 0.2f);
		var maps = new GameObject[7];
		for (int i = 0; i < maps.Length; i++)
			maps[i] = SpriteObj("map" + (i + 1), i == 0 ? 0 : 20, 0.5f, null, 600, 400);
		var slots = new[] { Obj("mapPos0", -20, 0.5f), Obj("mapPos1", 0, 0.5f), Obj("mapPos2", 20, 0.5f) };

		GameObject buttons = Obj("Buttons", 0, 0);
		// Several of the menu's buttons carry the same Hide tag as this parent, so code that looks
		// objects up by that tag finds all of them.
		buttons.tag = "Hide";
		GameObject race1 = NavButtonObj("race1", NavButton.ButtonType.start, 0, -1.5f, buttons);
		Sound(race1, "start", 0.5f);
		// The normal texture is the sprite the button already shows, and the pushed texture is a
		// separate blank sprite.
		race1.GetComponent<NavButton>().raceTexture = race1.GetComponent<SpriteRenderer>().sprite;
		race1.GetComponent<NavButton>().raceTexturePushed = Blank("race1Pushed");
		NavButtonObj("Purchase", NavButton.ButtonType.Purchase, 0, -3.5f);
		NavButtonObj("mapMoveLeft", NavButton.ButtonType.mapMoveLeft, 6, 0.5f, null, "Hide");
		NavButtonObj("mapMoveRight", NavButton.ButtonType.mapMoveRight, -6, 0.5f, null, "Hide");
		NavButtonObj("rate", NavButton.ButtonType.rate, -6.5f, -4, null, "Hide");
		NavButtonObj("info", NavButton.ButtonType.info, 6.5f, -4, null, "Hide");
		NavButtonObj("MoreGames", NavButton.ButtonType.MoreGames, 6.5f, 4.5f, null, "Hide");

		GameObject rateMes = SpriteObj("RateMes", 0, 0, null, 800, 400);
		NavButtonObj("Love", NavButton.ButtonType.Love, -3, -1, rateMes);
		NavButtonObj("NeedWork", NavButton.ButtonType.NeedWork, 0, -1, rateMes);
		NavButtonObj("MaybeLater", NavButton.ButtonType.MaybeLater, 3, -1, rateMes);
		GameObject needWorksMes = SpriteObj("NeedWorksMes", 0, 0, null, 800, 400);
		needWorksMes.AddComponent<Deactivate>();
		GameObject quit = SpriteObj("Quit Message", 0, 0, null, 800, 400);
		NavButtonObj("Yes", NavButton.ButtonType.Yes, -2, -1, quit);
		NavButtonObj("No", NavButton.ButtonType.No, 2, -1, quit);

		LoadingScreen loading = Obj("LoadingScreen", 0, 0).AddComponent<LoadingScreen>();
		loading.loadingScreen = SpriteObj("LoadingMark", 0, -3);
		// Both loading screen objects start inactive, so Seen and Player.Show leave them out until
		// a script activates them.
		loading.loadingScreen.SetActive(false);
		loading.loadingScreenBG = SpriteObj("LoadingScreenBG", 0, 0, null, 1000, 800);
		loading.loadingScreenBG.SetActive(false);
		Obj("IAPUnlock", 0, 0).AddComponent<IAPUnlock>().locked = SpriteObj("locked", 0, 0.5f);

		MenuControl menu = Obj("MenuControl", 0, 0).AddComponent<MenuControl>();
		menu.maps = maps;
		menu.mapsPos = slots;
		menu.menuGui = SpriteObj("menuGui", 0, 3.5f);
		menu.RateMes = rateMes;
		menu.NeedWorksMes = needWorksMes;
	}

	static void Info()
	{
		Cam("Main Camera", 0, 0, 5, true);
		SpriteObj("Background", 0, 0);
		Button("Back", -6, -4).AddComponent<Back>().levelToLoad = "Menu";
	}

	/// <summary>Four wheel colliders on children of a car, each with a wheel that follows it.</summary>
	static WheelCollider[] Wheels(GameObject car, float radius)
	{
		var wheels = new WheelCollider[4];
		for (int i = 0; i < 4; i++)
		{
			// Index i gives the side from i % 2 (even is left, x -0.9) and the axle from i < 2
			// (front, z +1.3). For example, i = 3 gives WheelRR at (0.9, -0.3, -1.3). Callers rely
			// on the order FL, FR, RL, RR.
			GameObject go = Obj(new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" }[i], i % 2 == 0 ? -0.9f : 0.9f, -0.3f, i < 2 ? 1.3f : -1.3f, car);
			wheels[i] = go.AddComponent<WheelCollider>();
			wheels[i].radius = radius;
			// The child Wheel object gets a WheelAlignScript pointed at its collider.
			Obj("Wheel", 0, 0, 0, go).AddComponent<WheelAlignScript>().CorrespondingCollider = wheels[i];
		}
		return wheels;
	}

	static GameObject Car(string name, string tag, float x, float z)
	{
		GameObject car = Obj(name, x, 0.6f, z);
		car.tag = tag;
		// A yaw of 90° turns the car's local forward (+z) toward world +x, the direction the road
		// runs, and the 4-unit length of the collider lies along it.
		car.transform.rotation = Quaternion.Euler(0, 90, 0);
		car.AddComponent<Rigidbody>().mass = 1000;
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
		return car;
	}

	static AICar AICarObj(string name, string tag, float x, float z, int track, GameObject player)
	{
		GameObject car = Car(name, tag, x, z);
		Sound(car, "aiengine", 5, true);
		WheelCollider[] wheels = Wheels(car, 0.2f);
		AICar ai = car.AddComponent<AICar>();
		ai.playerCar = player;
		ai.FrontLeftWheel = wheels[0];
		ai.FrontRightWheel = wheels[1];
		ai.RearLeftWheel = wheels[2];
		ai.RearRightWheel = wheels[3];
		ai.centerOfMass = Obj("CenterOfMass", 0, -0.3f, 0, car).transform;
		// The five gear ratios go from the lowest gear to the highest.
		ai.GearRatio = new[] { 8f, 5f, 3.5f, 2.5f, 1.8f };
		ai.maxEngineTorque = 3000;
		ai.downForceFactor = 1;
		ai.speedFactor = 100;
		ai.distanceToPassWaypoint = 5;
		ai.crashSound = Sound(Obj("Crash", 0, 0, 0, car), "crash", 1);
		ai.aiCarTrack = track;
		// The limiter is added but switched off, so it caps nothing until a script enables it.
		car.AddComponent<SimpleVelocityLimiter>().maxVelocity = 10;
		car.GetComponent<SimpleVelocityLimiter>().enabled = false;
		return ai;
	}

	/// <summary>
	/// A track: the road runs along +x at z 0 through checkpoints 1..5 (8 s each, the last 10 s),
	/// pickups and obstacles; the AI lane runs beside it at z 10 along its waypoints. The HUD lies
	/// in front of the second camera; the end screen's forward button shows once the next track is
	/// unlocked.
	/// Track6 has a 1-second tank (the empty-tank ending), Track7 sixteen obstacles from the start
	/// (the damage-16 ending).
	/// </summary>
	static void Track()
	{
		// LoadScene sets loadedLevelName before calling the builder, so this reads the name of the
		// Track scene being built, for example "Track6".
		string level = Application.loadedLevelName;
		// The main camera is centered at x 250 on the road. The second camera at y 1000 looks at
		// the HUD and the end screen, which are built there.
		Cam("Main Camera", 250, 0, 60, true);
		Cam("GUIControl3DText", 0, 1000, 5, false);
		// The ground is 1400 wide and centered at x 500, so it spans x -200 to 1200, and its top
		// face is at y 0.
		Obj("Ground", 500, -0.5f).AddComponent<BoxCollider>().size = new Vector3(1400, 1, 200);
		// This trigger has the ground's footprint 50 units lower, where a car that falls off the
		// ground passes through it.
		BoxCollider reset = Obj("TerrainResetCollider", 500, -50).AddComponent<BoxCollider>();
		reset.size = new Vector3(1400, 1, 200);
		reset.isTrigger = true;
		Sound(Obj("Sound", 0, 0), "obstaclehit", 0.5f);

		GameObject car = Car("Car_RapidUnity", "PlayerCar", 0, 0);
		Sound(car, "engine", 5, true, true);
		Obj("Car", 0, 0, 0, car);
		WheelCollider[] wheels = Wheels(car, 0.4f);
		VehicleControl vehicle = car.AddComponent<VehicleControl>();
		vehicle.FrontLeftWheel = wheels[0];
		vehicle.FrontRightWheel = wheels[1];
		vehicle.RearLeftWheel = wheels[2];
		vehicle.RearRightWheel = wheels[3];
		vehicle.maxTorque = 600;
		vehicle.maxSteerAngle = 30;
		vehicle.startAcceleration = 5000;
		car.rigidbody.drag = 0.2f;

		GameObject hudRoot = Obj("HUD", 0, 1000);
		GameObject tacho = Text("Tacho", -6, 4, "", hudRoot);
		GameObject time = Text("Time", 0, 4, "", hudRoot);
		GameObject timeText = Text("secondsleft", 1.5f, 4, "", hudRoot);
		GameObject countdown = Text("Countdown", 0, 1, "", hudRoot);
		GameObject timePlus = Text("TimePlus", 0, 2.5f, "", hudRoot);
		GameObject raceScore = Text("RaceScore", 0, 2, "", hudRoot);
		GameObject bonus = Text("Bonus", 0, 1, "", hudRoot);
		GameObject left = SpriteObj("controlButtonLeft", -7, -4, hudRoot, 150, 150);
		GameObject right = SpriteObj("controlButtonRight", 7, -4, hudRoot, 150, 150);
		foreach (GameObject button in new[] { left, right })
		{
			button.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1);
			// Both touch buttons get the same 1.5-unit collider, and the reference comparison
			// picks which of them is left.
			button.AddComponent<ControlButton>().controlButtonType = button == left ? ControlButton.ControlButtonType.left : ControlButton.ControlButtonType.right;
		}
		GameObject indicator = SpriteObj("Indicator", 0, 0, hudRoot);
		FuelIndicator fuel = SpriteObj("FuelIndicator", -6, -3, hudRoot).AddComponent<FuelIndicator>();
		fuel.pathTofuelImageFolder = "fuel";
		fuel.fuelImageCount = 20;
		// Only Track6 gets a 1-second tank; the other tracks get 20 seconds.
		fuel.remainingFuelForSeconds = level == "Track6" ? 1 : 20;
		fuel.Indicator = indicator;
		SpriteObj("CarDamage", 6, -3, hudRoot).AddComponent<CarDamage>();
		SpriteObj("Pause", 7, 4, hudRoot).AddComponent<BoxCollider>();
		Button("Yes", -2, -1, hudRoot);
		Button("No", 2, -1, hudRoot);
		SpriteObj("Messages_Quit", 0, 1, hudRoot, 600, 200);
		GameObject help = Obj("Help", 0, -1, 0, hudRoot);
		SpriteObj("left", -3, 0, help).AddComponent<Move_Animate>();
		SpriteObj("right", 3, 0, help).AddComponent<Move_Animate>();
		SpriteObj("LooseAnimation", 0, 0, hudRoot);
		GameObject winAnimation = SpriteObj("WinAnimation", 0, 0, hudRoot);

		GameObject endscreen = Obj("EndScreen", 0, 1000);
		SpriteObj("EndScreen 1", 0, 0, endscreen, 800, 480);
		Button("btn_home", -2, -3, endscreen).AddComponent<EndscreenButton>().buttonType = EndscreenButton.ButtonType.home;
		Button("btn_retry", 2, -3, endscreen).AddComponent<EndscreenButton>().buttonType = EndscreenButton.ButtonType.retry;
		Button("btn_forward", 5.5f, -3, endscreen).AddComponent<EndscreenButton>().buttonType = EndscreenButton.ButtonType.forward;
		Text("guiWinloose", 0, 3, "Race over", endscreen);
		GameObject scoreText = Text("score_textbox", 0, 0, "", endscreen);
		SpriteObj("LoadingMarkEnd", 0, -1.5f, endscreen);
		// The end screen is built fully and then deactivated, and its children stay hidden with
		// it.
		endscreen.SetActive(false);

		for (int i = 1; i <= 5; i++)
		{
			// Checkpoints are named "1" to "5" and stand at x 100 to 500. Their 12-unit trigger
			// spans z -6 to 6 across the road and misses the AI lane at z 10.
			GameObject cp = SpriteObj(i.ToString(), 100 * i, 1);
			BoxCollider box = cp.AddComponent<BoxCollider>();
			box.size = new Vector3(2, 6, 12);
			box.isTrigger = true;
			cp.AddComponent<Checkpoint>().timeToNextCheckpoint = i == 5 ? 10 : 8;
		}
		var pickups = new[] { PickUpItem.PickUp.Coin25, PickUpItem.PickUp.Coin50, PickUpItem.PickUp.Fuel, PickUpItem.PickUp.Coin70,
			PickUpItem.PickUp.Time, PickUpItem.PickUp.Coin100, PickUpItem.PickUp.Coin200, PickUpItem.PickUp.Coin300 };
		for (int i = 0; i < pickups.Length; i++)
		{
			// The enum name gives object names such as PickUpCoin25. The positions run 60 + 50·i,
			// from x 60 up to Coin300 at x 410.
			GameObject item = Obj("PickUp" + pickups[i], 60 + 50 * i, 1);
			BoxCollider box = item.AddComponent<BoxCollider>();
			box.size = new Vector3(2, 2, 4);
			box.isTrigger = true;
			item.AddComponent<PickUpItem>().pickUp = pickups[i];
		}
		float[] obstacles = { 375, 475 };
		// On Track7 the two default obstacles are replaced by sixteen, at x 20, 32, … up to 200
		// (20 + 12·15), all before the first checkpoint.
		if (level == "Track7")
		{
			obstacles = new float[16];
			for (int i = 0; i < 16; i++)
				obstacles[i] = 20 + 12 * i;
		}
		foreach (float x in obstacles)
		{
			GameObject obstacle = SpriteObj("Obstacle", x, 0.6f);
			obstacle.AddComponent<Rigidbody>();
			obstacle.AddComponent<BoxCollider>();
			obstacle.AddComponent<Obstacles>();
		}

		// This puts 19 waypoints on the AI lane at z 10, from x 20 to 740 in steps of 40, with the
		// brake zone at x 680 among them.
		for (float x = 20; x <= 740; x += 40)
			Obj("WayPoint", x, 3, 10).AddComponent<WayPoint>();
		BoxCollider zone = Obj("BrakeZone", 680, 1, 10).AddComponent<BoxCollider>();
		zone.size = new Vector3(20, 4, 12);
		zone.isTrigger = true;
		zone.gameObject.AddComponent<BrakeZone>().brakingPower = 20;
		AICarObj("AICar1", "AI", -5, 10, 0, car);
		// The second AI car starts on track 4, beside the road at x 290, with both its script and
		// its engine sound off.
		AICar waiting = AICarObj("AICar2", "AIafterCheckpoint", 290, 14, 4, car);
		waiting.enabled = false;
		waiting.audio.enabled = false;
		// The car's 90° yaw turns the local offset (7, 0, 0) into world z 14 − 7 = 7 and lays the
		// 30-unit side along z. The trigger therefore spans z -8 to 22 at x 290, across both the
		// road and the lane.
		BoxCollider activation = Obj("ActivationTrigger", 7, 0, 0, waiting.gameObject).AddComponent<BoxCollider>();
		activation.size = new Vector3(30, 4, 4);
		activation.isTrigger = true;
		activation.gameObject.AddComponent<AICarCP>();

		// The SimpleCar drives on its own lane at z -20, and its container holds a single waypoint
		// at x 60.
		GameObject simple = Car("SimpleCar", "Untagged", -5, -20);
		WheelCollider[] simpleWheels = Wheels(simple, 0.2f);
		GameObject container = Obj("SimpleWaypoints", 0, 0);
		Obj("SimpleWaypoint1", 60, 0.6f, -20, container);
		AICarSimple follower = simple.AddComponent<AICarSimple>();
		follower.CarTransform = simple.transform;
		follower.WCFrontLeft = simpleWheels[0];
		follower.WCFrontRight = simpleWheels[1];
		follower.WCRearLeft = simpleWheels[2];
		follower.WCRearRight = simpleWheels[3];
		follower.waypointContainer = container;

		GameObject sounds = Obj("SoundManager", 0, 0);
		SoundManager soundManager = sounds.AddComponent<SoundManager>();
		// Each SoundManager source sits on its own child object, so the sources can play at the
		// same time.
		soundManager.acPickupTime = Sound(Obj("PickupTime", 0, 0, 0, sounds), "pickuptime", 0.5f);
		soundManager.acPickupPoint = Sound(Obj("PickupPoint", 0, 0, 0, sounds), "coin", 0.5f);
		soundManager.acPickupFuel = Sound(Obj("PickupFuel", 0, 0, 0, sounds), "pickupfuel", 0.5f);
		soundManager.acPassCheckPoint = Sound(Obj("PassCheckPoint", 0, 0, 0, sounds), "checkpoint", 0.5f);
		soundManager.acPassFinishLine = Sound(Obj("PassFinishLine", 0, 0, 0, sounds), "finishline", 0.5f);
		soundManager.crash = Sound(Obj("Crash", 0, 0, 0, sounds), "crash", 0.5f);
		soundManager.obstacleRotation = Sound(Obj("ObstacleRotation", 0, 0, 0, sounds), "obstaclerotation", 0.5f);
		soundManager.win = Sound(Obj("Win", 0, 0, 0, sounds), "win", 1);
		// The countdown and end-screen sounds are handed over as bare clips with no source of
		// their own.
		soundManager.audioClipCountdown = Silent("countdown", 4);
		soundManager.audioClipEndscreen = Silent("endscreen", 1);
		GameObject soundtrack = Obj("Soundtrack", 0, 0);
		SoundtrackControl soundtrackControl = soundtrack.AddComponent<SoundtrackControl>();
		soundtrackControl.source = Sound(soundtrack, "soundtrack", 1);
		// The soundtrack source gets a 1 s clip of its own, and the two longer clips are kept
		// apart in the array.
		soundtrackControl.soundtrack = new[] { Silent("track1", 30), Silent("track2", 40) };

		Obj("QuitMessages", 0, 0).AddComponent<QuitMessages>();
		GUIControl gui = Obj("GUIControl", 0, 0).AddComponent<GUIControl>();
		gui.tacho = tacho;
		gui.time = time;
		gui.timeText = timeText;
		gui.countdown = countdown;
		gui.timePlus = timePlus;
		gui.completeScore = raceScore;
		gui.completeBonus = bonus;
		gui.completeCoins = scoreText;
		gui.leftButton = left;
		gui.rightButton = right;
		LapControl lapControl = Obj("LapControl", 0, 0).AddComponent<LapControl>();
		// With lapsMax set to 1, the race is a single lap.
		lapControl.lapsMax = 1;
		Obj("WinAniControl", 0, 0).AddComponent<WinAniCOntrol>().winAnimation = winAnimation;
		AIControl aiControl = Obj("AIControl", 0, 0).AddComponent<AIControl>();
		GameControl game = Obj("GameControl", 0, 0).AddComponent<GameControl>();
		// GameControl gets references to the lap, GUI, AI and sound components built above, so
		// these assignments have to come after those objects exist.
		game.gameMode = GameControl.GameMode.againstTime;
		game.lapControl = lapControl;
		game.guiControl = gui;
		game.aiControl = aiControl;
		game.soundManager = soundManager;
		game.endscreenGUI = endscreen;
		game.timeToBeat = 10;
	}
}
