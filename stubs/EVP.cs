// Stand-in for the vehicle-physics asset (EVP): the members the scripts use, with no physics.
using UnityEngine;

namespace EVP
{
	public class VehicleController : MonoBehaviour
	{
		public float steerInput;
		public float throttleInput;
		public float handbrakeInput;
	}

	public class VehicleCameraController : MonoBehaviour
	{
		public Transform target;
	}

	public class VehicleAudio : MonoBehaviour { }
}
