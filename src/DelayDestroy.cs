/*
 * Waits delayTime seconds from each enable, then returns the object to its pool, or destroys it if
 * it was not spawned from one.
 */
using UnityEngine;

public class DelayDestroy : MonoBehaviour
{
	public float delayTime;

	private float curDelayTime;

	//====================================================================================================
	//Frame Action
	//====================================================================================================
	void OnEnable()
	{
		curDelayTime = delayTime + Time.time;
	}
	void Update()
	{
		if (curDelayTime <= Time.time)
		{
			Pool.SetRecycleOrDestroy(this.gameObject);
		}
	}
}
