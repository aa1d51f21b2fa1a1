using UnityEngine;

/// <summary>
/// The on-screen wheel. wheelAngle is how far the player's drag has turned it, positive to the right.
/// </summary>
public class SteeringWheel : MonoBehaviour
{
	public float maximumSteeringAngle = 200f;
	public float wheelAngle;

	public float GetClampedValue ()
	{
		return Mathf.Clamp (wheelAngle / maximumSteeringAngle, -1f, 1f);
	}
}
