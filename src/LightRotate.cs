using UnityEngine;

public class LightRotate : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
		// Random.Range with int arguments returns an int from 0 to 359, so the yaw is a whole
		// degree.
		float tempRandomA = Random.Range(0, 360);

		transform.eulerAngles = new Vector3(0, tempRandomA, 0);
		

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
