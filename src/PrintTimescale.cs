/*
 * Logs the current Time.timeScale to the console every frame.
 */
using UnityEngine;

public class PrintTimescale : MonoBehaviour
{
	void Start() {
	}
	
	void Update()
	{
		print(Time.timeScale);
	}
}
