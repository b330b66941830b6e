/*
 * Draws a run-mode progress bar that maps the player's distance along the map's z axis onto a UI
 * line between two anchors. On each enable, it finds the map start, picks an end point, and places
 * one marker for each AttackModeBegin at the matching x position; OnDisable destroys those
 * markers. Update moves the player icon only while the game mode is Run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class PlayerRunProgress : MonoBehaviour
{
    [NonSerialized]
    public Transform MapStartPointTF;
    Transform MapEndPointTF;
    public RectTransform UIStartPoint, UIEndPoint;
    public GameObject AttackRoom;
    public RectTransform PlayerSelf;
    public Transform AttackRoomParent;
    bool isMove;
    float MapDistance;
    float UIDistance;
    List<GameObject> attackRoomTF = new List<GameObject>();
    /// <summary>
    /// The object deactivates itself on load, so markers are built only when it is enabled later.
    /// </summary>
    void Awake()
    {
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        CreatAttackRoom();
    }

    /// <summary>
    /// The end point is the first boss AttackModeBegin found. A WinPoint object overrides it when
    /// present. If neither exists, MapEndPointTF is never set.
    /// </summary>
    void CreatAttackRoom()
    {
        PlayerSelf.localPosition = UIStartPoint.localPosition;
        MapStartPointTF = GameObject.Find("StartPoint").transform;
        attackRoomTF.Clear();
        AttackModeBegin[] attackModeBegin = FindObjectsOfType<AttackModeBegin>();
        for (int i = 0; i < attackModeBegin.Length; i++)
        {
            if (attackModeBegin[i].enemyWaveData.isBoss)
            {
                MapEndPointTF = attackModeBegin[i].transform;
                break;
            }
        }

        GameObject winAttackModeBegin = GameObject.Find("WinPoint");

        if (winAttackModeBegin != null)
        {
            MapEndPointTF = winAttackModeBegin.transform;
        }
        MapDistance = Mathf.Abs(MapEndPointTF.position.z - MapStartPointTF.position.z);
        UIDistance = Mathf.Abs(UIEndPoint.localPosition.x - UIStartPoint.localPosition.x);

        for (int i = 0; i < attackModeBegin.Length; i++)
        {
            // Example: start z 0 and end z 200 give a MapDistance of 200. A room at z 50 gives
            // 0.25, and with UI anchors at x -300 and 300 the marker sits at -300 + 0.25*600 =
            // -150.
            float curZ = Mathf.Abs(attackModeBegin[i].transform.position.z - MapStartPointTF.position.z) / MapDistance;
            float curX = UIStartPoint.localPosition.x + curZ * UIDistance;
            GameObject tempAttackRoom = (GameObject)Instantiate(AttackRoom, new Vector3(curX, 0, 0), Quaternion.identity);
            attackRoomTF.Add(tempAttackRoom);
            tempAttackRoom.transform.SetParent(AttackRoomParent,false);
            // Each marker takes the player icon's sibling index, pushing the icon one slot later,
            // so the icon is drawn over all markers.
            tempAttackRoom.transform.SetSiblingIndex(PlayerSelf.transform.GetSiblingIndex());
            tempAttackRoom.transform.localPosition = new Vector3(curX, 0, 0);
        }
    }

    void Update()
    {
        if (Player.self == null)
            return;

        if (Data.self.curGameMode == GameMode.Run)
            isMove = true;
        else
            isMove = false;

        if (isMove)
        {
            Vector3 temp = Player.self.myTF.position;
            // Once the player is farther from the start than the end point, the icon stops at its
            // last position.
            if (Mathf.Abs(temp.z - MapStartPointTF.position.z) > MapDistance)
                return;
            float curZ = Mathf.Abs(Player.self.transform.position.z - MapStartPointTF.position.z) / MapDistance;
            PlayerSelf.localPosition = new Vector3(UIStartPoint.localPosition.x + curZ * UIDistance, 0, 0);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < attackRoomTF.Count; i++)
        {
            Destroy(attackRoomTF[i]);
        }
    }
}
