/*
 * Places the level's cars at scene markers: the gangster car takes the "starting" marker's
 * position and rotation, while police_car1 gets only police_starting_point's position and keeps
 * its own rotation.
 */
using UnityEngine;


public class Level1 : MonoBehaviour 
{
	Transform starting_point;
	Transform police_starting;
	Transform gangster;
	Transform police;

	// Use this for initialization
	void Start () 
	{
		starting_point = GameObject.FindWithTag ("starting").GetComponent<Transform> ();
		gangster=GameObject.FindWithTag ("gangster").GetComponent<Transform> ();
		police = GameObject.Find ("police_car1").GetComponent<Transform> ();
		police_starting = GameObject.Find ("police_starting_point").GetComponent<Transform>();


		gangster.position = starting_point.position;
		gangster.rotation = starting_point.rotation;
		police.position = police_starting.position;

	}

	void LateUpdate () 
	{

	}
}
