/*
 * Each time the object is enabled, spawns every listed prefab of every entry once from the shared
 * pool, then can deactivate itself.
 */
using UnityEngine;
using KV;

public class SpawnSkill : MonoBehaviour
{
	[System.Serializable]
	public class Spawn
	{
		public GameObject[] Objs;
		public bool isOnGround;
		public Vector3 addPositionV3;
		public Vector3 addRotationV3;
		public bool isChangeRotate;
	}

	private Transform myTF;

	public Spawn[] spawns;

	public bool isAutoHide;

	//====================================================================================================
	//Init (Awake -> Start -> Update)
	//====================================================================================================
	void Awake()
	{
		myTF = transform;
	}

	//====================================================================================================
	//Frame Action
	//====================================================================================================
	void OnEnable()
	{
		for (int i = 0; i < spawns.Length; i++)
		{
			//计算位置，如果有射线就用射线正下方的坐标
			Vector3 spawnPositionV3 = myTF.position;
			// Grounding uses a 100-unit downward ray on the scene layer mask. The offset then
			// always follows the spawner's facing, so (0, 0, 1) lands one unit ahead.
			RaycastHit groundingRaycastHit;
			if (spawns[i].isOnGround && Physics.Raycast(myTF.position, Vector3.down, out groundingRaycastHit, 100, Data.self.sceneLayerMask))
			{
				spawnPositionV3 = groundingRaycastHit.point;
			}
			//附加位置
			spawnPositionV3 += myTF.TransformDirection(spawns[i].addPositionV3);

			//生成
			for (int j = 0; j < spawns[i].Objs.Length; j++)
			{
				// Rotation is addRotationV3 as absolute Euler angles, or those angles added to the
				// spawner's own when isChangeRotate is set.
				Data.self.objectPool.SetSpawn(
					spawns[i].Objs[j],
					spawnPositionV3,
					!spawns[i].isChangeRotate ? Quaternion.Euler(spawns[i].addRotationV3) : Quaternion.Euler(myTF.eulerAngles + spawns[i].addRotationV3), 
					null, true
				);
			}

		}

		// Hiding here means each later re-enable spawns the whole set again.
		if (isAutoHide)
		{
			this.gameObject.SetActive(false);
		}
	}
}
