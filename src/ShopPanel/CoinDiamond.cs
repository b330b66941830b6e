/*
 * Sells coin and diamond packs configured in the inspector. Awake binds each child button, named
 * by its index, to CoinDiamondBuy. The Payment success callback maps the sdkId back to its entry,
 * credits the gain, saves and logs the charge. The helper methods look up a pack's price or pick a
 * pack whose gain covers a shortfall.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using LitJson;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using Spine.Unity;

namespace ShopPanel
{
    public class CoinDiamond : MonoBehaviour
    {
        [System.Serializable]
        public enum CoinDiamondEnum
        {
            Coin, Diamond
        }

        [System.Serializable]
        public class CoinDiamondClass
        {
            public CoinDiamondEnum CoinDiamondType;
            public int PriceNum;
            public int GainNum;
            public int sdkId;
            public int ItemId;
        }

        public CoinDiamondClass[] CoinDiamondItems;


        public Text coinRMBText;
        public Text diamondRMBText;
        public Text[] moneyTexts;

        void Awake()
        {
            //金币和宝石购买按钮
            for (int i = 0; i < transform.childCount; i++)
            {
                // Children must be named "0", "1" and so on up to childCount - 1, or Find returns
                // null.
                Transform ob = transform.Find(i.ToString());
                int DelegateI = i;
                ob.GetComponent<Button>().onClick.AddListener
                    (() => CoinDiamondBuy(DelegateI));
            }
        }

        void Start()
        {
            if (Data.self.channelType == ChannelType.UUC)
            {
                // Channel-specific price labels replace the prefab text.
                coinRMBText.text = "2元购买";
                diamondRMBText.text = "4元购买";
            }
        }

        /// <summary>
        /// 金币和宝石购买
        /// </summary>
        public void CoinDiamondBuy(int i)
        {
            int sdkId = CoinDiamondItems[i].sdkId;

            // Currency is credited only in the success callback, while the click sound plays at
            // once.
            Payment.self.SetBuy(sdkId, () => {
                CoinDiamondBuyBack(sdkId);
                ChargeLog chargelog = new ChargeLog(sdkId);
                Logment.self.setCharge(chargelog);
            });

            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
        }

        /// <summary>
        /// 根据sdkId，匹配实际数据索引
        /// </summary>
        public void CoinDiamondBuyBack(int SdkId)
        {
            // The first entry with a matching sdkId wins; an unknown id credits nothing.
            int Id = -1;
            for (int i = 0; i < CoinDiamondItems.Length; i++)
            {
                if (CoinDiamondItems[i].sdkId == SdkId)
                {
                    Id = i;
                    break;
                }
            }
            if (Id != -1)
                ProcessData(Id);
        }

        void ProcessData(int id)
        {
            if (CoinDiamondItems[id].CoinDiamondType == CoinDiamondEnum.Coin)
            {
                Data.self.saveCoin += CoinDiamondItems[id].GainNum;
            }
            else if (CoinDiamondItems[id].CoinDiamondType == CoinDiamondEnum.Diamond)
            {
                Data.self.saveDiamond += CoinDiamondItems[id].GainNum;
            }
            Data.self.SetSaveData();
        }

        public int[] GetPriceOfGoods(int payI)
        {
            // Returns {GainNum, PriceNum} for the matching pack, or {0, 0} when none matches.
            int[] result = new int[2];
            for (int i = 0; i < CoinDiamondItems.Length; i++)
            {
                if (CoinDiamondItems[i].sdkId == payI)
                {
                    result = new int[] { CoinDiamondItems[i].GainNum, CoinDiamondItems[i].PriceNum };
                    break;
                }
            }
            return result;
        }

        public int GetPayCoinIndex(int lackCoinNum)
        {
            // Compares against the first two entries' gains. Example with gains 1000 and 2000: a
            // shortfall of 800 returns 1 and 1500 returns 2. Anything larger also returns 2, after
            // printing a message.
            if (lackCoinNum <= CoinDiamondItems[0].GainNum) return 1;
            else if (lackCoinNum <= CoinDiamondItems[1].GainNum) return 2;
            print("找不到");
            return 2;
        }

        public int GetPayDiamondIndex(int lackDiamondNum)
        {
            // Returns the sdkId of the first of entries 2 to 4 whose gain covers the shortfall, or
            // 6 if none does.
            if (lackDiamondNum <= CoinDiamondItems[2].GainNum) return CoinDiamondItems[2].sdkId;
            else if (lackDiamondNum <= CoinDiamondItems[3].GainNum) return CoinDiamondItems[3].sdkId;
            else if (lackDiamondNum <= CoinDiamondItems[4].GainNum) return CoinDiamondItems[4].sdkId;
            print("找不到");
            return 6;
        }
    }
}
