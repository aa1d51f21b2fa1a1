/*
 * Positions a three-car chase at scene markers: the gangster car takes the "starting" marker's
 * position and rotation, while police_car1, police2 and police3 take only their markers'
 * positions. police2 and police3 are activated before being placed, and every marker is looked up
 * by name or tag, so each must exist in the scene.
 */
using UnityEngine;


public class Level8 : MonoBehaviour 
{
	Transform starting_point;
	Transform police_starting;
	Transform gangster;
	Transform police;

	public GameObject police2;
	Transform police_starting2;

	public GameObject police3;
	Transform police_starting3;
	// Use this for initialization
	void Start () 
	{
		starting_point = GameObject.FindWithTag ("starting").GetComponent<Transform> ();
		gangster=GameObject.FindWithTag ("gangster").GetComponent<Transform> ();
		police = GameObject.Find ("police_car1").GetComponent<Transform> ();
		police_starting = GameObject.Find ("police_starting_point").GetComponent<Transform>();
		police_starting2 = GameObject.Find ("police_2_starting_point").GetComponent<Transform>();
		police_starting3 = GameObject.Find ("police_3_starting_point").GetComponent<Transform>();

		police2.SetActive (true);
		police3.SetActive (true);
		gangster.position = starting_point.position;
		gangster.rotation = starting_point.rotation;
		police.position = police_starting.position;
		police2.GetComponent<Transform> ().position = police_starting2.position;
		police3.GetComponent<Transform> ().position = police_starting3.position;

	}

	void LateUpdate () 
	{

	}
}
