/*
 * Runs a timed list of spawn steps, reading time from TimeMgr. Each step waits its delay, then
 * spawns spawnNum random prefabs from the shared pool at a position that can be grounded, offset
 * and jittered. It repeats loopNum extra times before moving on. After the last step the object
 * recycles or hides itself, as autoDestroyMode says, and each later enable restarts the sequence.
 */
using UnityEngine;
using KV;

public class SpawnBullet : MonoBehaviour
{
	[System.Serializable]
	public class Step
	{
		//Spawn
		public GameObject[] randomSpawnObjs;

		public int loopNum = 0;
		public float delayTime = 0;
		public int spawnNum;

		//Start
		public bool isOnGround;
		public Space addPositionSpace;
		public Vector3 addPositionV3;
		public Space rotationSpace;
		public Vector3 rotationV3;
		public bool isChangeLocalScale;
		[KV.EditorTool.VisibilityWithBool("isChangeLocalScale", true)]
		public float changeLocalScaleMultiple;
		public Vector3 spawnRadiusV3;
		//End
	}

	private Transform myTF;

	public Step[] steps;

	private float curDelayTime;
	private int curStepI;
	private int curStepLoopNum;
	private bool isStarted;

	public AutoDestroyMode autoDestroyMode;

	//====================================================================================================
	//Init (Awake -> Start -> Update)
	//====================================================================================================
	void Awake()
	{
		myTF = transform;
	}
	/// <summary>
	/// Skipped before Start has run, since Start performs the first initialisation itself.
	/// </summary>
	void OnEnable()
	{
		if (isStarted)
		{
			SetInit();
		}
	}
	void Start()
	{
		isStarted = true;
		SetInit();
	}
	/// <summary>
	/// With no steps the deadline is left unchanged, so a due Update goes straight to the
	/// auto-destroy branch.
	/// </summary>
	void SetInit()
	{
		curStepI = 0;
		if (steps.Length > 0)
		{
			curDelayTime = steps[0].delayTime+TimeMgr.time;
			curStepLoopNum = 0;
		}
	}

	//====================================================================================================
	//Frame Action
	//====================================================================================================
	void Update()
	{
		if (curDelayTime <= TimeMgr.time)
		{
			if (curStepI < steps.Length)
			{
				Quaternion spawnRotation = Quaternion.Euler(steps[curStepI].rotationV3);
				// In self space the offset turns about the spawner's own axes.
				if (steps[curStepI].rotationSpace == Space.Self)
				{
					spawnRotation = myTF.rotation * spawnRotation;
				}

				//计算位置，如果有射线就用射线正下方的坐标
				Vector3 spawnPositionP = myTF.position;
				RaycastHit groundingRaycastHit;
				// The ray checks up to 100 units straight down on the scene layer mask; with no
				// hit, the spawner's own position is kept.
				if (steps[curStepI].isOnGround && Physics.Raycast(myTF.position, Vector3.down, out groundingRaycastHit, 100, Data.self.sceneLayerMask))
				{
					spawnPositionP = groundingRaycastHit.point;
				}
				//附加位置
				if (steps[curStepI].addPositionV3 != Vector3.zero)
				{
					if (steps[curStepI].addPositionSpace == Space.World)
					{
						spawnPositionP += steps[curStepI].addPositionV3;
					}
					else {
						// In local space the spawner's rotation turns the offset, and
						// TransformDirection ignores its scale.
						spawnPositionP += myTF.TransformDirection(steps[curStepI].addPositionV3);
					}
				}

				//生成
				for (int i = 0; i < steps[curStepI].spawnNum; i++)
				{
					Vector3 spawnPos = spawnPositionP;
					// Each axis with a positive radius gets its own uniform jitter, so radius (2,
					// 0, 0) spreads copies between x - 2 and x + 2.
					if (steps[curStepI].spawnRadiusV3.x > 0)
					{
						spawnPos.x += Random.Range(-steps[curStepI].spawnRadiusV3.x, steps[curStepI].spawnRadiusV3.x);
					}
					if (steps[curStepI].spawnRadiusV3.y > 0)
					{
						spawnPos.y += Random.Range(-steps[curStepI].spawnRadiusV3.y, steps[curStepI].spawnRadiusV3.y);
					}
					if (steps[curStepI].spawnRadiusV3.z > 0)
					{
						spawnPos.z += Random.Range(-steps[curStepI].spawnRadiusV3.z, steps[curStepI].spawnRadiusV3.z);
					}

					GameObject spawnObj = Data.self.objectPool.SetSpawn(
						steps[curStepI].randomSpawnObjs[Random.Range(0, steps[curStepI].randomSpawnObjs.Length)],
						spawnPos, spawnRotation, null, true);

					//如果改大小
					if (steps[curStepI].isChangeLocalScale)
					{
						// PoolSpawnSign restores the original scale on disable, so the multiplier
						// doesn't compound on reused pooled instances.
						spawnObj.transform.localScale *= steps[curStepI].changeLocalScaleMultiple;
					}
				}

				// loopNum counts extra repeats: loopNum 2 spawns three times, each delayTime
				// apart, before moving on.
				if (curStepLoopNum < steps[curStepI].loopNum)
				{
					curStepLoopNum ++;
					curDelayTime = steps[curStepI].delayTime+TimeMgr.time;
				}
				else {
					curStepLoopNum = 0;
					curStepI ++;
					// After the last step the deadline is not re-armed, so the next Update takes
					// the auto-destroy branch.
					if (curStepI < steps.Length)
					{
						curDelayTime = steps[curStepI].delayTime+TimeMgr.time;
					}
				}
			}
			else if(autoDestroyMode == AutoDestroyMode.RecycleOrDestroy)
			{
				Pool.SetRecycleOrDestroy(this.gameObject);
			}
			else if (autoDestroyMode == AutoDestroyMode.Hide)
			{
				this.gameObject.SetActive(false);
			}
		}
	}
}
