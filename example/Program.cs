using UnityEngine;

// One run through the three scenes, with the example doing Unity's part and pressing the buttons.
Scenes.Load(0);
// The menu "scene1" is not among these scripts: its play button opens the level selection.
Scenes.Load(2);
LevelSelection picker = GameObject.Find("LevelSelection").GetComponent<LevelSelection>();
Engine.Step(1.5f);
picker.Right();
Engine.Step(1.5f);
picker.Left();
Engine.Step(1.5f);
picker.Select();
Debug.Log("Level picked: " + LevelSelection.current_level);
Scenes.Follow();

GameManager gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
Input.acceleration = new Vector3(0.4f, 0f, 0f);
gm.inputControls(1);
for (int i = 0; i < 30; i++) {
	Engine.Step(0.1f);
}
Debug.Log("Driving: steer " + gm.vc.steerInput + ", throttle " + gm.vc.throttleInput);
GameObject.FindWithTag("gangster").GetComponent<GangsterCar>().OnTriggerEnter(GameObject.FindWithTag("end").GetComponent<Collider>());
for (int i = 0; i < gm.panels.Length; i++) {
	if (gm.panels[i].activeSelf) {
		Debug.Log("Panel shown: " + gm.panels[i].name);
	}
}
Debug.Log("Level reward: " + gm.total_cash.text + ", cash: " + PlayerPrefs.GetInt("PlayerScore") + ", unlocked level: " + PlayerPrefs.GetInt("Level"));
