/*
 * Marks an object as pool-owned and records the group it returns to. It also restores the starting
 * local scale on every disable, so scale changes such as SpawnBullet's multiplier don't build up
 * across reuses.
 */
using UnityEngine;

public class PoolSpawnSign : MonoBehaviour
{
	public Transform spawnParentTF;

	private Vector3 localScale;

	//====================================================================================================
	//Init (Awake -> Start -> Update)
	//====================================================================================================
	void Awake()
	{
		localScale = transform.localScale;
	}

	//====================================================================================================
	//Frame Action
	//====================================================================================================
	void OnDisable()
	{
		transform.localScale = localScale;
	}
}
