/*
 * Positions a two-car chase at scene markers: the gangster car takes the "starting" marker's
 * position and rotation, while police_car1 and the activated police2 take only their markers'
 * positions, so their rotations stay as placed in the scene.
 */
using UnityEngine;


public class Level4 : MonoBehaviour 
{
	Transform starting_point;
	Transform police_starting;
	Transform gangster;
	Transform police;

	public GameObject police2;
	Transform police_starting2;
	// Use this for initialization
	void Start () 
	{
		starting_point = GameObject.FindWithTag ("starting").GetComponent<Transform> ();
		gangster=GameObject.FindWithTag ("gangster").GetComponent<Transform> ();
		police = GameObject.Find ("police_car1").GetComponent<Transform> ();
		police_starting = GameObject.Find ("police_starting_point").GetComponent<Transform>();
		police_starting2 = GameObject.Find ("police_2_starting_point").GetComponent<Transform>();

		police2.SetActive (true);
		gangster.position = starting_point.position;
		gangster.rotation = starting_point.rotation;
		police.position = police_starting.position;
		police2.GetComponent<Transform> ().position = police_starting2.position;

	}

	void LateUpdate () 
	{

	}
}
