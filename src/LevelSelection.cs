/*
 * Drives the level-select carousel of LevelsContainer's card children. index tracks the centred
 * level in 0–9, wrapping at both ends, and unlockLevel mirrors the "Level" preference to decide
 * which cards show their lock child. Right and Left rotate sibling order and animator "Pos"
 * targets, disabling both arrows for 1.2 s per move. Select loads scene 3 with current_level
 * parsed from the last card's sprite name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour 
{
	public GameObject LevelsContainer;
	public GameObject[] levelSwaps;
	Sprite img;
	public Sprite[] levelSprites;
	public Button leftbtn;
	public Button rightbtn;
	/// <summary>
	/// Static so the choice survives the scene load; LevelManager and GameManager's Next button
	/// read and change it.
	/// </summary>
	public static int current_level;
	public int index;
	int move_index;
	int unlockLevel;

	public AudioSource ad;
	public AudioClip ac;


	// Use this for initialization
	void Start () 
	{
		if (PlayerPrefs.GetInt("SoundSystem") == 1) {
			ad.mute = true;
		}
		leftbtn.interactable = false;
		rightbtn.interactable = false;
		Invoke("ActiveButtons", 1f);
		unlockLevel = 	PlayerPrefs.GetInt ("Level");
		Debug.Log(unlockLevel);
		// Clamped because carousel indices run 0–9.
		if (unlockLevel > 9) {
			index = 9;
		} else {
			index = unlockLevel;
		}
		for (int x = 0; x < LevelsContainer.transform.childCount; x++) 
		{
			levelSwaps[x] = LevelsContainer.transform.GetChild(x).gameObject;
		}
		// Fills cards from last to first, starting at the unlocked level and wrapping past 9 to 0;
		// with unlockLevel 3 and three cards, cards 2, 1, 0 get sprites 3, 4, 5.
		for (int x = levelSwaps.Length-1  ; x >=0; x--) 
		{
			if (index > 9) {
				index = 0;
			}
			if (index < 0) {
				index = 9;
			}
				levelSwaps [x].GetComponent<Image> ().sprite = levelSprites [index];
				index++;
		}
		// Card 0 goes left (-250), card 1 right (250) and card 2 centre (0), so the unlocked level
		// starts centred.
		for (int i = 0; i < LevelsContainer.transform.childCount; i++) 
		{
			levelSwaps[i] = LevelsContainer.transform.GetChild(i).gameObject;
			if (i == 0) 
			{
				levelSwaps[i].GetComponent<Animator> ().SetFloat ("Pos", -250f);
			}
			else if (i == 1) 
			{
				levelSwaps [i].GetComponent<Animator> ().SetFloat ("Pos", 250f);
			}
			else if (i == 2) 
			{
				levelSwaps [i].GetComponent<Animator> ().SetFloat ("Pos", 0f);
			}
		}


		// Hides the centre card's lock, then the side locks: both shown below unlockLevel 8, only
		// card 1's at 8 (card 0 wrapped to level 0), none from 9.
		int value = 2;
		for (int i = 0; i <= levelSwaps.Length-1; i++) 
		{
			if (i == 0) 
			{
				levelSwaps [value].transform.GetChild (0).gameObject.SetActive (false);
			} 
			else if(unlockLevel == 8)
			{
				levelSwaps[1].transform.GetChild (0).gameObject.SetActive (true);
				levelSwaps[0].transform.GetChild (0).gameObject.SetActive (false);
			}
			else if(unlockLevel >= 9)
			{
				levelSwaps[1].transform.GetChild (0).gameObject.SetActive (false);
				levelSwaps[0].transform.GetChild (0).gameObject.SetActive (false);
			}
			else 
			{
				levelSwaps [value].transform.GetChild (0).gameObject.SetActive (true);
			}
				value--;
		}
		// Restores index to the centred level after the sprite loop advanced it.
		if (unlockLevel > 9) {
			index = 9;
		} else {
			index = unlockLevel;
		}
	}

	public void Right()
	{
		ad.PlayOneShot (ac);
		leftbtn.interactable = false;
		rightbtn.interactable = false;
		Invoke ("EnableButtons", 1.2f);
		// Wraps 9 to 0; the new left card shows index + 2 mod 10, so moving to 9 gives 1.
		index++;
		if (index > 9) {
			index = 0;
		} 
		if (index < 0) {
			index = 9;
		}
		Debug.Log ("Index is " + index);
		int newvalue = index + 2;
		if (newvalue == 10) {
			newvalue = 0;
		}
		if (newvalue == 11) {
			newvalue = 1;
		}
		for (int x = 0; x < LevelsContainer.transform.childCount; x++) 
		{
			levelSwaps[x] = LevelsContainer.transform.GetChild(x).gameObject;
		}
		// The last (centre) card becomes first sibling and slides left with the new sprite, locked
		// if above unlockLevel; the left card goes right and the right card to centre. Exact
		// localPosition checks match only once the previous move has settled.
		for (int x = 0; x < levelSwaps.Length; x++) 
		{
			if (x == levelSwaps.Length -  1) 
			{
				levelSwaps [x].transform.SetSiblingIndex (0);
				levelSwaps [x].GetComponent<Animator>().SetFloat ("Pos", -250f);
				levelSwaps [x].GetComponent<Image> ().sprite = levelSprites [newvalue];
				if (newvalue <= unlockLevel) {
					levelSwaps [x].transform.GetChild (0).gameObject.SetActive (false);
				} else {
					levelSwaps [x].transform.GetChild (0).gameObject.SetActive (true);
				}

			}
			else {
				levelSwaps [x].transform.SetSiblingIndex (x+1);
				if (levelSwaps [x].transform.localPosition.x == 250f) {
					levelSwaps [x].GetComponent<Animator> ().SetFloat ("Pos", 0f);
				} 
				else if (levelSwaps [x].transform.localPosition.x == -250f) {
					levelSwaps [x].GetComponent<Animator> ().SetFloat ("Pos", 250f);
				}
				else if (levelSwaps [x].transform.localPosition.x == 0f) {
					levelSwaps [x].GetComponent<Animator> ().SetFloat ("Pos", 250f);
				}
			}

		}

	}
	void ActiveButtons()
	{
		leftbtn.interactable = true;
		rightbtn.interactable = true;
	}
	void EnableButtons()
	{
		leftbtn.interactable = true;
		rightbtn.interactable = true;
	}
	public void Left()
	{
		ad.PlayOneShot (ac);
		leftbtn.interactable = false;
		rightbtn.interactable = false;
		Invoke ("EnableButtons", 1.2f);
		// Wraps -1 to 9; the first (left) card becomes last sibling and moves to centre showing
		// index, while the centre card goes right and the right card left.
		index--;
		Debug.Log ("Index is " + index);
		if (index < 0) {
			index = 9;
		}
		for (int x = 0; x < LevelsContainer.transform.childCount; x++) 
		{
			levelSwaps[x] = LevelsContainer.transform.GetChild(x).gameObject;
		}
		for (int x = 0; x < levelSwaps.Length; x++) 
		{
			if (x == 0) 
			{
				levelSwaps [x].transform.SetSiblingIndex (levelSwaps.Length-1);
				levelSwaps [x].transform.GetComponent<Animator>().SetFloat ("Pos", 0f);
				levelSwaps [x].GetComponent<Image> ().sprite = levelSprites [index];
				if (index <= unlockLevel) {
					levelSwaps [x].transform.GetChild (0).gameObject.SetActive (false);
				} else {
					levelSwaps [x].transform.GetChild (0).gameObject.SetActive (true);
				}
			}
			else {
				levelSwaps [x].transform.SetSiblingIndex (x-1);

				if (levelSwaps [x].transform.localPosition.x == 0f) 
				{
					levelSwaps [x].transform.GetComponent<Animator>().SetFloat ("Pos", 250f);
				}
				else if (levelSwaps [x].transform.localPosition.x == 250f) {
					levelSwaps [x].transform.GetComponent<Animator>().SetFloat ("Pos", -250f);
				}

			}
		}
	}

	public void Back()
	{
		ad.PlayOneShot (ac);
		Application.LoadLevel (1);
	}

	public void Select()
	{
		ad.PlayOneShot (ac);
		for (int x = 0; x < LevelsContainer.transform.childCount; x++) 
		{
			// Only the last, centred card is checked; its sprite name must parse as an integer or
			// int.Parse throws, and it loads only if not above the Level preference.
			if(x == LevelsContainer.transform.childCount-1 && int.Parse(LevelsContainer.transform.GetChild(x).GetComponent<Image>().sprite.name) <= PlayerPrefs.GetInt("Level"))
			{
				Debug.Log ("Current Level = "+(LevelsContainer.transform.GetChild(x).GetComponent<Image>().sprite.name));
				current_level = int.Parse(LevelsContainer.transform.GetChild(x).GetComponent<Image>().sprite.name);
				Application.LoadLevel(3);
			}
		}
	}
}
