using UnityEngine;

/// <summary>
/// The player car; entering the "end" trigger finishes the level.
/// </summary>
public class GangsterCar : MonoBehaviour 
{
	GameManager gm;
	// Set on the first "end" trigger, so a finish credits its cash once.
	bool finished;
	// Use this for initialization
	void Start () 
	{
		gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

		public void OnTriggerEnter(Collider other)
	{
		if (other.tag == "end" && !finished) 
		{
			finished = true;
			Debug.Log("Level End");
			// Cash is saved before LevelComplete, because LevelComplete deactivates this car when
			// sound is on.
			gm.SaveGameCash ();
			gm.LevelComplete ();
		}
	}


}
