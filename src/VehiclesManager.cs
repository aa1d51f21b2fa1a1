using UnityEngine;

/// <summary>
/// Hands the player's car to GameManager. The car is a serialized reference because TimeUp may
/// have switched it off, where Find cannot reach it.
/// </summary>
public class VehiclesManager : MonoBehaviour
{
	public GameObject car;
	GameManager gm;

	void Start ()
	{
		gm = GameObject.Find("Game Manager").GetComponent<GameManager>();
	}

	public void CarSelections ()
	{
		car.SetActive (true);
		gm.SetSelectedVehicle (car.GetComponent<EVP.VehicleController> ());
	}
}
