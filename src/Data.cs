/*
 * Holds the run state and the configuration tables, and is the one place that spends currency,
 * totals buffs and works out chapter unlocks. Awake publishes the instance through the static self
 * and keeps it across scene loads. It then fills every save field with new-game defaults before
 * overlaying what the file holds, so a field absent from an older file keeps its default. The
 * spending methods change the save fields in memory only; the file changes only when SetSaveData
 * is called. Effects play one-shot over each other, while speech and background replace their clip
 * and restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine;

/// <summary>
/// Global data and save. Every public field named save* is the save: Awake reads it from
/// SaveFileName in Application.persistentDataPath (a missing file starts a new game) and
/// SetSaveData writes it back as JSON.
/// </summary>
public class Data : MonoBehaviour
{
    [Serializable]
    public class SavePlayer
    {
        public int level;
        /// <summary>
        /// -1 is the new-game value, set in SetNewGame.
        /// </summary>
        public short normalWingI;
        public int weaponI;
        public int weaponsLevel;
    }
    [Serializable]
    public class SaveNormalWing
    {
        public byte stageLevel;
        public int stageI;
    }
    [Serializable]
    public class WingStage
    {
        public Buff[] _buffs;
        public int maxLevel;
    }
    [Serializable]
    public class NormalWing
    {
        public WingStage[] _stages;
    }
    [Serializable]
    public class Build
    {
        public bool isWWW;
    }

    public const string SaveFileName = "save.json";
    /// <summary>
    /// Assigned in Awake; callers such as the panels' Back and close methods go through it, so they
    /// need this Awake to have run first.
    /// </summary>
    public static Data self;

    public SavePlayer[] savePlayers;
    public SaveNormalWing[] saveNormalWings;
    public int[] savePetLevels;
    public int savePetI, saveEquipPetI;
    public int saveCoin, saveDiamond, saveShieldNum, savePetFood;
    /// <summary>
    /// One feather count per wing stage index, indexed by the stage argument of SetUseWingDeb.
    /// </summary>
    public int[] saveOrderWingDebs;
    public bool saveIsVip1, saveIsVip2, saveIsVip3;
    public bool[] saveIsSkills;
    /// <summary>
    /// -1 means no chapter passed yet; GetMaxUnlockChapterI turns that into chapter 0.
    /// </summary>
    public int savePassChapterI;
    public bool saveIsShowNewChapter;
    public int saveGameTeachI;
    public int saveUpdateVersion;
    public int saveAttackEndlessConvertWaveNum;
    public int[] saveAIAttackEndlessConvertWaveNums;
    public int saveAttackEndlessPlayerI;

    /// <summary>
    /// Not saved: GetSaveFields keeps only names starting with save, and these fields are
    /// NonSerialized as well.
    /// </summary>
    [NonSerialized] public int curPlayerI;
    [NonSerialized] public int curChapterI;
    [NonSerialized] public int curEnemyLevelI;
    [NonSerialized] public GameMode curGameMode;
    [NonSerialized] public ChapterMode curChapterMode;
    [NonSerialized] public AttackModeBegin curAttackModeBegin;
    [NonSerialized] public AttackEndless curAttackEndless;
    [NonSerialized] public int curAttackModeEnemyNum;
    [NonSerialized] public bool isGameOver, isGameWin;
    // The pet used in a run is the carried pet.
    public int curPetI { get { return savePetI; } set { savePetI = value; } }

    public ChannelType channelType;
    public int playerLayer, enemyLayer, sceneLayer;
    public LayerMask playerLayerMask, enemyLayerMask, sceneLayerMask;
    public Pool objectPool, uiPool;
    public GameObject uiHurtNumObj, uiCritHurtNumObj;
    public AudioSource effectAS, bgAS, speakAS;
    public UpdateGame updateGame;
    public Build build = new Build();
    public int minNeedUpdateChapterI;
    public int willUpdateVersion;
    public string UpdateAddress;
    public Player[] players;
    public Pet[] pets;
    public NormalWing[] normalWings;
    public int skillNum;
    public AttackEndlessRank attackEndlessRank;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
        // Defaults come first so the file only overrides the fields it actually contains.
        SetNewGame();
        string path = GetSavePath();
        if (File.Exists(path))
        {
            JsonData json = JsonMapper.ToObject(File.ReadAllText(path));
            // A key in the file with no matching save field is ignored, and a field with no key
            // keeps its default.
            foreach (FieldInfo f in GetSaveFields())
            {
                // LitJson reads no bare value at the top, so each value is read as a one-item array.
                if (json.ContainsKey(f.Name))
                    f.SetValue(this, ((Array)JsonMapper.ToObject("[" + json[f.Name].ToJson() + "]", f.FieldType.MakeArrayType())).GetValue(0));
            }
        }
    }

    /// <summary>
    /// Sizes every save array from the inspector tables (players, normalWings, pets, skillNum,
    /// attackEndlessRank.aiDatas), so those tables must be set before Awake.
    /// </summary>
    void SetNewGame()
    {
        savePlayers = new SavePlayer[players.Length];
        for (int i = 0; i < savePlayers.Length; i++)
            savePlayers[i] = new SavePlayer { level = i == 0 ? 1 : 0, normalWingI = -1, weaponI = 0, weaponsLevel = 1 };
        // Each wing starts with a default SaveNormalWing (stage 0, level 0); the loop also finds
        // the largest stage count.
        saveNormalWings = new SaveNormalWing[normalWings.Length];
        int stageNum = 1;
        for (int i = 0; i < saveNormalWings.Length; i++)
        {
            saveNormalWings[i] = new SaveNormalWing();
            stageNum = Mathf.Max(stageNum, normalWings[i]._stages.Length);
        }
        // Example: wings with 3, 5 and 4 stages give 5 feather slots; with no wings the floor of 1
        // still gives one slot.
        saveOrderWingDebs = new int[stageNum];
        savePetLevels = new int[pets.Length];
        savePetI = saveEquipPetI = -1;
        saveIsSkills = new bool[skillNum];
        savePassChapterI = -1;
        saveGameTeachI = -1;
        saveAttackEndlessPlayerI = -1;
        // Each AI's wave count starts from its initConvetWaveNum in the rank table.
        saveAIAttackEndlessConvertWaveNums = new int[attackEndlessRank.aiDatas.Length];
        for (int i = 0; i < saveAIAttackEndlessConvertWaveNums.Length; i++)
            saveAIAttackEndlessConvertWaveNums[i] = attackEndlessRank.aiDatas[i].initConvetWaveNum;
    }

    public static string GetSavePath()
    {
        return Path.Combine(Application.persistentDataPath, SaveFileName);
    }

    /// <summary>
    /// Only public instance fields are returned, so the curPetI property is not written itself; it
    /// saves through savePetI, which it wraps.
    /// </summary>
    List<FieldInfo> GetSaveFields()
    {
        List<FieldInfo> fields = new List<FieldInfo>();
        foreach (FieldInfo f in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.Name.StartsWith("save"))
                fields.Add(f);
        }
        return fields;
    }

    public void SetSaveData()
    {
        // The keys are the field names, which is exactly what Awake looks up with ContainsKey.
        Dictionary<string, object> json = new Dictionary<string, object>();
        foreach (FieldInfo f in GetSaveFields())
            json[f.Name] = f.GetValue(this);
        // WriteAllText replaces the whole file on each call.
        File.WriteAllText(GetSavePath(), JsonMapper.ToJson(json));
    }

    public void SetPlayEffectAC(AudioClip clip)
    {
        effectAS.PlayOneShot(clip);
    }

    public void SetPlaySpeakAC(AudioClip clip)
    {
        speakAS.clip = clip;
        speakAS.Play();
    }

    public void SetPlayBgAC(AudioClip clip)
    {
        bgAS.clip = clip;
        bgAS.Play();
    }

    /// <summary>
    /// Nothing is deducted on failure; an exact balance is enough (100 coins, cost 100 gives 0 and
    /// true).
    /// </summary>
    public bool SetUseCoin(int coinCost)
    {
        if (saveCoin < coinCost) return false;
        saveCoin -= coinCost;
        return true;
    }

    public bool SetUseDiamond(int diamondCost)
    {
        if (saveDiamond < diamondCost) return false;
        saveDiamond -= diamondCost;
        return true;
    }

    /// <summary>
    /// Pet food is checked first, so when both are short the result is Fail; nothing is deducted
    /// unless both checks pass.
    /// </summary>
    public int SetUsePetFood(int coinCost, int petFoodCost)
    {
        if (savePetFood < petFoodCost) return (int)consumeType.Fail;
        if (saveCoin < coinCost) return (int)consumeType.NotEnough;
        savePetFood -= petFoodCost;
        saveCoin -= coinCost;
        return (int)consumeType.Success;
    }

    /// <summary>Fail when feathers (saveOrderWingDebs[stage]) are short, NotEnough when coins are short.</summary>
    public int SetUseWingDeb(int coinCost, int featherCost, int stage)
    {
        // stage must be below saveOrderWingDebs.Length, the largest stage count found in
        // SetNewGame.
        if (saveOrderWingDebs[stage] < featherCost) return (int)consumeType.Fail;
        if (saveCoin < coinCost) return (int)consumeType.NotEnough;
        saveOrderWingDebs[stage] -= featherCost;
        saveCoin -= coinCost;
        return (int)consumeType.Success;
    }

    // A buff gives baseNum at level 1 and addWithLevel more for each level above it; level 0 (not
    // owned) gives nothing. So the next level shows the current total plus GetBuffNumAddWithLevel.
    public float GetBuffTotalNum(Buff[] buffs, Buff.Type type, int level)
    {
        // Example: baseNum 10, addWithLevel 2, level 3 gives 10 + 2 × 2 = 14; matching buffs of
        // the same type are summed.
        float num = 0;
        if (level <= 0) return num;
        for (int i = 0; i < buffs.Length; i++)
        {
            if (buffs[i].type == type)
                num += buffs[i].baseNum + buffs[i].addWithLevel * (level - 1);
        }
        return num;
    }

    /// <summary>
    /// Independent of level; it is the sum of addWithLevel over the buffs of that type.
    /// </summary>
    public float GetBuffNumAddWithLevel(Buff[] buffs, Buff.Type type)
    {
        float num = 0;
        for (int i = 0; i < buffs.Length; i++)
        {
            if (buffs[i].type == type)
                num += buffs[i].addWithLevel;
        }
        return num;
    }

    /// <summary>Passing chapter i unlocks chapter i + 1; chapter 0 is always open.</summary>
    public int GetMaxUnlockChapterI()
    {
        // Example with 5 chapters: a new game (-1) gives 0, passing chapter 2 gives 3, and passing
        // chapter 4 stays capped at index 4.
        return Mathf.Min(savePassChapterI + 1, ChapterMgr.self.mainChapters.Length - 1);
    }
}
