/*
 * Builds each scene's objects in creation order and hands them to Engine to wake and start. Load
 * clears the scene before it, so nothing from the scene just left can still be found. Follow turns
 * the last requested level back into a build index and loads it, so a caller can move from scene
 * to scene after a button asks for one. Creation order matters because Find returns the first
 * active match and Engine wakes behaviours in that order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds each scene's objects in code, as its scene file would hold them, with
/// blank placeholders for the art, and runs it. Build indexes: 0 loading, 1 the menu "scene1"
/// (not among these scripts: an empty scene here), 2 level selection, 3 gameplay.
/// </summary>
public static class Scenes
{
	public static void Load(int buildIndex)
	{
		// Clearing first also drops pending Invokes; without it, Find could return an object of
		// the scene just left.
		Engine.Clear();
		// Index 1, and any index without a branch, builds nothing, but the scene is still run and
		// logged.
		if (buildIndex == 0) {
			new GameObject("Loading").AddComponent<Loading>();
		} else if (buildIndex == 2) {
			LevelSelectionScene();
		} else if (buildIndex == 3) {
			GameplayScene();
		}
		// Run records loadedLevel, calls Awake on every active behaviour, then Start on those
		// still enabled and active, all before the caller steps a frame.
		Engine.Run(buildIndex);
		Debug.Log("Loaded scene " + buildIndex);
	}

	/// <summary>Loads the scene that the last LoadLevel or LoadLevelAsync asked for.</summary>
	public static void Follow()
	{
		// For example, a request of "3" loads gameplay and "scene1" the empty menu; a null request
		// or any other name makes int.Parse throw.
		Load(Application.requestedLevel == "scene1" ? 1 : int.Parse(Application.requestedLevel));
	}

	static GameObject Child(GameObject parent, string name, string tag = "Untagged")
	{
		// The GameObject constructor registers the child with Engine, so it can be found while it
		// and every parent are active.
		GameObject child = new GameObject(name) { tag = tag };
		child.transform.SetParent(parent.transform);
		return child;
	}

	static Sprite[] Sprites(int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++) {
			// Names run from "0" to count-1, so a slot's sprite name reads as the level it shows.
			sprites[i] = new Sprite { name = "" + i };
		}
		return sprites;
	}

	static void LevelSelectionScene()
	{
		LevelSelection picker = new GameObject("LevelSelection").AddComponent<LevelSelection>();
		picker.LevelsContainer = new GameObject("LevelsContainer");
		for (int i = 0; i < 3; i++) {
			GameObject slot = Child(picker.LevelsContainer, "Slot" + i);
			slot.AddComponent<Image>();
			slot.AddComponent<Animator>();
			// The lock is each slot's first child and starts hidden.
			Child(slot, "Lock").SetActive(false);
		}
		picker.levelSwaps = new GameObject[3];
		picker.levelSprites = Sprites(10);
		picker.leftbtn = new GameObject("Left").AddComponent<Button>();
		picker.rightbtn = new GameObject("Right").AddComponent<Button>();
		picker.ad = picker.gameObject.AddComponent<AudioSource>();
		picker.ac = new AudioClip { name = "click" };
	}

	static void GameplayScene()
	{
		// The second and third police cars start inactive, so Find returns null for them unless
		// something switches them on.
		GameObject police2 = new GameObject("police_car2");
		police2.SetActive(false);
		GameObject police3 = new GameObject("police_car3");
		police3.SetActive(false);
		new GameObject("police_car1");

		// LevelManager comes first: its Start switches the other levels off before theirs run.
		LevelManager manager = new GameObject("LevelManager").AddComponent<LevelManager>();
		manager.levels = new GameObject("levels");
		for (int i = 0; i < 10; i++) {
			GameObject level = Child(manager.levels, "Level" + i);
			GameObject starting = Child(level, "starting", "starting");
			// Level i puts the car's start at (10i, 0, 50) and the police at z 20, the second 5 to
			// the right and the third 5 to the left: level 5 gives (50,0,50), (50,0,20) and
			// (55,0,20).
			starting.transform.localPosition = new Vector3(10 * i, 0, 50);
			starting.transform.rotation = new Quaternion(0, 1, 0, 0);
			Child(level, "police_starting_point").transform.localPosition = new Vector3(10 * i, 0, 20);
			Child(level, "police_2_starting_point").transform.localPosition = new Vector3(10 * i + 5, 0, 20);
			Child(level, "police_3_starting_point").transform.localPosition = new Vector3(10 * i - 5, 0, 20);
			// Levels 0 to 3 get Level1, 4 to 7 get Level4 with the second police car, and 8 and 9
			// get Level8 with both.
			if (i < 4) {
				level.AddComponent<Level1>();
			} else if (i < 8) {
				level.AddComponent<Level4>().police2 = police2;
			} else {
				Level8 level8 = level.AddComponent<Level8>();
				level8.police2 = police2;
				level8.police3 = police3;
			}
		}

		GameObject car = new GameObject("gangster_car") { tag = "gangster" };
		car.AddComponent<GangsterCar>();
		car.AddComponent<EVP.VehicleAudio>();
		// The engine sound is a child of the car, so it is hidden whenever the car is.
		Child(car, "engine_audio", "gangster_audio").AddComponent<AudioSource>();
		new GameObject("siren") { tag = "police_audio" }.AddComponent<AudioSource>();
		new GameObject("objective") { tag = "objective_audio" }.AddComponent<AudioSource>();
		new GameObject("end") { tag = "end" }.AddComponent<Collider>();
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<EVP.VehicleCameraController>();
		camera.AddComponent<AudioSource>();

		GameManager gm = new GameObject("Game Manager").AddComponent<GameManager>();
		gm.vc = car.AddComponent<EVP.VehicleController>();
		// One reward per level index: finishing level 3 pays 800.
		gm.level_cash = new int[] { 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1500 };
		gm.panels = new GameObject[6];
		// The index of each panel name is the one the tests read: 0 HUD, 1 Pause, 2 Complete, 3
		// Busted, 4 TimeUp, 5 FinalComplete.
		string[] panelNames = { "HUD", "Pause", "Complete", "Busted", "TimeUp", "FinalComplete" };
		for (int i = 0; i < 6; i++) {
			gm.panels[i] = new GameObject(panelNames[i]);
		}
		Child(gm.panels[0], "GameCash").AddComponent<Text>();
		GameObject timer = Child(gm.panels[0], "Timer");
		// TimerScript takes its Text from its own object in Start, so both must share the timer
		// object.
		timer.AddComponent<Text>();
		gm.timer = timer.AddComponent<TimerScript>();
		// The order matches the saved Steer value: 0 tilt, 1 wheel, 2 buttons.
		gm.steeringControls = new GameObject[] { Child(gm.panels[0], "TiltControls"), Child(gm.panels[0], "SteeringWheel"), Child(gm.panels[0], "SteerButtons") };
		gm.steeringControls[1].AddComponent<SteeringWheel>();
		gm.total_cash = Child(gm.panels[2], "total_cash").AddComponent<Text>();
		gm.message = new GameObject("message");
		gm.message.AddComponent<Text>();
		gm.RateUsDialogue = new GameObject("RateUs");
		gm.RateUsDialogue.SetActive(false);
		gm.PopupPanel = new GameObject("Popup");
		gm.PopupPanel.SetActive(false);
		gm.ad = gm.gameObject.AddComponent<AudioSource>();
		gm.GP = new AudioClip { name = "GP" };
		gm.btnclick = new AudioClip { name = "btnclick" };
		gm.levelComplete = new AudioClip { name = "levelComplete" };
		gm.levelFailed = new AudioClip { name = "levelFailed" };
		gm.Warning = new AudioClip { name = "Warning" };
		gm.TimeUp1 = new AudioClip { name = "TimeUp1" };
		gm.vehicles = gm.gameObject.AddComponent<VehiclesManager>();
		gm.vehicles.car = car;
		AllGameIcons icons = gm.gameObject.AddComponent<AllGameIcons>();
		icons.icons = new Image[4];
		for (int i = 0; i < 4; i++) {
			icons.icons[i] = Child(gm.panels[5], "Icon" + i).AddComponent<Image>();
		}
		icons.iconSprites = Sprites(6);
	}
}
