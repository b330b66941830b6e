/*
 * Shared helpers: a counted game pause built on Time.timeScale, distance and degree conversions,
 * and extensions that change one axis of a Transform position. It also holds coroutine starters
 * with an optional delay, timing loops that log elapsed time, and editor gizmo drawing of waypoint
 * paths as straight segments or a Catmull-Rom curve.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class TimeScaleTool
{
    /// <summary>
    /// Number of outstanding pause requests. Time resumes only when every SetPause(true) has been
    /// matched by a SetPause(false).
    /// </summary>
    private static int pauseNum;
    private static float normalTimeScale = 1;

    /// <summary>
    /// Example: two panels pause, so the count is 2. Closing one leaves 1 and timeScale stays 0;
    /// closing the second restores normalTimeScale. Unpause calls made while the count is 0 are
    /// ignored.
    /// </summary>
    public static void SetPause(bool isPause)
    {
        if (isPause)
        {
            pauseNum += 1;
            Time.timeScale = 0;
        }
        else if (pauseNum > 0)
        {
            pauseNum -= 1;
            if (pauseNum == 0)
            {
                Time.timeScale = normalTimeScale;
            }
        }
    }

    /// <summary>
    /// While paused, the new scale is only stored, and it is applied when the last pause is
    /// released.
    /// </summary>
    public static void SetNormalTimeScale(float timeScale)
    {
        normalTimeScale = timeScale;
        if (pauseNum == 0)
        {
            Time.timeScale = timeScale;
        }
    }

    public static bool GetCurIsPause()
    {
        return pauseNum == 0 ? false : true;
    }
}

public static class Tool
{
    /// <summary>
    /// π/180, so 180 degrees converts to about 3.1416 radians.
    /// </summary>
    static float angleToRadianConstant = 0.017453292f;

    /// <summary>
    /// Gap between the two bodies' surfaces: the center distance minus both radii, which is
    /// negative when they overlap.
    /// </summary>
    public static float GetDistanceDisBody(Vector3 targetV3, Vector3 selfV3, float targetBodyRadius, float selfBodyRadius)
    {
        return Vector3.Distance(targetV3, selfV3) - targetBodyRadius - selfBodyRadius;
    }

    public static float GetDistanceDisBody(Vector3 targetV3, Vector3 selfV3, float targetBodyRadius)
    {
        return Vector3.Distance(targetV3, selfV3) - targetBodyRadius;
    }

    /// <summary>
    /// Transform.position returns a copy, so one axis is changed by assigning a whole new vector.
    /// </summary>
    public static void SetPositionX(this Transform t, float newX)
    {
        t.position = new Vector3(newX, t.position.y, t.position.z);
    }

    public static void SetPositionY(this Transform t, float newY)
    {
        t.position = new Vector3(t.position.x, newY, t.position.z);
    }

    public static void SetPositionZ(this Transform t, float newZ)
    {
        t.position = new Vector3(t.position.x, t.position.y, newZ);
    }

    public static void SetLocalPositionX(this Transform t, float newX)
    {
        t.localPosition = new Vector3(newX, t.localPosition.y, t.localPosition.z);
    }

    public static void SetLocalPositionY(this Transform t, float newY)
    {
        t.localPosition = new Vector3(t.localPosition.x, newY, t.localPosition.z);
    }

    public static void SetLocalPositionZ(this Transform t, float newZ)
    {
        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, newZ);
    }

    /// <summary>
    /// Runs action after delayTime as a coroutine on m, so it stops if m's object is deactivated.
    /// </summary>
    public static Coroutine SetCoroutine(this MonoBehaviour m, System.Action action, float delayTime = 0, bool isIgnoreTimeScale = false)
    {
        return m.StartCoroutine(StartDelay(action, delayTime, isIgnoreTimeScale));
    }

    public static Coroutine SetCoroutine(this MonoBehaviour m, IEnumerator iEnumerator)
    {
        return m.StartCoroutine(iEnumerator);
    }

    static IEnumerator StartDelay(System.Action action, float delayTime, bool isIgnoreTimeScale = false)
    {
        if (isIgnoreTimeScale)
        {
            float tempTime = Time.unscaledTime + delayTime;
            while (Time.unscaledTime < tempTime)
            {
                yield return null;
            }
        }
        else
        {
            // With a zero or negative delay the action still waits one frame and never runs inside
            // the call. WaitForSeconds uses scaled time and does not finish while timeScale is 0;
            // pass isIgnoreTimeScale to delay during a pause.
            if (delayTime <= 0)
            {
                yield return null;
            }
            else
            {
                yield return new WaitForSeconds(delayTime);
            }
        }
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// 执行用到的效率
    /// </summary>
    /// <param name="action">需要执行的代码</param>
    /// <param name="Num">执行的次数</param>
    public static void SetCheckEfficiency(System.Action action, int Num)
    {
        // Logs the real seconds spent running action Num times.
        float setTime = Time.realtimeSinceStartup;
        for (int i = 0; i < Num; i++)
        {
            action();
        }
        Debug.Log("效率检测" + (Time.realtimeSinceStartup - setTime));
    }

    /// <summary>
    /// 执行用到的效率
    /// </summary>
    /// <param name="action">需要执行的代码</param>
    public static void SetCheckEfficiency(System.Action action)
    {
        float setTime = Time.realtimeSinceStartup;
        for (int i = 0; i < 100000; i++)
        {
            action();
        }
        Debug.Log("效率检测" + (Time.realtimeSinceStartup - setTime));
    }

    public static int GetAddRandom(int num)
    {
        // Values of 1 or less become 1. Larger values get 0 to 9 added, since the int overload of
        // Range excludes its upper bound. Example: 5 gives a result from 5 to 14.
        return num <= 1 ? 1 : num + UnityEngine.Random.Range(0, 10);
    }

    public static float GetAngleToRadian(float angle)
    {
        return angle * angleToRadianConstant;
    }

    public static float GetRadianToAngle(float radian)
    {
        return (radian / angleToRadianConstant);
    }

    //路径点之间用直线连接
    public static void SetDrawGizmosStraight(Vector3[] wayPoints)
    {
        for (int i = 0; i < wayPoints.Length - 1; i++)
        {
            Gizmos.DrawLine(wayPoints[i], wayPoints[i + 1]);
        }
    }

    //路径点之间用平滑曲线连接
    public static void SetDrawGizmosCurved(Vector3[] waypoints)
    {
        // Pads the path with one extra control point at each end so the curve passes through every
        // waypoint: the front takes waypoints[1] and the back repeats the last waypoint. Needs at
        // least two waypoints.
        var gizmosPoints = new Vector3[waypoints.Length + 2];
        waypoints.CopyTo(gizmosPoints, 1);
        gizmosPoints[0] = waypoints[1];
        gizmosPoints[gizmosPoints.Length - 1] = gizmosPoints[gizmosPoints.Length - 2];
        // Samples ten points per padded point plus one end sample, then joins them with lines.
        // Example: 4 waypoints give 6 padded points and 61 samples.
        var finalMovePath = new Vector3[gizmosPoints.Length * 10 + 1];
        for (int i = 0; i <= gizmosPoints.Length * 10; i++)
        {
            finalMovePath[i] = GetPointOnCurve(gizmosPoints, i / (float)(gizmosPoints.Length * 10));
        }
        Vector3 prevPoint = finalMovePath[0];
        for (int i = 1; i < finalMovePath.Length; i++)
        {
            Vector3 currPoint = finalMovePath[i];
            Gizmos.DrawLine(currPoint, prevPoint);
            prevPoint = currPoint;
        }
    }

    static Vector3 GetPointOnCurve(Vector3[] gizmoPoints, float t)
    {
        // Splits t into one of Length-3 Catmull-Rom sections and a local u from 0 to 1. currPt is
        // clamped to the last section, so t = 1 gives u = 1 instead of indexing past the end.
        // Example: 6 points give 3 sections, and t = 0.5 lands in section 1 with u = 0.5.
        int numSections = gizmoPoints.Length - 3;
        int tSec = (int)Mathf.Floor(t * numSections);
        int currPt = numSections - 1;
        if (currPt > tSec)
        {
            currPt = tSec;
        }
        float u = t * numSections - currPt;
        Vector3 a = gizmoPoints[currPt];
        Vector3 b = gizmoPoints[currPt + 1];
        Vector3 c = gizmoPoints[currPt + 2];
        Vector3 d = gizmoPoints[currPt + 3];
        // Catmull-Rom with tension 0.5: the result equals b at u = 0 and c at u = 1.
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
}
