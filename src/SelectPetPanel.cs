/*
 * Runs the pet selection screen shown before a chapter. Avatar buttons toggle the shown pet, and
 * each toggle saves it as the equipped pet. A selected pet shows its skill text, a stat preview
 * and either a paid summon button or the play button. Playing checks weapon level and fighting
 * power, may open a strengthen prompt, then opens a download prompt or stores the pet and starts
 * the chapter. selectPetNum is the shared state, with -1 meaning none.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SelectPetPanel : MonoBehaviour
{

    public RectTransform selectMask;
    public RectTransform selectBtn;
    public Transform[] Avatars;
    public Transform peopertyTF;
    public Transform allPetIma;
    public Transform petSkill;
    public Transform beStrongTF;
    public Transform downLoadPanel;
    public Transform CoinTF;
    public Transform DiamondTF;
    
    private Transform nowShowPet;
    public Button summonBtn;
    public Button goPlay;

    private Button[] avatarBtn;
    public Image v2Ima;
    public Image v3Ima;
    public Text nhpText;
    public Text ndamageText;
    public Text ncriticalText;
    public Text ndefenseText;
    public Text summonCost;
    public string[] petDescrip;

    /// <summary>
    /// Index of the shown pet, or -1; showPetRole toggles it and saves it as saveEquipPetI.
    /// </summary>
    private int selectPetNum = -1;
    public static SelectPetPanel self;
    private bool isShowMask = false;
    private int petLevel;
    private upPetNeedCost cost;
    private float hpAdd, damageAdd, criticalAdd, defenseAdd, nexthpAdd, nextdamageAdd, nextcriticalAdd, nextdefenseAdd;
    /// <summary>
    /// Chapter index copied in gamePlay and reused by SureCapterIn after the strengthen prompt.
    /// </summary>
    private int selectLevel;

    void Awake()
    {
        self = this;
        // Child i of selectBtn selects pet i, so child order must match Avatars and the per-pet
        // UiMgr tables.
        avatarBtn = new Button[selectBtn.childCount];
        for (int i = 0; i < avatarBtn.Length; i++)
        {
            var child = selectBtn.GetChild(i);
            avatarBtn[i] = child.GetComponent<Button>();
            // A copy of i, because a for-loop variable is shared by all the lambdas created in the
            // loop.
            var num = i;
            avatarBtn[i].onClick.AddListener(() =>
            {
                showPetRole(num);
            });
        }

    }

    void OnEnable()
    {
        // Starts from the all-pets view before choiceSelectPet may select a pet.
        selectMask.gameObject.SetActive(false);
        peopertyTF.gameObject.SetActive(false);
        petSkill.gameObject.SetActive(false);
        allPetIma.gameObject.SetActive(true);
        choiceSelectPet();

        //新手引导
        UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
    }


    /// <summary>设置选择宠物</summary>
    private void choiceSelectPet()
    {
        // Reset first, so showPetRole does not read the pick as a second click on a stale
        // selection.
        selectPetNum = -1;
        // If pet 0 is at level 1 or below, nothing is preselected.
        if (Data.self.savePetLevels[0] <= 1)
            return;

        //随机一半及一下为目标  其余为上一次选择的宠物
        var dontHave = Random.Range(0, 5);
        // Integer Random.Range excludes its upper bound, so four draws in five reshow the saved
        // equipped pet, and a saved -1 leaves the view empty.
        if (dontHave >= 1)
            showPetRole(Data.self.saveEquipPetI);
        else
        {
            int randomPetI = Data.self.saveEquipPetI;
            if (randomPetI == -1) randomPetI = 0;
            // Walks forward from the equipped pet, or from 0, to the first pet at level 0 or
            // below, falling back to the equipped pet past the end. With levels {2,3,0,0} and
            // equipped pet 1, pet 2 is shown.
            for (int i = 0; i < Data.self.savePetLevels.Length; i++)
            {
                if (Data.self.savePetLevels[randomPetI] <= 0)
                    break;
                else
                {
                    randomPetI++;
                    if (randomPetI >= Data.self.savePetLevels.Length)
                    {
                        randomPetI = Data.self.saveEquipPetI; break;
                    }
                }
            }
            showPetRole(randomPetI);
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
       
    }

    /// <summary>显示宠物</summary>
    private void showPetRole(int num)
    {
        //按钮声音
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);

        // 隐藏之前出现的宠物
        if (nowShowPet)
            nowShowPet.gameObject.SetActive(false);
        // A second click on the shown pet, or -1, clears the selection and returns to the all-pets
        // view with play enabled.
        if (num == selectPetNum || num == -1)
        {
            //不显示
            selectMask.gameObject.SetActive(false);
            selectPetNum = -1;
            peopertyTF.gameObject.SetActive(false);
            petSkill.gameObject.SetActive(false);
            goPlay.gameObject.SetActive(true);
            summonBtn.gameObject.SetActive(false);
            allPetIma.gameObject.SetActive(true);
        }
        else
        {
            Avatars[num].gameObject.SetActive(true);
            nowShowPet = Avatars[num];
            selectPetNum = num;
            petLevel = Data.self.savePetLevels[selectPetNum];

            peopertyTF.gameObject.SetActive(true);
            petSkill.gameObject.SetActive(true);
            selectMask.gameObject.SetActive(true);
            selectMask.position = avatarBtn[num].GetComponent<RectTransform>().position;
            allPetIma.gameObject.SetActive(false);
            showBtn();

            petSkill.GetComponentInChildren<Text>().text = UiMgr.self.petSkills[num];
            Data.self.SetPlaySpeakAC(UiMgr.self.petAudioClip[num]);
        }
        // Saved on every call, so clearing the selection stores -1.
        Data.self.saveEquipPetI = selectPetNum;

        Data.self.SetSaveData();
        //新手引导
        UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
    }

    /// <summary>显示按钮显示</summary>
    public void showBtn()
    {
        cost = UiMgr.self.upPetCost[selectPetNum];
        // Level 0 or below means the pet is not summoned yet, so the price from petSdk is shown
        // instead of the play button.
        if (Data.self.savePetLevels[selectPetNum] <= 0)
        {
            //显示召唤按钮
            summonBtn.gameObject.SetActive(true);
            goPlay.gameObject.SetActive(false);
            summonCost.text = "花费" + UiMgr.self.PetPanelTF.petSdk[selectPetNum].costCnt + "元即可获得";
        }
        else
        {
            goPlay.gameObject.SetActive(true);
            summonBtn.gameObject.SetActive(false);
            summonCost.text = string.Empty;
        }
        showProperty();
    }

    /// <summary>属性显示</summary>
    private void showProperty()
    {

        // Slot meanings follow the sums below: weapon slots 0 and 1 feed damage and critical, and
        // pet and wing slots 0 to 3 feed HP, damage, critical and defense.
        float[] playerProperty = UiMgr.self.getWeaponProperty(Data.self.curPlayerI, Data.self.savePlayers[Data.self.curPlayerI].weaponI, Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel, true);
        float[] wingProperty = UiMgr.self.getAllWingProperty(false);
        // The selected pet's stats one level above its stored one.
        float[] petProperty = UiMgr.self.getPetProperty(selectPetNum, Data.self.savePetLevels[selectPetNum] + 1, true);
        // HP and defense bases use the same base plus level times growth formulas as the role
        // upgrade panel.
        int playerMaxhp = Data.self.players[Data.self.curPlayerI].maxHpBase + Data.self.savePlayers[Data.self.curPlayerI].level * Data.self.players[Data.self.curPlayerI].maxHpAddWithLevel;
        float currHp = playerMaxhp + petProperty[0] + wingProperty[0] + getPetAddPro()[0];
        float currDamage = playerProperty[0] + petProperty[1] + wingProperty[1] + getPetAddPro()[1];
        float currcritical = playerProperty[1] + petProperty[2] + wingProperty[2] + getPetAddPro()[2];
        float currDefense = UiMgr.self.PlayerProperty[Data.self.curPlayerI].maxDefenseBase + Data.self.savePlayers[Data.self.curPlayerI].level * UiMgr.self.PlayerProperty[Data.self.curPlayerI].DefenseAddWithLevel + petProperty[3] + wingProperty[3] + getPetAddPro()[3];

        nhpText.text = ((int)currHp).ToString();
        ndamageText.text = ((int)currDamage).ToString();
        // Critical is scaled by 1000 and truncated, so 0.0456 displays as 45.
        ncriticalText.text = ((int)(currcritical * 1000)).ToString();
        ndefenseText.text = ((int)currDefense).ToString();
    }

    /// <summary>计算当前其它宠物增加的属性</summary>
    private float[] getPetAddPro()
    {
        // Adds all four stats of every pet except the selected one at their saved levels, so the
        // preview includes the other pets.
        float[] addPro = new float[4];
        for (int i = 0; i < Data.self.pets.Length; i++)
        {
            if (i != selectPetNum)
            {
                for (int j = 0; j < 4; j++)
                {
                    addPro[j] += UiMgr.self.getPetProperty(i, Data.self.savePetLevels[i], true)[j];
                }
            }
        }
        return addPro;
    }


    /// <summary>返回</summary>
    public void Back()
    {
        //按钮声音
        Data.self.SetPlayEffectAC(UiMgr.self.uiBackBtnAudioClip);

        gameObject.SetActive(false);
    }

    /// <summary>召唤</summary>
    public void Summon()
    {
        //按钮声音
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);

        // The pet screen's purchase: paid, the pet is owned at level 1 and play is offered.
        int num = selectPetNum, sdkId = UiMgr.self.PetPanelTF.petSdk[num].sdkId;
        // num and sdkId are copied before the call, so the callback acts on the pet chosen when
        // Summon was pressed even if the selection changes.
        Payment.self.SetBuy(sdkId, () =>
        {
            Data.self.savePetLevels[num] = 1;
            UiMgr.self.setFightingPower();
            Data.self.SetSaveData();
            Logment.self.setCharge(new ChargeLog(sdkId));
            showBtn();
        });
    }

    /// <summary>进入挑战</summary>
    public void gamePlay()
    {
        selectLevel = UiMgr.self.capterPanel.selectLevel;
        //按钮声音
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[2]);

        // At weapon level 25 or above the power check is skipped; otherwise power below the
        // chapter's needPowerNum opens the strengthen prompt, which leads to beStrong or
        // SureCapterIn.
        if (Data.self.savePlayers[Data.self.curPlayerI].weaponsLevel >= 25)
        {
            //当前武器已经满级
            SetCheckDataUpdate(selectLevel);
        }
        else
        {
            if (UiMgr.self.uselessData[Data.self.curPlayerI].FightingPower < ChapterMgr.self.mainChapters[selectLevel].needPowerNum)
                beStrongTF.gameObject.SetActive(true);
            else
                SetCheckDataUpdate(selectLevel);
        }
    }

    /// <summary>道具变强确定</summary>
    public void beStrong()
    {
        // Opens the weapon upgrade panel and closes this screen without entering the chapter.
        UiMgr.self.WeaponUpPanelTF.gameObject.SetActive(true);
        beStrongTF.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        //按钮声音
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
    }

    /// <summary>道具变强 确定进入挑战</summary>
    public void SureCapterIn()
    {
        beStrongTF.gameObject.SetActive(false);
        // Relies on selectLevel set by gamePlay before it opened the prompt.
        SetCheckDataUpdate(selectLevel);
        //按钮声音
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
    }

    /// <summary>道具变强检查数据更新情况</summary>
    private void SetCheckDataUpdate(int chapterLevel)
    {
        // When the chapter needs a data update, only the download prompt opens; SetToDataUpdate
        // and SetCancelDataUpdate close it without entering the chapter.
        if (Data.self.updateGame.GetIsNeedDataUpdate(chapterLevel))
        { downLoadPanel.gameObject.SetActive(true); }
        else
        {
            // The selected pet, possibly -1, is stored for the run, and the chapter coroutine goes
            // to UiMgr rather than to this object, which is deactivated next.
            Data.self.savePetI = selectPetNum;
            Tool.SetCoroutine(UiMgr.self, UiMgr.self.capterPanel.capter.StartSelectChapter(chapterLevel));
            this.gameObject.SetActive(false);
            UiMgr.self.capterPanel.gameObject.SetActive(false);
        }
    }
    //下载资料确定
    public void SetToDataUpdate()
    {
        downLoadPanel.gameObject.SetActive(false);
        Data.self.updateGame.SetDataUpdate();
    }
    //下载资料取消
    public void SetCancelDataUpdate()
    {
        downLoadPanel.gameObject.SetActive(false);
    }

    /// <summary>关闭道具变强</summary>
    public void closeBeStrong()
    {
        beStrongTF.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Restores the default buttons and hides the shown pet model; selectPetNum is kept until
        // choiceSelectPet resets it on the next enable.
        goPlay.gameObject.SetActive(true);
        summonBtn.gameObject.SetActive(false);
        if (selectPetNum>=0)
        Avatars[selectPetNum].gameObject.SetActive(false);
    }
}
