/*
 * Copies a target's world position and rotation onto this object on enable and late each frame,
 * doing nothing without a target.
 */
using UnityEngine;

public class SyncPositionAndRotation : MonoBehaviour
{
	public Transform targetTF;

	private Transform myTF;


	void Awake()
	{
		myTF = transform;
	}

	void OnEnable()
	{
		if (targetTF == null)
		{
			return;
		}
		SetSync();
	}
	
	void LateUpdate()
	{
		if (targetTF == null)
		{
			return;
		}
		SetSync();
	}
	
	void SetSync()
	{
		myTF.position = targetTF.transform.position;
		myTF.rotation = targetTF.rotation;
	}
}
