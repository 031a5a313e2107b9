/*
 * Spawns one copy of prefab on Awake, then destroys its own object.
 */
using UnityEngine;

public class Create : MonoBehaviour {

	public GameObject prefab;

	void OnDestroy()
	{
		prefab = null;
	}

	void Awake () {
		Instantiate( prefab );
		Destroy( this.gameObject );
	}
		
}
