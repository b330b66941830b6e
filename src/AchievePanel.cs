/*
 * Shows a reward popup while the game is paused and applies numeric reward codes to the saved
 * data. SetShowAndAddAchieve turns the panel on and reveals one prebuilt row per call, so several
 * rows can be visible at once. Enabling the panel pauses the game through TimeScaleTool's counter;
 * disabling releases the pause and hides every row again. SetHideAchieve closes the panel after
 * waitTime, counted on unscaled time. ShowKeyAchieve does not touch the display: it maps a code in
 * nums[0] to changes on Data.self and then saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bundles the three values SetShowAndAddAchieve takes: the reward type, the amount, and an index
/// that only the Player, Wing and Pet rows use.
/// </summary>
public class AchiveItemPro
{
    public achieveType actype;
    public int achNum;
    public int id;
}
public class AchievePanel : MonoBehaviour
{
    [Serializable]
    public class AchiveItemTF
    {
        public ItemPro Coin, Diamond, Shield;
        public ItemPro[] playerItemPros, Wing, Pet;
        public ItemPro PetFood, Feather;
    }
    [Serializable]
    public class ItemPro
    {
        /// <summary>
        /// TF is the row's root object that gets switched on and off; numTf must carry a Text
        /// component, which receives the amount.
        /// </summary>
        public Transform TF, numTf;
    }
    public AchiveItemTF achiveItems;
    /// <summary>
    /// Seconds the panel stays up after SetHideAchieve, counted on unscaled time.
    /// </summary>
    public float waitTime;
    float intervalTm;




    // Start is called before the first frame update
    void Start()
    {


    }
    private void OnEnable()
    {
        // The pause is reference counted, so it must be balanced by the SetPause(false) in
        // OnDisable; enabling and disabling the object keeps the two calls paired.
        TimeScaleTool.SetPause(true);
        Data.self.SetPlayEffectAC(UiMgr.self.upGradeAudioClip);
    }
    private void OnDisable()
    {
        TimeScaleTool.SetPause(false);
        // Hide every row so that the next opening shows only the rows SetShowAndAddAchieve turns
        // on for that reward.
        achiveItems.Coin.TF.gameObject.SetActive(false);
        achiveItems.Diamond.TF.gameObject.SetActive(false);
        achiveItems.Feather.TF.gameObject.SetActive(false);
        for (int i = 0; i < achiveItems.playerItemPros.Length; i++)
        {
            achiveItems.playerItemPros[i].TF.gameObject.SetActive(false);
        }
        achiveItems.PetFood.TF.gameObject.SetActive(false);
        achiveItems.Shield.TF.gameObject.SetActive(false);
        for (int i = 0; i < achiveItems.Wing.Length; i++)
        {
            achiveItems.Wing[i].TF.gameObject.SetActive(false);
        }
        for (int i = 0; i < achiveItems.Pet.Length; i++)
        {
            achiveItems.Pet[i].TF.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Activates the panel first, which runs OnEnable and pauses the game if the panel was off,
    /// then reveals the matching row. Coin, Diamond, PetFood and Feather write the bare number,
    /// Shield, Player and Wing prefix it with "× ", and Pet shows its row without a count. id is
    /// read only for Player, Wing and Pet and must be a valid index into that array. A type with no
    /// case leaves only the panel shown.
    /// </summary>
    public void SetShowAndAddAchieve(achieveType acType, int achNum, int id = 0)
    {
        gameObject.SetActive(true);
        switch (acType)
        {
            case achieveType.Coin:
                achiveItems.Coin.TF.gameObject.SetActive(true);
                achiveItems.Coin.numTf.GetComponent<Text>().text = achNum.ToString();
                break;
            case achieveType.Diamond:
                achiveItems.Diamond.TF.gameObject.SetActive(true);
                achiveItems.Diamond.numTf.GetComponent<Text>().text = achNum.ToString();
                break;
            case achieveType.Shield:
                achiveItems.Shield.TF.gameObject.SetActive(true);
                achiveItems.Shield.numTf.GetComponent<Text>().text = "× " + achNum.ToString();
                break;
            case achieveType.PetFood:
                achiveItems.PetFood.TF.gameObject.SetActive(true);
                achiveItems.PetFood.numTf.GetComponent<Text>().text = achNum.ToString();
                break;
            case achieveType.Feather:
                achiveItems.Feather.TF.gameObject.SetActive(true);
                achiveItems.Feather.numTf.GetComponent<Text>().text = achNum.ToString();
                break;
            case achieveType.Player:
                achiveItems.playerItemPros[id].TF.gameObject.SetActive(true);
                achiveItems.playerItemPros[id].numTf.GetComponent<Text>().text = "× " + achNum.ToString();
                break;
            case achieveType.Wing:
                achiveItems.Wing[id].TF.gameObject.SetActive(true);
                achiveItems.Wing[id].numTf.GetComponent<Text>().text = "× " + achNum.ToString();
                break;
            case achieveType.Pet:
                achiveItems.Pet[id].TF.gameObject.SetActive(true);
                break;
        }
    }
    public void SetHideAchieve()
    {
        // The coroutine runs on this panel, so the wait stops if the panel is turned off some
        // other way first.
        StartCoroutine(StartHideTF());
    }
    IEnumerator StartHideTF()
    {
        // The panel sets Time.timeScale to 0 while shown, so a scaled wait such as WaitForSeconds
        // would never finish; the deadline is taken from TimeMgr.unscaledTime instead. Example:
        // waitTime 1.5 starting at time 10 hides the panel on the first frame at or after 11.5.
        float tempTime = TimeMgr.unscaledTime + waitTime;
        while (TimeMgr.unscaledTime < tempTime)
        {
            yield return null;
        }
        // Disabling the object triggers OnDisable, which releases the pause and hides the rows.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// nums[0] selects a grant, and nums[1] is the amount for codes 1, 2, 3, 19 and 20; the other
    /// codes ignore it. A code with no case changes nothing but still saves. Unlock-style grants
    /// only raise a level that is below 1, so granting the same code twice does not stack: wing
    /// stageLevel and pet levels go up by one, and player levels are set to 1.
    /// </summary>
    public void ShowKeyAchieve(int[] nums)
    {
        switch (nums[0])
        {
            case 1:
                Data.self.saveDiamond += nums[1];
                break;
            case 2:
                Data.self.saveCoin += nums[1];
                break;
            case 3:
                Data.self.saveShieldNum += nums[1];
                break;
            case 4:
                // Codes 4 and 5 take their diamond and coin amounts from the gift panel's vipItem
                // entries 0 and 1. They also switch player 0's equipped wing index to 1 or 2.
                Data.self.saveIsVip2 = true;
                Data.self.saveDiamond += UiMgr.self.giftPanel.vipItem[0].DiamondNum;
                Data.self.saveCoin += UiMgr.self.giftPanel.vipItem[0].CoinNum;
                Data.self.savePlayers[0].normalWingI = 1;
                if (Data.self.saveNormalWings[1].stageLevel < 1)
                {
                    Data.self.saveNormalWings[1].stageLevel++;
                }
                break;
            case 5:
                Data.self.saveIsVip3 = true;
                Data.self.saveDiamond += UiMgr.self.giftPanel.vipItem[1].DiamondNum;
                Data.self.saveCoin += UiMgr.self.giftPanel.vipItem[1].CoinNum;
                Data.self.savePlayers[0].normalWingI = 2;
                if (Data.self.saveNormalWings[2].stageLevel < 1)
                {
                    Data.self.saveNormalWings[2].stageLevel++;
                }
                if (Data.self.savePlayers[1].level < 1)
                {
                    Data.self.savePlayers[1].level = 1;
                }
                break;
            case 7:
                if (Data.self.savePlayers[1].level < 1)
                {
                    Data.self.savePlayers[1].level = 1;
                }
                break;
            case 9:
                // Code 9 ignores nums[1] and grants fixed amounts: 20 diamonds, 2000 coins and 3
                // shields, plus the first wing unlock.
                Data.self.saveIsVip1 = true;
                Data.self.saveDiamond += 20;
                Data.self.saveCoin += 2000;
                if (Data.self.saveNormalWings[0].stageLevel < 1)
                {
                    Data.self.saveNormalWings[0].stageLevel++;
                }
                Data.self.saveShieldNum += 3;
                break;
            case 10:
                if (Data.self.saveNormalWings[1].stageLevel < 1)
                {
                    Data.self.saveNormalWings[1].stageLevel++;
                }
                break;
            case 11:
                if (Data.self.saveNormalWings[2].stageLevel < 1)
                {
                    Data.self.saveNormalWings[2].stageLevel++;
                }
                break;
            case 12:
                if (Data.self.saveNormalWings[3].stageLevel < 1)
                {
                    Data.self.saveNormalWings[3].stageLevel++;
                }
                break;
            case 13:
                if (Data.self.saveNormalWings[4].stageLevel < 1)
                {
                    Data.self.saveNormalWings[4].stageLevel++;
                }
                break;
            case 14:
                if (Data.self.savePetLevels[0] < 1)
                {
                    Data.self.savePetLevels[0]++;
                }
                break;
            case 15:
                if (Data.self.savePetLevels[1] < 1)
                {
                    Data.self.savePetLevels[1]++;
                }
                break;
            case 16:
                if (Data.self.savePetLevels[2] < 1)
                {
                    Data.self.savePetLevels[2]++;
                }
                break;
            case 17:
                if (Data.self.savePetLevels[3] < 1)
                {
                    Data.self.savePetLevels[3]++;
                }
                break;
            case 18:
                if (Data.self.savePetLevels[4] < 1)
                {
                    Data.self.savePetLevels[4]++;
                }
                break;
            case 19:
                Data.self.savePetFood += nums[1];
                break;
            case 20:
                Data.self.saveOrderWingDebs[0] += nums[1];
                break;
            case 21:
                // Raises every pet whose level is below 1; a pet already at 1 or higher keeps its
                // level.
                for (int i = 0; i < Data.self.savePetLevels.Length; i++)
                {
                    if (Data.self.savePetLevels[i] < 1)
                    {
                        Data.self.savePetLevels[i]++;
                    }
                }
                break;
            case 22:
                // Codes 22 and 29 combine a wing, a player and a pet unlock, and each part is
                // still skipped when its level is already 1 or more.
                if (Data.self.saveNormalWings[4].stageLevel < 1)
                {
                    Data.self.saveNormalWings[4].stageLevel++;
                }
                if (Data.self.savePlayers[1].level < 1)
                {
                    Data.self.savePlayers[1].level = 1;
                }
                if (Data.self.savePetLevels[4] < 1)
                {
                    Data.self.savePetLevels[4]++;
                }
                break;
            case 28:
                if (Data.self.savePlayers[2].level < 1)
                {
                    Data.self.savePlayers[2].level = 1;
                }
                break;
            case 29:
                if (Data.self.saveNormalWings[3].stageLevel < 1)
                {
                    Data.self.saveNormalWings[3].stageLevel++;
                }
                if (Data.self.savePlayers[2].level < 1)
                {
                    Data.self.savePlayers[2].level = 1;
                }
                if (Data.self.savePetLevels[3] < 1)
                {
                    Data.self.savePetLevels[3]++;
                }
                break;
        }
        // SetSaveData is called once after whichever branch ran, including codes that have no
        // case.
        Data.self.SetSaveData();
    }
}
