/*
 * Keeps a particle system moving at real-time speed while Time.timeScale is anything but 1 by
 * stepping it by hand with unscaled frame time, then returns it to normal playback once the scale
 * is back to 1.
 */
using UnityEngine;

public class ParticleIgnoreTimeScale : MonoBehaviour
{
	private ParticleSystem myPS;
	private bool curIsSimulate;

	//====================================================================================================
	//Init (Awake -> Start -> Update)
	//====================================================================================================
	void Awake()
	{
		myPS = GetComponent<ParticleSystem>();
	}

	//====================================================================================================
	//Frame Action
	//====================================================================================================
	void Update()
	{
		if (Time.timeScale == 1)
		{
			if (curIsSimulate == true)
			{
				//恢复原始速度
				myPS.Play();

				curIsSimulate = false;
			}
		}
		else {
			curIsSimulate = true;

			// Restart false keeps the current particles and only advances them.
			myPS.Simulate(Time.unscaledDeltaTime, true, false);
		}
	}
}
