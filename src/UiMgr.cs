using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds every panel, the shared UI sounds and tables, the page and back-action stacks, and clones
/// hero, weapon and wing models into panels. Its Awake must run after Data's and before the
/// panels'.
/// </summary>
public class UiMgr : MonoBehaviour
{
    public enum NumSpriteEnum
    {
        Green,
        Red
    }
    public enum DialogueEnum
    {
        BossDia
    }
    [Serializable]
    public class WeaponPropertyClass
    {
        public float arpBase;
        public float arpAddWithLevel;
    }
    [Serializable]
    public class PlayerPropertyClass
    {
        public int RoleMaxlevel;
        public float maxDefenseBase;
        public float DefenseAddWithLevel;
        public int SkillHurtBase;
        public int SkillHurtAddWithLevel;
        public WeaponPropertyClass[] WeaponProperty;
    }
    public class UselessData
    {
        public int FightingPower;
        public int curSkillHurt;
    }
    [Serializable]
    public class WeaponCost
    {
        public int CoinBase;
        public int CoinAddWithLevel;
        public int advanceNeedJewel;
    }
    [Serializable]
    public class WeaponUpCost
    {
        public WeaponCost[] Cost;
    }
    [Serializable]
    public class WingStageCost
    {
        public int CoinBase;
        public int CoinAddWithLevel;
        public int WingDebsCost;
        public int WingDebsAddWithLevel;
        public int diamondBase;
        public int diamondAddWithLevel;
    }
    [Serializable]
    public class WingUpCost
    {
        public WingStageCost[] wingStageCost;
    }
    [Serializable]
    public class ModelList
    {
        public Transform[] models;
    }

    public static UiMgr self;

    public AchievePanel achievePanel;
    public GiftPanel giftPanel;
    public SelectRolePanel.SelectRolePanel selectRolePanel;
    public PetPanel.PetPanel PetPanelTF;
    public RoleUpgrade.RoleUpgrade roleUpgrade;
    public WingUpgrade.WingUpgrade wingUpgrade;
    public OneVipPanel oneVipPanel;
    public PetPackPanel petPackPanel;
    public SecondSure secondSurePanel;
    public Player2PackPanel player2ShopPanel;
    public TeachPanel teachPanel;
    public GamePanel gamePanel;
    public ShopPanel.ShopPanel shopPanel;
    public WingUpPanel.WingUpPanel wingUpPanel;
    public WeaponUpPanel.WeaponUpPanel WeaponUpPanelTF;
    public CapterPanel capterPanel;
    public UpSuccessPanel upSuccessPanel;
    public TipMessage tipMessage;
    public WinPanel.WinPanel winPanel;
    public TipPanel tipPanel;
    public Transform startPanel, beStrongPanel, DeadPanelTF;
    public Transform[] giftBtns;

    // Back actions and log pages pushed by the open panels; the start screen is the bottom page.
    [NonSerialized] public List<Action> PanelAction = new List<Action>();
    [NonSerialized] public List<LogUiPos> UiPos = new List<LogUiPos> { LogUiPos.Start };
    public bool isMobile, isShowSecond, isShowSecondMoney;
    [NonSerialized] public bool isFromStrong, isFromWinPanel;
    public Camera UICamera;

    public AudioClip upGradeAudioClip, uiBackBtnAudioClip, gameBgAudioClip;
    public AudioClip[] uiBtnAudioClip, petAudioClip;
    public GameObject[] petPrefs;
    public Transform[] RolesPre;
    public string[] petSkills;
    public Sprite[] greenNumSprites, redNumSprites;
    public Transform[] roleModels;
    public ModelList[] weaponModels;
    public Transform[] wingModels;

    public PlayerPropertyClass[] PlayerProperty;
    [NonSerialized] public UselessData[] uselessData;
    public upPetNeedCost[] upPetCost;
    public WeaponUpCost[] weaponUpCost;
    public WingUpCost[] wingUpCost;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
        uselessData = new UselessData[Data.self.players.Length];
        for (int i = 0; i < uselessData.Length; i++)
            uselessData[i] = new UselessData();
        setFightingPower();
        hideGiftPanel();
    }

    void Update()
    {
        // The back key runs the close action of the panel opened last.
        if (Input.GetKeyDown(KeyCode.Escape) && PanelAction.Count > 0)
            PanelAction[PanelAction.Count - 1]();
    }

    Transform SetClone(Transform prefab, Transform parentTF, Transform panelTF)
    {
        Transform clone = Instantiate(prefab);
        clone.SetParent(parentTF, false);
        BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(panelTF.gameObject, clone.gameObject);
        return clone;
    }

    public Transform CloneRole(int playerI, Transform rolePosTF, Transform panelTF)
    {
        return SetClone(roleModels[playerI], rolePosTF, panelTF);
    }

    public Transform[] CloneWeapon(int playerI, int weaponI, Transform roleTF, Transform panelTF)
    {
        Transform[] weaponPos = roleTF.GetComponent<FindPos>().WeaponPos;
        Transform[] clones = new Transform[weaponPos.Length];
        for (int i = 0; i < weaponPos.Length; i++)
            clones[i] = SetClone(weaponModels[playerI].models[weaponI], weaponPos[i], panelTF);
        return clones;
    }

    /// <summary>
    /// Every hero wears the same wing models on its root; wing -1 (none) clones nothing.
    /// </summary>
    public Transform CloneWing(int playerI, int wingI, Transform roleTF, Transform panelTF)
    {
        if (wingI < 0)
            return null;
        return SetClone(wingModels[wingI], roleTF, panelTF);
    }

    /// <summary>
    /// Shows num left-aligned, one digit sprite of the colour per image, and hides the images left
    /// over.
    /// </summary>
    public void SetImageNumber(int num, Image[] images, NumSpriteEnum color, bool b1 = false, bool b2 = false)
    {
        Sprite[] sprites = color == NumSpriteEnum.Green ? greenNumSprites : redNumSprites;
        string digits = Mathf.Max(0, num).ToString();
        for (int i = 0; i < images.Length; i++)
        {
            images[i].gameObject.SetActive(i < digits.Length);
            if (i < digits.Length)
                images[i].sprite = sprites[digits[i] - '0'];
        }
    }

    float[] GetBuffProperty(Buff[] buffs, int level)
    {
        return new float[] {
            Data.self.GetBuffTotalNum(buffs, Buff.Type.MaxHp, level),
            Data.self.GetBuffTotalNum(buffs, Buff.Type.Attack, level),
            Data.self.GetBuffTotalNum(buffs, Buff.Type.Critical, level),
            Data.self.GetBuffTotalNum(buffs, Buff.Type.Defense, level) };
    }

    static void SetAdd(float[] sum, float[] add)
    {
        for (int i = 0; i < sum.Length; i++)
            sum[i] += add[i];
    }

    /// <summary>{hp, attack, crit, defense} that pet petI gives at petLevel.</summary>
    public float[] getPetProperty(int petI, int petLevel, bool b)
    {
        return GetBuffProperty(Data.self.pets[petI].buffs, petLevel);
    }

    /// <summary>{hp, attack, crit, defense} of every owned wing together.</summary>
    public float[] getAllWingProperty(bool b)
    {
        float[] property = new float[4];
        for (int i = 0; i < Data.self.saveNormalWings.Length; i++)
        {
            Data.SaveNormalWing wing = Data.self.saveNormalWings[i];
            SetAdd(property, GetBuffProperty(Data.self.normalWings[i]._stages[wing.stageI]._buffs, wing.stageLevel));
        }
        return property;
    }

    /// <summary>{attack, crit} of the weapon at the step (weaponsLevel - 1) % 5 of its tier.</summary>
    public float[] getWeaponProperty(int playerI, int weaponI, int weaponsLevel, bool b)
    {
        var weapon = Data.self.players[playerI].weapons[weaponI];
        int stage = (weaponsLevel - 1) % 5;
        return new float[] { weapon.attackBase + weapon.attackAddWithLevel * stage, weapon.critRateBase + weapon.critRateAddWithLevel * stage };
    }

    /// <summary>
    /// A hero's power is the sum of the stats the panels show (hp, attack, crit in thousandths,
    /// defense), each with the equipped wing's and the carried pet's buffs.
    /// </summary>
    public void setFightingPower()
    {
        for (int i = 0; i < uselessData.Length; i++)
        {
            float[] property = GetPlayerProperty(i);
            uselessData[i].FightingPower = (int)(property[0] + property[1] + property[2] * 1000 + property[3]);
            uselessData[i].curSkillHurt = PlayerProperty[i].SkillHurtBase + PlayerProperty[i].SkillHurtAddWithLevel * Data.self.savePlayers[i].level;
        }
    }

    /// <summary>{hp, attack, crit, defense} of hero i: its level and weapon, with the equipped wing's and the carried pet's buffs.</summary>
    public float[] GetPlayerProperty(int i)
    {
        Data data = Data.self;
        Data.SavePlayer save = data.savePlayers[i];
        float[] weapon = getWeaponProperty(i, save.weaponI, save.weaponsLevel, true);
        float[] property = {
            data.players[i].maxHpBase + data.players[i].maxHpAddWithLevel * save.level,
            weapon[0],
            weapon[1],
            PlayerProperty[i].maxDefenseBase + PlayerProperty[i].DefenseAddWithLevel * save.level };
        if (save.normalWingI >= 0)
        {
            Data.SaveNormalWing wing = data.saveNormalWings[save.normalWingI];
            SetAdd(property, GetBuffProperty(data.normalWings[save.normalWingI]._stages[wing.stageI]._buffs, wing.stageLevel));
        }
        if (data.savePetI >= 0)
            SetAdd(property, getPetProperty(data.savePetI, data.savePetLevels[data.savePetI], true));
        return property;
    }

    /// <summary>One-time VIP: 20 diamonds, 2000 coins, wing 0 and 3 shields.</summary>
    public void achiveVip1()
    {
        Data.self.saveIsVip1 = true;
        Data.self.saveDiamond += 20;
        Data.self.saveCoin += 2000;
        SetUnlockWing(0);
        Data.self.saveShieldNum += 3;
    }

    /// <summary>Super VIP: giftPanel.vipItem[0]'s diamonds and coins, and wing 1 worn by hero 0.</summary>
    public void achiveVip2()
    {
        Data.self.saveIsVip2 = true;
        Data.self.saveDiamond += giftPanel.vipItem[0].DiamondNum;
        Data.self.saveCoin += giftPanel.vipItem[0].CoinNum;
        Data.self.savePlayers[0].normalWingI = 1;
        SetUnlockWing(1);
    }

    /// <summary>Honour VIP: giftPanel.vipItem[1]'s diamonds and coins, wing 2 worn by hero 0, and hero 1.</summary>
    public void achiveVip3()
    {
        Data.self.saveIsVip3 = true;
        Data.self.saveDiamond += giftPanel.vipItem[1].DiamondNum;
        Data.self.saveCoin += giftPanel.vipItem[1].CoinNum;
        Data.self.savePlayers[0].normalWingI = 2;
        SetUnlockWing(2);
        if (Data.self.savePlayers[1].level < 1)
            Data.self.savePlayers[1].level = 1;
    }

    void SetUnlockWing(int wingI)
    {
        if (Data.self.saveNormalWings[wingI].stageLevel < 1)
            Data.self.saveNormalWings[wingI].stageLevel = 1;
    }

    /// <summary>The gift entries go once both VIP tiers are owned.</summary>
    public void hideGiftPanel()
    {
        if (!Data.self.saveIsVip2 || !Data.self.saveIsVip3)
            return;
        for (int i = 0; i < giftBtns.Length; i++)
            giftBtns[i].gameObject.SetActive(false);
    }
}

// Named by `using UI;` in the wing panels; nothing in it is used.
namespace UI
{
}
