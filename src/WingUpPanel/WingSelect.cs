using System;
using UnityEngine;
using UnityEngine.UI;

namespace WingUpPanel
{
    /// <summary>
    /// Row of wing slots, one per wing index. Choosing a wing equips it on the current hero
    /// (savePlayers[curPlayerI].normalWingI), owned or not, and then raises SelectWing, whose
    /// handlers read that field; wing -1 raises SelectNone.
    /// </summary>
    public class WingSelect : MonoBehaviour
    {
        public event EventHandler SelectNone;
        public event EventHandler SelectWing;

        public Button[] wingBtns;
        public GameObject[] selectImas;
        public GameObject[] alreadHaveImas;

        void Awake()
        {
            for (int i = 0; i < wingBtns.Length; i++)
            {
                int num = i;
                wingBtns[i].onClick.AddListener(() => ShowAll(num));
            }
        }

        void OnEnable()
        {
            // One frame later, so the widgets that subscribe in their Awake hear the first opening too.
            Tool.SetCoroutine(this, () =>
            {
                showAlreadHaveIma();
                ShowAll(Data.self.savePlayers[Data.self.curPlayerI].normalWingI, false);
            });
        }

        public void ShowAll(int wingI, bool isPlayAudio = true)
        {
            if (isPlayAudio)
                Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
            Data.self.savePlayers[Data.self.curPlayerI].normalWingI = (short)wingI;
            Data.self.SetSaveData();
            // The equipped wing counts in the fighting power the widgets show.
            UiMgr.self.setFightingPower();
            for (int i = 0; i < selectImas.Length; i++)
                selectImas[i].SetActive(i == wingI);
            EventHandler handler = wingI < 0 ? SelectNone : SelectWing;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void showAlreadHaveIma()
        {
            for (int i = 0; i < alreadHaveImas.Length; i++)
                alreadHaveImas[i].SetActive(Data.self.saveNormalWings[i].stageLevel > 0);
        }
    }
}
