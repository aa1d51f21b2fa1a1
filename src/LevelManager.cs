/*
 * Enables only the child of levels whose index equals LevelSelection.current_level, and keeps that
 * index in the static level that GameManager reads.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour 
{
	public GameObject levels;
	public GameObject[] Level;
	public static int level;

	// Use this for initialization
	void Start () 
	{
		level = LevelSelection.current_level;
		Level = new GameObject[levels.transform.childCount];
		for (int i = 0; i < Level.Length; i++) 
		{
			Level [i] = levels.transform.GetChild (i).gameObject;
			if (i == level) 
			{
				Level [i].SetActive (true);
			} else {
				Level [i].SetActive (false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
