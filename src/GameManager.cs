/*
 * Runs one level's play session: Start takes the level index from LevelManager.level, applies the
 * sound and steering preferences and aims the camera at the "gangster"-tagged car. Update feeds
 * steering into the current EVP.VehicleController, while UI buttons call btnEvents and the input
 * setters. LevelComplete, Busted and TimeUp each switch the music, show one result panel and call
 * TallaTra.instance.logLevelEnd. PlayerPrefs keeps cash in "PlayerScore" and the highest unlocked
 * level in "Level".
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
	int saved_cash;
	Text cash_text;
	public GameObject message;
	Text message_text;
	int level;
	public Text total_cash;
	/// <summary>
	/// One reward per level index; level_cash[level] is read on completion, so with the default
	/// size level must be 0–9.
	/// </summary>
	public int[] level_cash = new int[10];
	/// <summary>
	/// Panels by index: 0 in play, 1 pause, 2 complete, 3 busted, 4 time up, 5 after level 9.
	/// </summary>
	public GameObject[] panels;
	public EVP.VehicleController vc;
	public GameObject[] steeringControls;
	public GameObject RateUsDialogue;
	public AudioSource ad;
	public AudioClip GP;
	public AudioClip btnclick;
	public AudioClip levelComplete;
	public AudioClip levelFailed;
	public AudioClip Warning;
	public AudioClip TimeUp1;
	public GameObject PopupPanel;

	public TimerScript timer;

	public VehiclesManager vehicles;

	public GameObject dummy;

	void Awake()
	{
		TallaTra.instance.hideBanner();

	}

	/// <summary>
	/// Invoked a second after Start, which disables the camera controller while it retargets it.
	/// </summary>
	void camActive()
	{
		Camera.main.GetComponent<EVP.VehicleCameraController>().enabled = true;
	}

	void Start()
	{
		PlayerPrefs.SetInt ("FirstCycle",1);
		dummy = GameObject.FindWithTag("gangster");

		// SoundSystem 1 means sound off; 0 is the setting the result methods treat as sound on.
		if(PlayerPrefs.GetInt("SoundSystem") == 1)
		{
			ad.mute = true;
			GameObject.FindWithTag("police_audio").GetComponent<AudioSource>().mute = true;
			GameObject.FindWithTag("gangster").GetComponent<EVP.VehicleAudio>().enabled = false;
			GameObject.FindWithTag("objective_audio").GetComponent<AudioSource>().enabled = false;
			GameObject.FindWithTag("gangster_audio").SetActive(false);
			Camera.main.GetComponent<AudioSource>().enabled = false;
		}

		// Needed because TimeUp and Pause set the scale to 0, and Next reloads the scene without
		// restoring it.
		Time.timeScale = 1f;
		Camera.main.GetComponent<EVP.VehicleCameraController>().enabled = false;
		Camera.main.GetComponent<EVP.VehicleCameraController>().target = GameObject.FindWithTag("gangster").GetComponent<Transform>();
		Invoke("camActive",1f);
		level = LevelManager.level;
		cash_text = GameObject.Find ("GameCash").GetComponent<Text> ();
		message_text = message.GetComponent<Text> ();
		ShowGameCash ();
		message.SetActive (false);
		activatingPanels(0);
		// A missing Steer key reads as 0, so tilt is the default mode.
		SteerControlsSet (PlayerPrefs.GetInt ("Steer"));

		TallaTra.instance.logLevelStart(LevelSelection.current_level);

	}

	/// <summary>
	/// Reverses TimeUp: restores panel 0, time scale 1 and the looping GP music, and restarts the
	/// timer.
	/// </summary>
	public void GiveReward()
	{
		timer.StartTimerAgain();
		activatingPanels(0);
		Time.timeScale=1f;
		vehicles.CarSelections();

		ad.clip = GP;
		ad.loop = true;
		Camera.main.GetComponent<AudioSource>().enabled = true;
		GameObject.FindWithTag("police_audio").GetComponent<AudioSource>().enabled = true;
		ad.Play();

	}

	public void ShowRewardVideo()
	{
		TallaTra.instance.showRewardedVideo();
		
	}





	/// <summary>
	/// Mode 1 reads the wheel at steeringControls[1] and mode 0 the device's sideways tilt; mode 2
	/// leaves steerInput to btnSteerInput.
	/// </summary>
	void Update () 
	{
		if (PlayerPrefs.GetInt ("Steer") == 1) {
			vc.steerInput = steeringControls [1].GetComponent<SteeringWheel> ().GetClampedValue ();
		} else if (PlayerPrefs.GetInt ("Steer") == 0) {
			vc.steerInput = Input.acceleration.x;
		}

	}

	/// <summary>
	/// E.g. PlayerScore 500 and level_cash[level] 200 store 700; the preference is re-read first,
	/// so saved_cash is only scratch.
	/// </summary>
	public void SaveGameCash()
	{
		saved_cash = PlayerPrefs.GetInt("PlayerScore");
		PlayerPrefs.SetInt ("PlayerScore",saved_cash+level_cash[level]);
	}

	public void ShowGameCash()
	{
		saved_cash = PlayerPrefs.GetInt("PlayerScore");
		cash_text.text = ""+saved_cash;
	}

	public void LevelComplete()
	{
		PlayerPrefs.SetInt ("FirstCycle",1);

		// With sound on, the gangster car is deactivated and the police and camera audio disabled
		// before the result clip plays.
		if (PlayerPrefs.GetInt("SoundSystem") == 0) {
			
			GameObject.FindWithTag ("gangster").SetActive (false);
			GameObject.FindWithTag ("police_audio").GetComponent<AudioSource> ().enabled = false;
			Camera.main.GetComponent<AudioSource> ().enabled = false;
		}


		ad.clip = levelComplete;
		ad.loop = false;
		GameObject.FindWithTag("MainCamera").GetComponent<AudioSource>().enabled = true;
		ad.Play();

		// Unlocks the next level only when the highest unlocked one is finished: Level 3 after
		// level 3 becomes 4, after level 1 stays 3.
		if(PlayerPrefs.GetInt("Level")==level)
		{
			PlayerPrefs.SetInt("Level",PlayerPrefs.GetInt("Level")+1);
		}

		total_cash.text = "$"+level_cash[level];

		// Index 9 is the last level, so it gets panel 5 and fresh icons instead of panel 2.
		if(level == 9)
		{
			activatingPanels(5);
			AllGameIcons.instance.ChangeRandomIcons();
		}

		else
		{
			activatingPanels(2);
		}


		// Levels 2 and 6 offer the rate-us dialogue, and levels 3 and 9 the popup below, until the
		// RateUs or Popup preference is 1.
		if (level == 2) {
			if (PlayerPrefs.GetInt ("RateUs") == 0) {
				RateUsDialogue.SetActive (true);
			}
		} else if (level == 6) {
			if (PlayerPrefs.GetInt ("RateUs") == 0) {
				RateUsDialogue.SetActive (true);
			}
		} else {
			RateUsDialogue.SetActive (false);
		}

		if (level == 3) {
			if (PlayerPrefs.GetInt ("Popup") == 0) {
				PopupPanel.SetActive (true);
			}
		}else if (level == 9) {
			if (PlayerPrefs.GetInt ("Popup") == 0) {
				PopupPanel.SetActive (true);
			}
		} else {
			PopupPanel.SetActive (false);
		}
	



		TallaTra.instance.logLevelEnd();

	}

	/// <summary>
	/// Same flow as LevelComplete without unlocking a level, showing "Busted" on panel 3; time
	/// keeps running.
	/// </summary>
	public void Busted()
	{
		PlayerPrefs.SetInt ("FirstCycle",1);

		if (PlayerPrefs.GetInt("SoundSystem") == 0) {
			
			GameObject.FindWithTag ("gangster").SetActive (false);
			GameObject.FindWithTag ("police_audio").GetComponent<AudioSource> ().enabled = false;
			GameObject.FindWithTag ("MainCamera").GetComponent<AudioSource> ().enabled = false;
		}
		ad.clip = levelFailed;
		ad.loop = false;
		GameObject.FindWithTag("MainCamera").GetComponent<AudioSource>().enabled = true;
		ad.Play();
		message.SetActive(true);
		message_text.text = "Busted";
		activatingPanels(3);

		if (level == 2) {
			if (PlayerPrefs.GetInt ("RateUs") == 0) {
				RateUsDialogue.SetActive (true);
			}
		} else if (level == 6) {
			if (PlayerPrefs.GetInt ("RateUs") == 0) {
				RateUsDialogue.SetActive (true);
			}
		} else {
			RateUsDialogue.SetActive (false);
		}

		if (level == 3) {
			if (PlayerPrefs.GetInt ("Popup") == 0) {
				PopupPanel.SetActive (true);
			}
		}else if (level == 9) {
			if (PlayerPrefs.GetInt ("Popup") == 0) {
				PopupPanel.SetActive (true);
			}
		} else {
			PopupPanel.SetActive (false);
		}
		TallaTra.instance.logLevelEnd();
	}

	public void TimeUp()
	{
		PlayerPrefs.SetInt ("FirstCycle",1);

		if (PlayerPrefs.GetInt("SoundSystem") == 0) {
			GameObject.FindWithTag ("police_audio").GetComponent<AudioSource> ().enabled = false;
			GameObject.FindWithTag ("gangster").SetActive (false);
		}
		ad.clip = levelFailed;
		ad.loop = false;
		Camera.main.GetComponent<AudioSource>().enabled = true;
		ad.Play();
		// Freezing time stops the chase; GiveReward sets the scale back to 1.
		Time.timeScale=0f;
		activatingPanels(4);

		if (level == 2) {
			if (PlayerPrefs.GetInt ("RateUs") == 0) {
				RateUsDialogue.SetActive (true);
			}
		} else if (level == 6) {
			if (PlayerPrefs.GetInt ("RateUs") == 0) {
				RateUsDialogue.SetActive (true);
			}
		} else {
			RateUsDialogue.SetActive (false);
		}

		if (level == 3) {
			if (PlayerPrefs.GetInt ("Popup") == 0) {
				PopupPanel.SetActive (true);
			}
		}else if (level == 9) {
			if (PlayerPrefs.GetInt ("Popup") == 0) {
				PopupPanel.SetActive (true);
			}
		} else {
			PopupPanel.SetActive (false);
		}
		TallaTra.instance.logLevelEnd();
		

	}

	public void NewGameIcon()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.galvetra.grand.auto.theft.police.chase3d");
	}

	public void NewGameIcon2()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.galvetra.police.car.chase.night.escape3d&hl=en");
	}

	/// <summary>
	/// Dispatches UI buttons by the name string; every press plays btnclick first, and unknown
	/// names do nothing else.
	/// </summary>
	public void btnEvents(string name)
	{
		ad.PlayOneShot (btnclick);
		if (name == "Pause") {

			// Pause silences car, police and camera audio whatever the sound setting, but enables
			// objective audio only when sound is on.
			Time.timeScale = 0f;
			activatingPanels (1);
			GameObject.FindWithTag ("gangster").GetComponent<EVP.VehicleAudio> ().enabled = false;
			GameObject.FindWithTag ("police_audio").GetComponent<AudioSource> ().enabled = false;
			GameObject.FindWithTag ("MainCamera").GetComponent<AudioSource> ().enabled = false;

			if (PlayerPrefs.GetInt ("SoundSystem") == 0) {
				GameObject.FindWithTag ("objective_audio").GetComponent<AudioSource> ().enabled = true;
			}

		} else if (name == "Resume") {
			// Resume and PauseExit undo Pause, re-enabling game audio only when sound is on.
			Time.timeScale = 1f;
			activatingPanels (0);
			if (PlayerPrefs.GetInt ("SoundSystem") == 0) {
				GameObject.FindWithTag ("gangster").GetComponent<EVP.VehicleAudio> ().enabled = true;
				GameObject.FindWithTag ("police_audio").GetComponent<AudioSource> ().enabled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<AudioSource> ().enabled = true;
			}
			GameObject.FindWithTag ("objective_audio").GetComponent<AudioSource> ().enabled = false;
		} else if (name == "Next") {
			// Raises the static level before reloading, so the reloaded scene starts the next
			// level.
			LevelSelection.current_level++;
			Application.LoadLevel (Application.loadedLevel);
		} else if (name == "Restart") {
			Time.timeScale = 1f;
			Application.LoadLevel (Application.loadedLevel);
		} else if (name == "Home") {
			Time.timeScale = 1f;
			// Build index 1 is the screen LevelSelection.Back also loads.
			Application.LoadLevel (1);
		} else if (name == "RateUs") {
			PlayerPrefs.SetInt ("RateUs", 1);
			TallaTra.instance.openRateUsPage();
		} else if (name == "Game1") {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.galvetra.multilevel.smart.car.parking.simulator");
		} else if (name == "Game2") {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.galvetra.real.bus.mechanic.simulator3d");
		} else if (name == "Game3") {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.galvetra.city.construction.hill.drive");
		} else if(name == "Dismiss"){
			RateUsDialogue.SetActive (false);
		} else if(name == "LikeIt"){
			PlayerPrefs.SetInt ("RateUs", 1);
			RateUsDialogue.SetActive (false);
			TallaTra.instance.openRateUsPage();
		} else if (name == "PauseExit") {
			Time.timeScale = 1f;
			activatingPanels (0);
			if (PlayerPrefs.GetInt ("SoundSystem") == 0) {
				GameObject.FindWithTag ("gangster").GetComponent<EVP.VehicleAudio> ().enabled = true;
				GameObject.FindWithTag ("police_audio").GetComponent<AudioSource> ().enabled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<AudioSource> ().enabled = true;
			}
			GameObject.FindWithTag ("objective_audio").GetComponent<AudioSource> ().enabled = false;
		} 
		else if (name == "Tilt")
		{
			// Tilt, Steering and Buttons map to modes 0, 1 and 2.
			SteerControlsSet (0);
		}
		else if (name == "Steering")
		{
			SteerControlsSet (1);
		}
		else if (name == "Buttons")
		{
			SteerControlsSet (2);
		}

		else if (name == "Game4") {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.galvetra.grand.auto.theft.police.chase3d");
			// Popup 1 keeps the level 3 and 9 popup from opening again.
			PlayerPrefs.SetInt ("Popup", 1);
			PopupPanel.SetActive (false);
		}
		else if (name == "PopupClose") {
			PopupPanel.SetActive (false);
		}
	}
	/// <summary>
	/// Exactly panels[val] ends up active; an out-of-range val deactivates every panel.
	/// </summary>
	public void activatingPanels(int val)
	{
		for (int i = 0; i < panels.Length; i++) {
			if (i == val) {
				panels [i].SetActive (true);
			} else {
				panels [i].SetActive (false);
			}
		}
	}
	/// <summary>
	/// Persists the mode and shows only the control object at index val.
	/// </summary>
	public void SteerControlsSet(int val)
	{
		PlayerPrefs.SetInt ("Steer", val);
		PlayerPrefs.SetInt ("DefaultSteer",1);
		for (int i = 0; i < steeringControls.Length; i++) {
			if (i == val) {
				steeringControls [i].SetActive (true);
			} else {
				steeringControls [i].SetActive (false);
			}
		}
	}
	/// <summary>
	/// These setters write into vc, so they drive whichever controller SetSelectedVehicle last
	/// assigned.
	/// </summary>
	public void inputControls(int val)
	{
		vc.throttleInput = val;
	}
	public void SetSelectedVehicle(EVP.VehicleController vcon)
	{
		vc = vcon;
	}
	public void btnSteerInput(int val)
	{
		vc.steerInput = val;
	}
	public void HandBrake(int val)
	{
		vc.handbrakeInput = val;
	}
}
