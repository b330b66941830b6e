/*
 * Translates the parent Biont each frame by speedV3 per second in its local space.
 */
using UnityEngine;

public class NormalMove : MonoBehaviour {
	[System.NonSerialized]
	public Biont parentBiont;
	
	public Vector3 speedV3;
	
	void Awake()
	{
		parentBiont = GetComponentInParent<Biont>();
	}
	
	void Update () 
	{
		parentBiont.myTF.Translate(speedV3 * TimeMgr.deltaTime);
	}
}
