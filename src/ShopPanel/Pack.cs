using System;
using UnityEngine;

namespace ShopPanel
{
    /// <summary>
    /// The hero pack sold in the shop and in the hero-1 pack panel. Its contents are the gains;
    /// id names the hero, wing or pet for those kinds.
    /// </summary>
    public class Pack : MonoBehaviour
    {
        [Serializable]
        public class Gain
        {
            public achieveType type;
            public int num;
            public int id;
        }

        public Gain[] gains;

        /// <summary>
        /// Grants the contents after payment, shows them and saves. Heroes, wings and pets are only
        /// raised from level 0 to 1, as the gift codes do, so an owned one keeps its level.
        /// </summary>
        public void PayBuyPack()
        {
            Data data = Data.self;
            for (int i = 0; i < gains.Length; i++)
            {
                Gain gain = gains[i];
                switch (gain.type)
                {
                    case achieveType.Coin: data.saveCoin += gain.num; break;
                    case achieveType.Diamond: data.saveDiamond += gain.num; break;
                    case achieveType.Shield: data.saveShieldNum += gain.num; break;
                    case achieveType.PetFood: data.savePetFood += gain.num; break;
                    case achieveType.Feather: data.saveOrderWingDebs[0] += gain.num; break;
                    case achieveType.Player:
                        if (data.savePlayers[gain.id].level < 1) data.savePlayers[gain.id].level = 1;
                        if (UiMgr.self.selectRolePanel.gameObject.activeSelf) UiMgr.self.selectRolePanel.roles.ShowRole(gain.id);
                        break;
                    case achieveType.Wing:
                        if (data.saveNormalWings[gain.id].stageLevel < 1) data.saveNormalWings[gain.id].stageLevel = 1;
                        break;
                    case achieveType.Pet:
                        if (data.savePetLevels[gain.id] < 1) data.savePetLevels[gain.id] = 1;
                        break;
                }
                UiMgr.self.achievePanel.SetShowAndAddAchieve(gain.type, gain.num, gain.id);
            }
            UiMgr.self.achievePanel.SetHideAchieve();
            UiMgr.self.setFightingPower();
            data.SetSaveData();
        }
    }
}
