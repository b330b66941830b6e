/*
 * Builds the endless-mode leaderboard each time it is shown. AI indices are sorted by their saved
 * best wave numbers. The player's rank is then placed among them, or estimated below all of them.
 * Finally the prebuilt child rows of listContentRTF are filled in order: the player goes in the
 * row at that rank and the AIs fill the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AttackEndlessRank : MonoBehaviour
{
    public RectTransform listContentRTF;
    public Text playerWaveNumText, playerRankNumText;
    public Image headImage;
    public Sprite[] headSprites;
    [System.NonSerialized]
    public List<int> aiHighRankIDs = new List<int>();

    private void OnEnable()
    {
        aiHighRankIDs.Clear();
        //按AI历史最大波数排序
        for (int i = 0; i < Data.self.saveAIAttackEndlessConvertWaveNums.Length; i++)
        {
            // Insertion sort, highest first. Each AI goes before the first entry it strictly
            // beats, so on a tie the lower index stays ahead. Example: values 5, 9, 5 give the
            // order 1, 0, 2.
            var tempI = aiHighRankIDs.Count;
            for (int j = 0; j < aiHighRankIDs.Count; j++)
            {
                if (Data.self.saveAIAttackEndlessConvertWaveNums[i] > Data.self.saveAIAttackEndlessConvertWaveNums[aiHighRankIDs[j]])
                {
                    tempI = j;
                    break;
                }
            }

            aiHighRankIDs.Insert(tempI, i);
        }
        // Needs at least one AI entry. If the player beats the lowest AI, the rank is the first
        // sorted slot the player strictly beats; otherwise the player is placed below every AI.
        var highI = 0;
        //设置玩家的排名
        if (Data.self.saveAttackEndlessConvertWaveNum > Data.self.saveAIAttackEndlessConvertWaveNums[aiHighRankIDs[aiHighRankIDs.Count - 1]])
        {
            for (int i = 0; i < aiHighRankIDs.Count; i++)
            {
                if (Data.self.saveAttackEndlessConvertWaveNum > Data.self.saveAIAttackEndlessConvertWaveNums[aiHighRankIDs[i]])
                {
                    highI = i;
                    break;
                }
            }
        }
        else
        {
            if (Data.self.saveAttackEndlessConvertWaveNum == 0)
            {
                highI = 998;
            }
            else
            {
                // Estimated rank for a player below every AI, capped at 998, which is shown as
                // 999; zero waves go straight to 998. Example: 100 waves and 10 AIs give 123 + 10
                // = 133, shown as 134.
                highI = (12315 / Data.self.saveAttackEndlessConvertWaveNum) + Data.self.saveAIAttackEndlessConvertWaveNums.Length;
                if (highI > 998)
                {
                    highI = 998;
                }
            }
        }
        playerRankNumText.text = (highI + 1).ToString();
        playerWaveNumText.text = "最高波数\n" + Data.self.saveAttackEndlessConvertWaveNum;
        // A negative player index leaves the current head sprite in place.
        if (Data.self.saveAttackEndlessPlayerI >= 0)
        {
            headImage.sprite = headSprites[Data.self.saveAttackEndlessPlayerI];
        }
        //写入排行榜UI数据
        var currentI = 0;
        // Rows are matched to ranks by child index. The row at highI shows the player, and every
        // other row takes the next AI in sorted order, so aiDatas must be at least as long as the
        // saved AI wave array. If highI lies past the last row, only AIs are listed.
        for (int i = 0; i < listContentRTF.childCount; i++)
        {
            if (i == highI)
            {
                listContentRTF.GetChild(i).Find("WaveNumText").GetComponent<Text>().text = "最高波数\n" + Data.self.saveAttackEndlessConvertWaveNum;
                listContentRTF.GetChild(i).Find("NameText").GetComponent<Text>().text = "你的排名";
                if (Data.self.saveAttackEndlessPlayerI >= 0)
                {
                    listContentRTF.GetChild(i).Find("HeadImage").GetComponent<Image>().sprite = headSprites[Data.self.saveAttackEndlessPlayerI];
                }
            }
            else
            {
                listContentRTF.GetChild(i).Find("WaveNumText").GetComponent<Text>().text = "最高波数\n" + Data.self.saveAIAttackEndlessConvertWaveNums[aiHighRankIDs[currentI]];
                listContentRTF.GetChild(i).Find("NameText").GetComponent<Text>().text = "ID:" + aiDatas[aiHighRankIDs[currentI]].idName;
                listContentRTF.GetChild(i).Find("HeadImage").GetComponent<Image>().sprite = headSprites[aiDatas[aiHighRankIDs[currentI]].playerI];
                currentI++;
            }
        }
    }

    [Serializable]
    public class AIData
    {
        public int initConvetWaveNum;
        public int playerI;
        public string idName;
    }
    public AIData[] aiDatas;
}
