/*
 * Pools instances of configured prefabs, matched by name, so objects are reused instead of being
 * created and destroyed. Awake builds one child group per prefab, Update pre-creates instances a
 * few per frame after a start delay, and SetSpawn hands out an inactive instance through that
 * prefab's Target. Each pooled instance carries a PoolSpawnSign naming its group, which lets the
 * static SetRecycleOrDestroy take it back by deactivating it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pool : MonoBehaviour
{
	private Transform myTF;

	private bool isRectTransform;

	public bool isDontDestroyOnLoad = true;

	/// <summary>
	/// Maps a prefab's name to its index in targets; names must be unique, because Dictionary.Add
	/// throws on a repeated key.
	/// </summary>
	private Dictionary<string, int> targetDic = new Dictionary<string, int>();

	public float preSpawnDelaytime;
	//1Frame预制数
	public int preSpawnNumWithFrame = 3;
	[SerializeField]
	private Target[] targets;

	private int curPreSpawnNumWithFrame;
	private int curPreSpawnTargetsI;
	private bool isPreSpawn;

	[Serializable]
	private class Target
	{
		public GameObject Obj;
		public int preSpawnNum;
		internal Transform spawnParentTF;
		internal List<GameObject> spawnObjs = new List<GameObject>();

		private int curI;
		private int startI;

		/// <summary>
		/// Appending the list count keeps instance names distinct, so the fourth copy ends in 3.
		/// </summary>
		public void SetAddObj(bool isRTF)
		{
			GameObject spawnObj = Instantiate(Obj);
			spawnObj.AddComponent<PoolSpawnSign>().spawnParentTF = spawnParentTF;
			spawnObj.name += spawnObjs.Count;
			spawnObj.transform.SetParent(spawnParentTF, !isRTF);
			spawnObj.SetActive(false);
			spawnObjs.Add(spawnObj);
		}
		/// <summary>
		/// Rebuilds a destroyed instance in the same list slot instead of appending, so indices
		/// stay stable.
		/// </summary>
		private GameObject SetFixMissObj(int SpawnObjsI, bool isRTF)
		{
			GameObject spawnObj = Instantiate(Obj);
			spawnObj.AddComponent<PoolSpawnSign>().spawnParentTF = spawnParentTF;
			spawnObj.name += SpawnObjsI;
			spawnObj.transform.SetParent(spawnParentTF, !isRTF);
			spawnObj.SetActive(false);
			spawnObjs[SpawnObjsI] = spawnObj;
			return spawnObjs[SpawnObjsI];
		}

		public GameObject SetSpawn(Vector3 pos, Quaternion rot, Transform parentTF, bool isRTF, bool isAutoShow)
		{
			Transform tf = SetFindHideObj(isRTF).transform;
			tf.position = pos;
			tf.rotation = rot;

			if (parentTF == null)
			{
				if (tf.parent != spawnParentTF)
				{
					tf.SetParent(spawnParentTF, !isRTF);
				}
			}
			else {
				tf.SetParent(parentTF, !isRTF);
			}

			if (isAutoShow == true)
			{
				tf.gameObject.SetActive(true);
			}

			return tf.gameObject;
		}
		/// <summary>
		/// Searches round-robin from the cursor to the end, then from the start up to where it
		/// began. It returns the first inactive instance or rebuilds a destroyed one. For example,
		/// with three active instances and curI = 1 it checks 1, 2 and 0, then appends a fourth and
		/// resets curI to 0.
		/// </summary>
		private GameObject SetFindHideObj(bool isRTF)
		{
			startI = curI;

			while (curI < spawnObjs.Count) {
				if (spawnObjs[curI] != null)
				{
					if(spawnObjs[curI].activeInHierarchy == false)
					{
						curI ++;
						return spawnObjs[curI-1];
					}
				}
				else {
					curI ++;
					return SetFixMissObj(curI-1, isRTF);
				}
				
				curI ++;
			}

			curI = 0;
			while (curI < startI) {
				if (curI >= spawnObjs.Count)
				{
					break;
				}
				if (spawnObjs[curI] != null)
				{
					if(spawnObjs[curI].activeInHierarchy == false)
					{
						curI ++;
						return spawnObjs[curI-1];
					}
				}
				else {
					curI ++;
					return SetFixMissObj(curI-1, isRTF);
				}

				curI ++;
			}

			SetAddObj(isRTF);
			curI = 0;

			return spawnObjs[spawnObjs.Count - 1];
		}
	}

	void Awake()
	{
		myTF = transform;
		if (isDontDestroyOnLoad == true)
		{
			DontDestroyOnLoad(this.gameObject);
		}

		// A pool under a RectTransform builds UI groups and parents with worldPositionStays false,
		// which keeps local layout values.
		if (this.GetComponent<RectTransform>() != null)
		{
			isRectTransform = true;
		}

		for (int i = 0; i < targets.Length; i ++)
		{
			targetDic.Add(targets[i].Obj.name, i);

			if (isRectTransform)
			{
				targets[i].spawnParentTF = new GameObject(targets[i].Obj.name).AddComponent<RectTransform>().transform;
			}
			else {
				targets[i].spawnParentTF = new GameObject(targets[i].Obj.name).transform;
			}
			targets[i].spawnParentTF.SetParent(myTF, !isRectTransform);
		}
	}

	void Start()
	{
		StartCoroutine(StartPreSpawn(preSpawnDelaytime));
	}
	IEnumerator StartPreSpawn(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);

		// Starts only when there are targets, because Update indexes targets[curPreSpawnTargetsI].
		if (curPreSpawnTargetsI < targets.Length)
		{
			isPreSpawn = true;
		}
	}
	//下代码可以分帧生成预创建的物体
	void Update()
	{
		if (isPreSpawn)
		{
			curPreSpawnNumWithFrame = 0;
			// Moving to the next target also uses one slot of the frame budget: with 3 per frame
			// and preSpawnNum 5, frame one adds 3, and frame two adds 2 and then advances.
			while (curPreSpawnNumWithFrame < preSpawnNumWithFrame)
			{
				if (targets[curPreSpawnTargetsI].spawnObjs.Count < targets[curPreSpawnTargetsI].preSpawnNum)
				{
					targets[curPreSpawnTargetsI].SetAddObj(isRectTransform);
				}
				else {
					curPreSpawnTargetsI ++;
					if (curPreSpawnTargetsI >= targets.Length)
					{
						isPreSpawn = false;
						return;
					}
				}

				curPreSpawnNumWithFrame ++;
			}
		}
	}

	//====================================================================================================
	//Public Action
	//====================================================================================================
	public GameObject SetSpawn(GameObject obj, Vector3 pos) { return SetSpawn(obj, pos, Quaternion.identity); }
	public GameObject SetSpawn(GameObject obj, Vector3 pos, Quaternion rot, Transform parentTF=null, bool isAutoShow=true)
	{
		int tI;
		if(targetDic.TryGetValue(obj.name, out tI))
		{
			return targets[tI].SetSpawn(pos, rot, parentTF, isRectTransform, isAutoShow);
		}
		else {
			// Prefabs not in the pool are created fresh and get no PoolSpawnSign, so
			// SetRecycleOrDestroy later destroys them.
			GameObject spawnObj = Instantiate(obj, pos, rot) as GameObject;

			if (parentTF != null)
			{
				spawnObj.transform.SetParent(parentTF, !isRectTransform);
			}

			if (!isAutoShow)
			{
				spawnObj.SetActive(false);
			}

			return spawnObj;
		}
	}
	public void SetHideAll()
	{
		for (int i = 0; i < targets.Length; i ++)
		{
			for (int j = 0; j < targets[i].spawnObjs.Count; j ++)
			{
				if (targets[i].spawnObjs[j] != null)
				{
					if (targets[i].spawnObjs[j].activeInHierarchy == true)
					{
						targets[i].spawnObjs[j].SetActive(false);
					}
				}
				else {
					// Destroyed instances are dropped, and j steps back so the element that
					// shifted into this slot is still checked.
					targets[i].spawnObjs.RemoveAt(j);
					j --;

				}
			}
		}
	}

	//====================================================================================================
	//Static Public Action
	//====================================================================================================
	public static void SetRecycleOrDestroy(GameObject obj)
	{
		// Static, so any script can return an object without a Pool reference; the sign supplies
		// the group to reparent to.
		PoolSpawnSign ps = obj.GetComponent<PoolSpawnSign>();
		if (ps != null)
		{
			//如果当前父物体不是生成池记录父物体，则跟随父物体
			if (obj.transform.parent != ps.spawnParentTF)
			{
				obj.transform.parent = ps.spawnParentTF;
			}
			obj.SetActive(false);
		}
		else {
			Destroy(obj);
		}
	}
}
