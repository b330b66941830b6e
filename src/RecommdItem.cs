/*
 * A recommended-pet popup that pauses time while open and pushes a back handler onto PanelAction,
 * popping it again on disable. showRecommdItem fills it for one pet index. Confirming pays through
 * that pet's PetPanel entry; success unlocks the pet, selects it, spawns it and shows an
 * achievement.
 */
using UnityEngine;
using UnityEngine.UI;
using Tables;
using BRARIRA.UIDepth;

public class RecommdItem : MonoBehaviour
{
    public RectTransform ItemFa;
    Transform ItemTF;
    public Image[] petName;
    public Text skillText, PriceText;
    int PetI;

    void OnEnable()
    {
        TimeScaleTool.SetPause(true);

        UiMgr.self.PanelAction.Add(() => {
            OnBack();
        });
    }

    void OnDisable()
    {
        TimeScaleTool.SetPause(false);

        if (UiMgr.self.PanelAction.Count >= 1)
        {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }

    /// <summary>
    /// Only the name image at index i stays active. The price text uses PetPanel's costCnt for that
    /// pet.
    /// </summary>
    public void showRecommdItem(int i)
    {
        PetI = i;
        this.gameObject.SetActive(true);
        for (int j = 0; j < petName.Length; j++)
        {
            if (j == i)
            {
                petName[j].gameObject.SetActive(true);
            }
            else
            {
                petName[j].gameObject.SetActive(false);
            }
        }

        skillText.text = UiMgr.self.petSkills[i];
        PriceText.text = "仅需" + UiMgr.self.PetPanelTF.petSdk[i].costCnt + "元即可获得宠物，专属宠物技能任你使用";

        // The previous preview model is destroyed before the new one is made, so repeated calls
        // keep only one model under ItemFa.
        if (ItemTF)
            Destroy(ItemTF.gameObject);

        ItemTF = Instantiate(UiMgr.self.petPrefs[i]).transform;
        ItemTF.SetParent(ItemFa, false);
        ItemTF.localScale = Vector3.one * 1.5f;
        // The preview model is enlarged 1.5 times and given render depth relative to this popup.
        UIDepthMgr.self.SetRendersDepth(this.gameObject, ItemTF.gameObject);
    }



    public void OnSure()
    {
        buyPet();
    }

    public void OnBack()
    {
        this.gameObject.SetActive(false);
    }

    void buyPet()
    {
        int SdkId = UiMgr.self.PetPanelTF.petSdk[PetI].sdkId;
        Payment.self.SetBuy(SdkId, () =>
        {
            //成功
            buyPetBack();
            ChargeLog chargeLog = new ChargeLog(SdkId);
            Logment.self.setCharge(chargeLog);
        });
    }

    /// <summary>
    /// The level rises from 0 to 1, and the pet becomes both the saved and the current pet before
    /// saving. A new instance of its pet object is then spawned.
    /// </summary>
    void buyPetBack()
    {
        Data.self.savePetLevels[PetI]++;

        Data.self.savePetI = PetI;
        Data.self.curPetI = PetI;
        UiMgr.self.setFightingPower();
        Data.self.SetSaveData();

        Instantiate(Data.self.pets[Data.self.savePetI].gameObject);

        UiMgr.self.achievePanel.gameObject.SetActive(true);
        UiMgr.self.achievePanel.SetShowAndAddAchieve(achieveType.Pet, 1, PetI);
        UiMgr.self.achievePanel.SetHideAchieve();

        this.gameObject.SetActive(false);
    }
}
