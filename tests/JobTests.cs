/*
 * The constructor resets the static state: saved prefs, time scale, the requested and chosen
 * level, and the tilt. It then captures the console, so Printed can count what Debug.Log, load
 * requests and service calls wrote. Picker and Play load a scene through Scenes. Engine.Step
 * advances frames so Start, Update and due Invokes run. The assertions read PlayerPrefs, active
 * panels, audio sources and positions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, then the rules they rest on; each builds its scene as the
/// example does and presses what a player presses.
/// </summary>
public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so the counts start at zero every time.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		// A test that ends paused or timed out leaves the scale at 0, which would zero every
		// frame's deltaTime in the next test.
		Time.timeScale = 1f;
		// Null lets a test assert that no load was asked for.
		Application.requestedLevel = null;
		LevelSelection.current_level = 0;
		Input.acceleration = new Vector3();
		System.Console.SetOut(output);
	}

	/// <summary>
	/// Counts the output lines that contain the text, so two calls give 2.
	/// </summary>
	int Printed(string text) => output.ToString().Split('\n').Count(line => line.Contains(text));

	static LevelSelection Picker(int unlocked)
	{
		// Saved before the load, because the slot layout is already set when Load returns.
		PlayerPrefs.SetInt("Level", unlocked);
		Scenes.Load(2);
		return GameObject.Find("LevelSelection").GetComponent<LevelSelection>();
	}

	// Each slot in sibling order: its level, "*" when locked, and its x.
	static string Slots(LevelSelection picker)
	{
		Transform container = picker.LevelsContainer.transform;
		// For example, "4@0" is unlocked level 4 in the centre and "5*@250" is locked level 5 at x
		// 250.
		return string.Join(" ", Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i)).Select(slot =>
			slot.GetComponent<UnityEngine.UI.Image>().sprite.name + (slot.GetChild(0).gameObject.activeSelf ? "*" : "") + "@" + slot.localPosition.x));
	}

	static GameManager Play(int level)
	{
		// Set before loading, as Select does, so the level scripts set up this level.
		LevelSelection.current_level = level;
		Scenes.Load(3);
		return GameObject.Find("Game Manager").GetComponent<GameManager>();
	}

	static void Finish(string tag = "end")
	{
		// A new collider with the given tag; only "end" counts as the finish.
		Collider other = new GameObject("trigger") { tag = tag }.AddComponent<Collider>();
		GameObject.FindWithTag("gangster").GetComponent<GangsterCar>().OnTriggerEnter(other);
	}

	static int[] ActivePanels(GameManager gm) => Enumerable.Range(0, gm.panels.Length).Where(i => gm.panels[i].activeSelf).ToArray();

	/// <summary>
	/// Throws if no active object has the tag.
	/// </summary>
	static AudioSource Audio(string tag) => GameObject.FindWithTag(tag).GetComponent<AudioSource>();

	[Fact]
	public void Loading_AsksForTheMenuAndHidesTheBanner()
	{
		// Loading alone, with no frame stepped, asks for the menu by name and hides the banner
		// once.
		Scenes.Load(0);
		Assert.Equal("scene1", Application.requestedLevel);
		Assert.Equal(1, Printed("hideBanner"));
		GameObject.Find("Loading").GetComponent<Loading>().NewGameIcon();
		Assert.Equal(1, Printed("OpenURL https://play.google.com/store/apps/details?id="));
	}

	[Fact]
	public void PickerOpens_OnTheUnlockedLevelWithTheLaterOnesLocked()
	{
		LevelSelection picker = Picker(4);
		// Level 4 is centred and unlocked, with 5 and 6 locked on either side.
		Assert.Equal("6*@-250 5*@250 4@0", Slots(picker));
		// Both arrows start disabled and are back once 1.1 seconds of frames have run.
		Assert.False(picker.leftbtn.interactable || picker.rightbtn.interactable);
		Engine.Step(1.1f);
		Assert.True(picker.leftbtn.interactable && picker.rightbtn.interactable);
	}

	[Fact]
	public void Browse_TurnsTheSlotsBothWays()
	{
		LevelSelection picker = Picker(4);
		Engine.Step(1.1f);
		// Right plays the click, disables the arrows and turns the slots one step, bringing 5 to
		// the centre.
		picker.Right();
		Assert.True(picker.ad.isPlaying);
		Assert.False(picker.leftbtn.interactable || picker.rightbtn.interactable);
		Assert.Equal("7*@-250 6*@250 5*@0", Slots(picker));
		// After a turn the right arrow is still off at 1.1 s, and both are on by 1.3 s.
		Engine.Step(1.1f);
		Assert.False(picker.rightbtn.interactable);
		Engine.Step(0.2f);
		Assert.True(picker.leftbtn.interactable && picker.rightbtn.interactable);
		picker.Left();
		Assert.Equal("6*@-250 5*@250 4@0", Slots(picker));
	}

	[Fact]
	public void Pick_SelectsTheCentreLevelUnlessLocked_AndBackGoesHome()
	{
		LevelSelection picker = Picker(4);
		// Right and Left are called without stepping, so they work while the arrows are not
		// interactable.
		picker.Right();
		// Level 5 is locked, so Select asks for no scene.
		picker.Select();
		Assert.Null(Application.requestedLevel);
		picker.Left();
		picker.Select();
		// Selecting level 4 stores it and asks for build index 3, the gameplay scene; Back then
		// asks for index 1, the menu.
		Assert.Equal(4, LevelSelection.current_level);
		Assert.Equal("3", Application.requestedLevel);
		picker.Back();
		Assert.Equal("1", Application.requestedLevel);
	}

	[Fact]
	public void LevelSetUp_PlacesTheCarAndThePolice()
	{
		Play(5);
		GameObject[] levels = GameObject.Find("LevelManager").GetComponent<LevelManager>().Level;
		Assert.Equal(new[] { 5 }, Enumerable.Range(0, 10).Where(i => levels[i].activeSelf).ToArray());
		Transform car = GameObject.FindWithTag("gangster").transform;
		// Level 5's start is (10×5, 0, 50), and the car takes its rotation too.
		Assert.Equal(new Vector3(50, 0, 50), car.position);
		Assert.Equal(new Quaternion(0, 1, 0, 0), car.rotation);
		// A Level4 level places the first and second police cars and leaves the third off.
		Assert.Equal(new Vector3(50, 0, 20), GameObject.Find("police_car1").transform.position);
		Assert.Equal(new Vector3(55, 0, 20), GameObject.Find("police_car2").transform.position);
		Assert.Null(GameObject.Find("police_car3"));
	}

	[Fact]
	public void LevelSetUp_LevelOneLeavesThePoliceOff_LevelEightAddsTheThird()
	{
		// Level 0 leaves the second car hidden; level 9 shows it and puts the third at 10×9−5 = 85
		// on x.
		Play(0);
		Assert.Null(GameObject.Find("police_car2"));
		Play(9);
		Assert.Equal(new Vector3(85, 0, 20), GameObject.Find("police_car3").transform.position);
		Assert.NotNull(GameObject.Find("police_car2"));
	}

	[Fact]
	public void RaceStart_SetsUpCameraCashHudAndControls()
	{
		PlayerPrefs.SetInt("PlayerScore", 750);
		PlayerPrefs.SetInt("Steer", 2);
		// A time scale left at 0 must be back at 1 once the race starts.
		Time.timeScale = 0f;
		GameManager gm = Play(2);
		Assert.Equal(1f, Time.timeScale);
		EVP.VehicleCameraController camera = Camera.main.GetComponent<EVP.VehicleCameraController>();
		// The camera follows the car but stays disabled until 1.1 seconds of frames have run.
		Assert.Same(GameObject.FindWithTag("gangster").transform, camera.target);
		Assert.False(camera.enabled);
		Engine.Step(1.1f);
		Assert.True(camera.enabled);
		Assert.Equal("750", GameObject.Find("GameCash").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(new[] { 0 }, ActivePanels(gm));
		// Steer 2 shows only the buttons.
		Assert.Equal(new[] { false, false, true }, gm.steeringControls.Select(c => c.activeSelf));
		Assert.Equal(1, Printed("hideBanner"));
		Assert.Equal(1, Printed("logLevelStart 2"));
	}

	[Fact]
	public void Driving_SteersFromTiltWheelOrButtons()
	{
		GameManager gm = Play(0);
		// Tilt 0.5 on x gives steer 0.5 after one frame in the default tilt mode.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Engine.Step(0.1f);
		Assert.Equal(0.5f, gm.vc.steerInput);
		// Choosing the wheel saves 1 as both Steer and DefaultSteer.
		gm.btnEvents("Steering");
		Assert.Equal(1, PlayerPrefs.GetInt("Steer"));
		Assert.Equal(1, PlayerPrefs.GetInt("DefaultSteer"));
		Assert.Equal(new[] { false, true, false }, gm.steeringControls.Select(c => c.activeSelf));
		SteeringWheel wheel = gm.steeringControls[1].GetComponent<SteeringWheel>();
		// Wheel angle over the maximum of 200: 50 gives 0.25, and −500 gives −2.5, clamped to −1.
		wheel.wheelAngle = 50f;
		Engine.Step(0.1f);
		Assert.Equal(0.25f, gm.vc.steerInput);
		wheel.wheelAngle = -500f;
		Engine.Step(0.1f);
		Assert.Equal(-1f, gm.vc.steerInput);
		gm.btnEvents("Buttons");
		gm.btnSteerInput(1);
		Engine.Step(0.1f);
		Assert.Equal(1f, gm.vc.steerInput);
		// Throttle and handbrake are set at once, with no frame stepped.
		gm.inputControls(1);
		gm.HandBrake(1);
		Assert.Equal(1f, gm.vc.throttleInput);
		Assert.Equal(1f, gm.vc.handbrakeInput);
		gm.btnEvents("Tilt");
		Assert.Equal(0, PlayerPrefs.GetInt("Steer"));
		Assert.Equal(new[] { true, false, false }, gm.steeringControls.Select(c => c.activeSelf));
	}

	[Fact]
	public void Finish_CreditsCashUnlocksAndShowsTheCompletePanel()
	{
		PlayerPrefs.SetInt("Level", 3);
		PlayerPrefs.SetInt("PlayerScore", 100);
		GameManager gm = Play(3);
		// A trigger without the end tag pays nothing.
		Finish("Untagged");
		Assert.Equal(100, PlayerPrefs.GetInt("PlayerScore"));
		// The end tag pays level_cash[3]: 100 + 800 = 900. It unlocks 4 because 3 was the highest
		// unlocked level, and shows $800 on the Complete panel.
		Finish();
		Assert.Equal(900, PlayerPrefs.GetInt("PlayerScore"));
		Assert.Equal(4, PlayerPrefs.GetInt("Level"));
		Assert.Equal("$800", gm.total_cash.text);
		Assert.Same(gm.levelComplete, gm.ad.clip);
		Assert.True(gm.ad.isPlaying);
		Assert.Equal(new[] { 2 }, ActivePanels(gm));
		// Finishing shows the popup but not the rate-us dialog.
		Assert.True(gm.PopupPanel.activeSelf);
		Assert.False(gm.RateUsDialogue.activeSelf);
		Assert.Equal(1, Printed("logLevelEnd"));
	}

	[Fact]
	public void Finish_UnlockMovesOnlyFromTheHighestLevel()
	{
		PlayerPrefs.SetInt("Level", 5);
		Play(3);
		// Replaying a lower level pays 0 + 800 but leaves the unlock at 5.
		Finish();
		Assert.Equal(5, PlayerPrefs.GetInt("Level"));
		Assert.Equal(800, PlayerPrefs.GetInt("PlayerScore"));
	}

	[Fact]
	public void Finish_LastLevelShowsPanelFiveWithNewIcons()
	{
		PlayerPrefs.SetInt("Level", 9);
		GameManager gm = Play(9);
		// The last level shows panel 5 instead of 2, fills each icon from iconSprites and unlocks
		// 10.
		Finish();
		Assert.Equal(new[] { 5 }, ActivePanels(gm));
		AllGameIcons icons = gm.GetComponent<AllGameIcons>();
		Assert.All(icons.icons, icon => Assert.Contains(icon.sprite, icons.iconSprites));
		Assert.True(gm.PopupPanel.activeSelf);
		Assert.Equal(10, PlayerPrefs.GetInt("Level"));
	}

	[Fact]
	public void Dialogs_StayClosedOnceTheirKeyIsSet()
	{
		// A value of 1 for either key keeps that dialog closed.
		PlayerPrefs.SetInt("RateUs", 1);
		PlayerPrefs.SetInt("Popup", 1);
		GameManager gm = Play(6);
		Finish();
		Assert.False(gm.RateUsDialogue.activeSelf);
		gm = Play(3);
		gm.Busted();
		Assert.False(gm.PopupPanel.activeSelf);
	}

	[Fact]
	public void Busted_ShowsTheMessageAndPanelThree()
	{
		GameManager gm = Play(2);
		// Getting caught plays the failed clip, shows the Busted message and panel 3, and offers
		// rate-us but not the popup.
		gm.Busted();
		Assert.Same(gm.levelFailed, gm.ad.clip);
		Assert.True(gm.ad.isPlaying);
		Assert.True(gm.message.activeSelf);
		Assert.Equal("Busted", gm.message.GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(new[] { 3 }, ActivePanels(gm));
		Assert.True(gm.RateUsDialogue.activeSelf);
		Assert.False(gm.PopupPanel.activeSelf);
	}

	[Fact]
	public void TimeUp_AtZeroFreezesTimeAndShowsPanelFour()
	{
		GameManager gm = Play(6);
		// The timer's default is 120 seconds: 119 leave the HUD up, and 2 more reach zero.
		Engine.Step(119f);
		Assert.Equal(new[] { 0 }, ActivePanels(gm));
		Engine.Step(2f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Same(gm.levelFailed, gm.ad.clip);
		Assert.Equal(new[] { 4 }, ActivePanels(gm));
		Assert.True(gm.RateUsDialogue.activeSelf);
		// Time-up also switches the car off, so FindWithTag no longer sees it.
		Assert.Null(GameObject.FindWithTag("gangster"));
	}

	[Fact]
	public void ExtraTime_RestartsTheTimerAndGivesTheCarBack()
	{
		GameManager gm = Play(0);
		EVP.VehicleController controller = gm.vc;
		// Swapping gm.vc before time-up checks that the reward hands back the car's own
		// controller.
		gm.vc = new GameObject("other").AddComponent<EVP.VehicleController>();
		Engine.Step(121f);
		// The rewarded video pays at once: time runs again, the HUD and car return, the music
		// loops, and the camera and siren sounds are on.
		gm.ShowRewardVideo();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(new[] { 0 }, ActivePanels(gm));
		Assert.True(controller.gameObject.activeSelf);
		Assert.Same(controller, gm.vc);
		Assert.Same(gm.GP, gm.ad.clip);
		Assert.True(gm.ad.loop);
		Assert.True(Camera.main.GetComponent<AudioSource>().enabled);
		Assert.True(Audio("police_audio").enabled);
		// The timer counts a full 120 seconds again.
		Engine.Step(119f);
		Assert.Equal(new[] { 0 }, ActivePanels(gm));
		Engine.Step(2f);
		Assert.Equal(new[] { 4 }, ActivePanels(gm));
	}

	[Fact]
	public void Pause_SilencesAndFreezes_ResumeAndPauseExitBringBack()
	{
		GameManager gm = Play(0);
		// Each way back out of the pause must undo all of it.
		foreach (string back in new[] { "Resume", "PauseExit" }) {
			gm.btnEvents("Pause");
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(new[] { 1 }, ActivePanels(gm));
			Assert.False(GameObject.FindWithTag("gangster").GetComponent<EVP.VehicleAudio>().enabled);
			Assert.False(Audio("police_audio").enabled || Audio("MainCamera").enabled);
			Assert.True(Audio("objective_audio").enabled);
			gm.btnEvents(back);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(new[] { 0 }, ActivePanels(gm));
			Assert.True(GameObject.FindWithTag("gangster").GetComponent<EVP.VehicleAudio>().enabled);
			Assert.True(Audio("police_audio").enabled && Audio("MainCamera").enabled);
			Assert.False(Audio("objective_audio").enabled);
		}
	}

	[Fact]
	public void SoundSystemOne_KeepsEverySoundOff()
	{
		// SoundSystem 1 mutes the picker and the game sound, and keeps the vehicle, objective,
		// camera and engine sounds off.
		PlayerPrefs.SetInt("SoundSystem", 1);
		Assert.True(Picker(0).ad.mute);
		GameManager gm = Play(0);
		Assert.True(gm.ad.mute && Audio("police_audio").mute);
		Assert.False(GameObject.FindWithTag("gangster").GetComponent<EVP.VehicleAudio>().enabled);
		Assert.False(Audio("objective_audio").enabled || Audio("MainCamera").enabled);
		// The car is active, so the engine sound child itself is switched off.
		Assert.Null(GameObject.FindWithTag("gangster_audio"));
		gm.btnEvents("Pause");
		// Resume does not turn the vehicle sound back on.
		gm.btnEvents("Resume");
		Assert.False(GameObject.FindWithTag("gangster").GetComponent<EVP.VehicleAudio>().enabled);
		// The car stays active after finishing, and a second finish pays nothing more: the score
		// stays at level_cash[0], 500.
		Finish();
		Assert.NotNull(GameObject.FindWithTag("gangster"));
		Finish();
		Assert.Equal(500, PlayerPrefs.GetInt("PlayerScore"));
	}

	[Fact]
	public void LeaveLevel_NextRestartAndHome()
	{
		GameManager gm = Play(4);
		Finish();
		// Next after level 4 asks for gameplay again, and the reload plays level 5.
		gm.btnEvents("Next");
		Assert.Equal("3", Application.requestedLevel);
		Scenes.Follow();
		Assert.Equal(5, LevelManager.level);
		gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
		// Restart and Home each reset the paused time scale; Restart and Next each print
		// "LoadLevel 3".
		foreach (string name in new[] { "Restart", "Home" }) {
			gm.btnEvents("Pause");
			gm.btnEvents(name);
			Assert.Equal(1f, Time.timeScale);
		}
		Assert.Equal("1", Application.requestedLevel);
		Assert.Equal(2, Printed("LoadLevel 3"));
	}

	[Fact]
	public void RateAndPromote_SaveTheirKeysAndOpenThePages()
	{
		GameManager gm = Play(0);
		// The RateUs button and LikeIt each save the key and open the rate page; LikeIt also
		// closes the dialog.
		gm.btnEvents("RateUs");
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
		PlayerPrefs.SetInt("RateUs", 0);
		gm.RateUsDialogue.SetActive(true);
		gm.btnEvents("LikeIt");
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
		Assert.False(gm.RateUsDialogue.activeSelf);
		Assert.Equal(2, Printed("openRateUsPage"));
		gm.RateUsDialogue.SetActive(true);
		gm.btnEvents("Dismiss");
		Assert.False(gm.RateUsDialogue.activeSelf);
		// Three game buttons, two icons and Game4 each open a store page, six in all; Game4 also
		// saves Popup and closes the popup.
		foreach (string game in new[] { "Game1", "Game2", "Game3" }) {
			gm.btnEvents(game);
		}
		gm.NewGameIcon();
		gm.NewGameIcon2();
		gm.PopupPanel.SetActive(true);
		gm.btnEvents("Game4");
		Assert.Equal(1, PlayerPrefs.GetInt("Popup"));
		Assert.False(gm.PopupPanel.activeSelf);
		Assert.Equal(6, Printed("OpenURL https://play.google.com/store/apps/details?id="));
		gm.PopupPanel.SetActive(true);
		gm.btnEvents("PopupClose");
		Assert.False(gm.PopupPanel.activeSelf);
	}

	[Fact]
	public void Picker_WrapsPastTheLastLevelAndLocksAroundIt()
	{
		// With 9 or more unlocked, every level is open and the row wraps: 0 sits right of 9 and 1
		// left of it.
		Assert.Equal("1@-250 0@250 9@0", Slots(Picker(9)));
		Assert.Equal("1@-250 0@250 9@0", Slots(Picker(12)));
		LevelSelection picker = Picker(8);
		// With 8 unlocked, 9 is locked while 0 stays open.
		Assert.Equal("0@-250 9*@250 8@0", Slots(picker));
		picker.Right();
		Assert.Equal("1@-250 0@250 9*@0", Slots(picker));
		picker = Picker(0);
		// Left from 0 wraps to 9, which is locked, with 1 locked beside it.
		picker.Left();
		Assert.Equal("1*@-250 0@250 9*@0", Slots(picker));
	}
}
