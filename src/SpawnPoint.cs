/*
 * Holds a cached transform and a force vector for a spawn position.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
	[System.NonSerialized]
	public Transform ThisTF;

	public Vector3 ForceV3;


	void Awake()
	{
		ThisTF = transform;
	}

}
