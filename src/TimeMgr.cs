/*
 * Copies Unity's frame times into static properties each Update, so other scripts such as
 * SpawnBullet can read them through one class.
 */
using UnityEngine;

public class TimeMgr : MonoBehaviour 
{
	public static float deltaTime { get; private set; }

	public static float unscaledDeltaTime { get; private set; }

	public static float time { get; private set; }

	public static float unscaledTime { get; private set; }

	void Update()
	{
		deltaTime = Time.deltaTime;
		unscaledDeltaTime = Time.unscaledDeltaTime;
		time = Time.time;
		unscaledTime = Time.unscaledTime;
	}

}
