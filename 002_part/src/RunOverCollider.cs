using UnityEngine;

public class RunOverCollider : MonoBehaviour
{
	/// <summary>
	/// Only colliders carrying a RoadZombie are killed; others are ignored.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		// If this collider hits a zombie, it's a "runover"
		if (other.GetComponent<RoadZombie>())
		{
			other.GetComponent<RoadZombie>().KillZombie();
		}
	}
}
