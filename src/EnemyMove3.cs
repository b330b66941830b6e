/*
 * Holds settings for moving relative to centerTF; Start records r, the distance from this object
 * to centerTF, so centerTF must be assigned.
 */
using UnityEngine;

public class EnemyMove3 : MonoBehaviour 
{
	public Transform centerTF;
	public Transform tf;
	public float formAngle= 0;
	public float toAngle = 0;
	public float during= 0;
	float curDuring = 0;
	
	
	public float speed = 0;
	
	float r;
	float w;
	
	
	float x;
	float y;
	float z;
	
	
	void Start () 
	{
		r = Vector3.Distance(transform.position,centerTF.position);
	}

	void Update () 
	{
		
	}
	
}
