/*
 * Moves the parent Biont through timed stages, each a constant velocity in local space, and
 * repeats the list. OnEnable restarts at stage 0. Update translates the Biont at the stage speed
 * until the stage's end time, then advances to the next stage. After the last stage the list
 * restarts while curLoopNum < loopNum, or forever if loopNum is negative; otherwise movement stops
 * and, with isAutoHide, the object hides.
 */
using UnityEngine;
using System;

public class LoopMove : MonoBehaviour 
{
	[System.NonSerialized]
	public Biont parentBiont;
	
	[Serializable]
	public class MoveStage 
	{
		public Vector3 speedV3;
		public float duration;
	}
	
	public MoveStage[] moveStages;
	int curMoveStageI;

	public int loopNum;
	int curLoopNum;

	float curDurationTime;
	
	public bool isAutoHide;

	void Awake()
	{
		parentBiont = GetComponentInParent<Biont>();
	}

	void OnEnable()
	{
		curMoveStageI = 0;

		if (curMoveStageI < moveStages.Length)
		{
			// Stage end times are absolute TimeMgr.time values.
			curDurationTime = TimeMgr.time + moveStages[curMoveStageI].duration;
		}

		curLoopNum = 0;
	}

	void Update () 
	{
		if (curMoveStageI < moveStages.Length) 
		{
			if (curDurationTime > TimeMgr.time)
			{
				parentBiont.myTF.Translate(moveStages[curMoveStageI].speedV3 * TimeMgr.deltaTime);
			}
			else 
			{
				// The frame that switches stages does not move the Biont.
				curMoveStageI += 1;
				if (curMoveStageI < moveStages.Length)
				{
					curDurationTime = TimeMgr.time + moveStages[curMoveStageI].duration;
				} 
				else 
				{
					// The list plays loopNum+1 times. With loopNum 2: restarts at curLoopNum 0 and
					// 1, then 2 < 2 fails and movement stops. Once stopped, curMoveStageI equals
					// Length and Update does nothing until the next enable.
					if (curLoopNum < loopNum || loopNum < 0)
					{
						curMoveStageI = 0;
						if (curMoveStageI < moveStages.Length)
						{
							curDurationTime = TimeMgr.time + moveStages[curMoveStageI].duration;
						}
						curLoopNum += 1;
					}
					else if (isAutoHide)
					{
						gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
