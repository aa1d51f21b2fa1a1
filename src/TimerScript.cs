using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level countdown on the HUD: counts the level's seconds down while its object is active and
/// calls GameManager.TimeUp once when it reaches zero.
/// </summary>
public class TimerScript : MonoBehaviour
{
	public float levelTime = 120f;
	float time_left;
	bool time_up;
	Text timer_text;
	GameManager gm;

	void Start ()
	{
		gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
		timer_text = GetComponent<Text> ();
		StartTimerAgain ();
	}

	void Update ()
	{
		if (time_up) {
			return;
		}
		time_left -= Time.deltaTime;
		if (time_left <= 0f) {
			time_left = 0f;
			time_up = true;
			gm.TimeUp ();
		}
		timer_text.text = "" + (int)time_left;
	}

	/// <summary>
	/// Starts the count again from the full level time.
	/// </summary>
	public void StartTimerAgain ()
	{
		time_left = levelTime;
		time_up = false;
	}
}
