/*
 * Deactivates the object delayTime seconds after each enable; since OnEnable resets the deadline,
 * a reused object gets the full delay again.
 */
using UnityEngine;

public class DelayHide : MonoBehaviour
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
			this.gameObject.SetActive(false);
		}
	}
}
