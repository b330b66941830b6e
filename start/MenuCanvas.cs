/*
 * Builds the UI canvas and its UiMgr: the root object, the tables, then every panel in a fixed
 * order, each stored into UiMgr, and finally the cross-panel button wiring. The order matters. C
 * is set before any panel is built because Panel parents to it by default. Lookups by path such as
 * C.Find and Teach need their target panels to exist already. Wiring comes last because it
 * connects buttons on one panel to panels built after it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The UI canvas: UiMgr with its tables, the start screen, the chapter, wing, weapon and shop screens, the HUD, the win panel and the dialogs.
public static partial class MenuScene
{
    /// <summary>
    /// Returns the UiMgr with its panel fields filled in; every panel except the start screen
    /// starts inactive.
    /// </summary>
    static UiMgr CanvasRoot()
    {
        var go = Go("Canvas", null, true, true);
        // C has to be set here, before any builder runs, since Panel and Ui default to it.
        C = go.transform;
        var ui = go.AddComponent<UiMgr>();
        go.AddComponent<Canvas>();
        go.AddComponent<GraphicRaycaster>();
        go.AddComponent<BRARIRA.UIDepth.UIDepthMgr>();
        // Runs before any panel is built; WeaponUp reads ui.weaponModels for each hero.
        Tables(ui);
        var uiCam = Go("UICamera", C);
        ui.UICamera = uiCam.AddComponent<Camera>();
        // Set by name through reflection, so these members may be private on UiMgr.
        Set(ui, "isMobile", false, "isShowSecond", true, "isShowSecondMoney", true);

        // Built first, but stored into ui.startPanel only at the end of this method.
        var start = StartPanel(ui);
        ui.selectRolePanel = SelectRole();
        ui.capterPanel = Capters();
        ui.wingUpPanel = WingSel();
        ui.wingUpgrade = WingUp();
        ui.WeaponUpPanelTF = WeaponUp(ui);
        ui.roleUpgrade = RoleUp();
        ui.PetPanelTF = Pets();
        ui.giftPanel = Gift();
        ui.oneVipPanel = OneVip();
        ui.shopPanel = Shop();
        // Kept in a local rather than on UiMgr; the win panel and the chapter and shop buttons
        // reach it through the closures below.
        var p1 = Player1Pack();
        ui.player2ShopPanel = Player2Pack();
        ui.petPackPanel = PetPack();
        var endless = Endless();
        ui.gamePanel = GameHud();
        // The win panel gets the hero pack's GameObject so it can show that pack.
        ui.winPanel = Win(p1.gameObject);
        // The defeat panel is built without a close button, unlike the other plain panels.
        ui.DeadPanelTF = Plain("DeadPanel", "你被击败了", false);
        ui.beStrongPanel = Plain("BeStrongPanel", "我要变强");
        Load();
        var recommd = Recommd();
        ui.achievePanel = Achieve();
        ui.secondSurePanel = Second();
        ui.tipMessage = Tip();
        ui.tipPanel = Toast();
        ui.upSuccessPanel = UpSuccess();
        // Built after the role, chapter and game panels because its steps are placed inside them.
        ui.teachPanel = Teach();
        ui.startPanel = start;
        // Both GiftBtn children were created by SelectRole and Pets, so these paths resolve.
        ui.giftBtns = new[] { C.Find("SelectRolePanel/GiftBtn"), C.Find("PetPanel/GiftBtn") };

        // Scene wiring that opens panels directly (GameObject.SetActive targets on the buttons).
        Wire(C.Find("ShopPanel/PackBtn").GetComponent<Button>(), () => p1.gameObject.SetActive(true));
        // LavaBagBtn is created in Capters without a handler, so this is its only click action.
        Wire(ui.capterPanel.LavaBagBtn, () => p1.gameObject.SetActive(true));
        Wire(C.Find("CapterPanel/AttackEndlessBtn").GetComponent<Button>(), () => endless.gameObject.SetActive(true));
        // UpgradeBtn on WingUpPanel is also created without a handler; this listener opens the
        // wing upgrade panel.
        Wire(C.Find("WingUpPanel/UpgradeBtn").GetComponent<Button>(), ui.wingUpgrade.OpenPanel);
        // A new PetBtn is added to the wing panel, reusing the role screen's GoPet.
        Btn(C.Find("WingUpPanel"), "PetBtn", ui.selectRolePanel.GoPet, "宠物");
        Wire(C.Find("GamePanel/BuyPlayer2Btn").GetComponent<Button>(), () => ui.player2ShopPanel.gameObject.SetActive(true));
        // Passes index 0 to showRecommdItem.
        Btn(C.Find("GamePanel"), "RecommdPetBtn", () => recommd.showRecommdItem(0), "推荐宠物");
        ChapterWiring(ui);
        return ui;
    }

    /// <summary>
    /// Unlike the other screens it is built active and with no Panel background, so it is the
    /// screen the player sees first.
    /// </summary>
    static Transform StartPanel(UiMgr ui)
    {
        var go = Ui("StartPanel", C);
        var t = go.transform;
        Img(t, "Bg", "bg_start");
        Img(t, "Logo", "logo");
        var b = Btn(t, "StartBtn", null, "开始游戏");
        // The button's transform is moved after creation.
        b.transform.localPosition = new Vector3(-600, -200, 0);
        // The three light and three mask images start hidden; StartBtnMove receives them with a
        // 1-second color time and a 0.1-second interval.
        Add<StartBtnMove>(b.gameObject, "lightTrans", Arr(3, i => Img(b.transform, "Light" + i, "start_light_" + i, false)),
            "lightMask", Arr(3, i => Img(b.transform, "Mask" + i, "start_mask_" + i, false)), "LightImage", Img(b.transform, "Glow", "start_glow"), "ColorTime", 1f, "intervalTime", 0.1f);
        // The lambda reads ui.selectRolePanel when clicked, so it works even though that field is
        // assigned only after this method returns.
        Wire(b, () =>
        {
            // Uses the third clip in uiBtnAudioClip, so that array needs at least three entries.
            Data.self.SetPlayEffectAC(ui.uiBtnAudioClip[2]);
            go.SetActive(false);
            ui.selectRolePanel.gameObject.SetActive(true);
            // SetRandomRole runs after the role panel is shown.
            ui.selectRolePanel.roles.SetRandomRole();
        });
        return t;
    }

    /// <summary>
    /// The panel starts inactive; with close left true a CloseBtn hides it again.
    /// </summary>
    static Transform Plain(string name, string text, bool close = true)
    {
        var go = Panel(name);
        Txt(go.transform, "Text", text);
        if (close) Btn(go.transform, "CloseBtn", () => go.SetActive(false), "关闭");
        return go.transform;
    }

    static CapterPanel Capters()
    {
        var go = Panel("CapterPanel");
        var t = go.transform;
        var map = Ui("Capter", t);
        // Chapter buttons are labelled from 1 (Chapter1 is index 0); bossChapterI is passed on as
        // given.
        var capter = Add<Capter>(map, "chapterBtns", Arr(ChapterN, i => Btn(map.transform, "Chapter" + (i + 1), null, "第" + (i + 1) + "章")), "bossChapterI", BossChapterI);
        // The button is created inside the Add call so it lands on the panel's LavaBagBtn field.
        var p = Add<CapterPanel>(go, "capter", capter, "LavaBagBtn", Btn(t, "LavaBagBtn", null, "拿瓦礼包"));
        // No handler is given here; the button is looked up by path and wired in CanvasRoot.
        Btn(t, "AttackEndlessBtn", null, "无尽模式");
        Btn(t, "BackBtn", p.Back, "返回");
        // Parented under the chapter panel's transform rather than C.
        capter.selectPetPanel = SelectPet(t);
        return p;
    }

    /// <summary>
    /// Built as a depth panel, so it gets its own Canvas and raycaster.
    /// </summary>
    static WingUpPanel.WingUpPanel WingSel()
    {
        var go = Panel("WingUpPanel", true);
        var t = go.transform;
        var sGo = Ui("WingSelect", t);
        var st = sGo.transform;
        var sel = Add<WingUpPanel.WingSelect>(sGo, "wingBtns", Arr(WingN, i => Btn(st, "Wing" + i, null, WingNames[i])));
        // One hidden selection marker and one hidden owned marker per wing, each inside its wing
        // button, so their indices match wingBtns.
        sel.selectImas = Arr(WingN, i => Img(sel.wingBtns[i].transform, "Select", "wing_select", false).gameObject);
        sel.alreadHaveImas = Arr(WingN, i => Img(sel.wingBtns[i].transform, "Have", "wing_have", false).gameObject);
        var pet = Add<WingUpPanel.PetShow>(Ui("PetShow", t), "petsParentTF", Tf("PetsParent", t));
        var p = Add<WingUpPanel.WingUpPanel>(go, "wingselect", sel, "pet", pet);
        var rolePos = Tf("RolePos", t);
        var role = Add<WingUpPanel.Role>(Ui("Role", t), "RolePos", rolePos);
        // Passes the role's SetBeginDrag and SetDrag to DragTrigger.On for the Role object.
        DragTrigger.On(role.gameObject, role.SetBeginDrag, role.SetDrag);
        var lGo = Ui("Level", t);
        Add<WingUpPanel.Level>(lGo, "NameText", Txt(lGo.transform, "Name"), "wingLvlIma", Img(lGo.transform, "LvlIma", "wing_lvl"), "WingNames", WingNames);
        // Set after Add because Digits needs the LvlIma child, which exists only once the Add
        // arguments have been evaluated.
        lGo.GetComponent<WingUpPanel.Level>().wingLvl = Digits(lGo.transform.Find("LvlIma"), "Lvl", 2);
        var pw = Ui("Power", t);
        Add<WingUpPanel.Power>(pw, "upJiantou", Img(pw.transform, "UpArrow", "up_arrow").transform, "powerNumSmall", Digits(pw.transform, "Power", 5));
        var prGo = Ui("Property", t);
        var pt = Tf("PropertyTF", prGo.transform);
        var pr = Add<WingUpPanel.Property>(prGo, "propertyTF", pt);
        // Each name is both the Text object's name and the Property field it fills.
        foreach (var n in new[] { "curHp", "curDamage", "curCritical", "curDef", "nextHp", "nextDamage", "nextCritical", "nextDef" }) SetField(pr, n, Txt(pt, n));
        // Created without a handler; CanvasRoot wires it to wingUpgrade.OpenPanel.
        Btn(t, "UpgradeBtn", null, "升级翅膀");
        Btn(t, "GoCapterBtn", p.GoCapter, "下一步");
        Btn(t, "BackBtn", p.Back, "返回");
        return p;
    }

    static WeaponUpPanel.WeaponUpPanel WeaponUp(UiMgr ui)
    {
        var go = Panel("WeaponUpPanel", true);
        var t = go.transform;
        var pg = Ui("Progress", t);
        // Four step images all start with the dark sprite; lightProgress holds the dark then the
        // light sprite.
        Add<WeaponUpPanel.Progress>(pg, "weaponUpProgress", Arr(4, i => Img(pg.transform, "Step" + i, "progress_dark").transform), "lightProgress", new[] { Sp("progress_dark"), Sp("progress_light") });
        var ppGo = Ui("PropertyAndPower", t);
        var pp = Add<WeaponUpPanel.PropertyAndPower>(ppGo, "powerNumSmall", Digits(ppGo.transform, "Power", 5));
        foreach (var n in new[] { "curDamage", "curCritical", "curArp", "nextDamage", "nextCritical", "nextArp" }) SetField(pp, n, Txt(ppGo.transform, n));
        var wGo = Ui("Weapons", t);
        // The container is built from weaponPrefab's own field type, and its Prefabs list holds
        // one entry per hero with that hero's models from ui.weaponModels, so that array needs at
        // least HeroN entries.
        var prefabs = New(FieldType(typeof(WeaponUpPanel.Weapons), "weaponPrefab"), "Prefabs",
            Arr(HeroN, h => New(typeof(WeaponUpPanel.Weapons.RoleWeaponPrefab), "WeaponPrefabs", ui.weaponModels[h].models)));
        // WeaponPos holds the current slot, then the next slot.
        Add<WeaponUpPanel.Weapons>(wGo, "weaponPrefab", prefabs, "WeaponPos", new[] { Tf("Cur", wGo.transform), Tf("Next", wGo.transform) });
        var p = go.AddComponent<WeaponUpPanel.WeaponUpPanel>();
        Btn(t, "UpgradeBtn", p.Upgrade, "升级");
        Btn(t, "CloseBtn", p.close, "关闭");
        return p;
    }

    static ShopPanel.ShopPanel Shop()
    {
        var go = Panel("ShopPanel");
        var t = go.transform;
        var cdGo = Ui("CoinDiamond", t);
        // Parallel arrays indexed per shop item: kind 0 gives coins, kind 1 gives diamonds.
        var kinds = new[] { 0, 0, 1, 1, 1 };
        // ItemId is derived as 100 + sdk, so item 2 (kind 1, price 4, gain 40, sdk 4) gets ItemId
        // 104 and the text 4元购买40钻石.
        int[] price = { 2, 6, 4, 10, 20 }, gain = { 20000, 80000, 40, 120, 260 }, sdk = { 12, 13, 4, 5, 6 };
        var items = Arr(5, i => Btn(cdGo.transform, i.ToString()));
        var texts = Arr(5, i => Txt(items[i].transform, "Money", price[i] + "元购买" + gain[i] + (kinds[i] == 0 ? "金币" : "钻石")));
        // coinRMBText and diamondRMBText point at texts[0] and texts[2], the first coin item and
        // the first diamond item.
        Add<ShopPanel.CoinDiamond>(cdGo, "CoinDiamondItems", Arr(5, i => New(typeof(ShopPanel.CoinDiamond.CoinDiamondClass), "CoinDiamondType", kinds[i],
            "PriceNum", price[i], "GainNum", gain[i], "sdkId", sdk[i], "ItemId", 100 + sdk[i])), "coinRMBText", texts[0], "diamondRMBText", texts[2], "moneyTexts", texts);
        Add<DoShopMove>(cdGo, "GoodsItems", Arr(5, i => (RectTransform)items[i].transform));
        // The hero pack grants one each of player id 1, wing id 4 and pet id 4.
        var pack = Add<ShopPanel.Pack>(Ui("Pack", t), "gains", new[]
        {
            new ShopPanel.Pack.Gain { type = achieveType.Player, num = 1, id = 1 }, new ShopPanel.Pack.Gain { type = achieveType.Wing, num = 1, id = 4 },
            new ShopPanel.Pack.Gain { type = achieveType.Pet, num = 1, id = 4 }
        });
        var p = Add<ShopPanel.ShopPanel>(go, "coinDiamond", cdGo.GetComponent<ShopPanel.CoinDiamond>(), "pack", pack);
        // Has no handler here; CanvasRoot wires it to open the hero pack panel.
        Btn(t, "PackBtn", null, "拿瓦礼包");
        Btn(t, "CloseBtn", p.close, "关闭");
        return p;
    }

    static GamePanel GameHud()
    {
        // No background image and no own Canvas.
        var go = Panel("GamePanel", false, false);
        var t = go.transform;
        // Each hint is a hidden Text carrying a DelayHide with a 2-second delay.
        Func<string, string, GameObject> hint = (n, s) => { var h = Txt(t, n, s, false).gameObject; Add<DelayHide>(h, "delayTime", 2f); return h; };
        var g = Add<GamePanel>(go, "runObj", Ui("Run", t), "attackObj", Ui("Attack", t, false), "attackStartObj", hint("AttackStart", "战斗开始"), "goNextObj", hint("GoNext", "继续前进"),
            "bossComeObj", hint("BossCome", "BOSS来袭"), "killBossObj", hint("KillBoss", "击败BOSS"), "dialogueObjs", new[] { Txt(t, "BossDia", "你们都会被我打败！", false).gameObject },
            "dialogueTime", 2f, "headIma", Img(t, "Head", "head_0"), "headSprites", Arr(HeroN, i => Sp("head_" + i)), "skillCdIma", Img(t, "SkillCD", "skill_cd"),
            "buyPlayer2Btn", Btn(t, "BuyPlayer2Btn", null, "雅塔莱斯礼包"));
        var hp = Ui("BossHp", t, false);
        // The boss bar image sits inside the boss HP object, which starts hidden.
        Set(g, "bossHpObj", hp, "bossHpIma", Img(hp.transform, "Bar", "boss_hp"));
        HudProgress(g);
        HudMotion(g);
        return g;
    }

    static WinPanel.WinPanel Win(GameObject packPanel)
    {
        var go = Panel("WinPanel");
        var t = go.transform;
        var bGo = Ui("Box", t);
        var bt = bGo.transform;
        var box = Img(bt, "BoxModel", "box");
        var anim = box.gameObject.AddComponent<Animator>();
        anim.AddState("Idle", 1, null, 0, true);
        anim.AddState("Open", 1, "1");
        // Each reward row is a hidden icon whose sprite is icon_ plus the lowercased name, for
        // example PetFood gives icon_petfood; its Num text is a child.
        Func<string, Transform> row = n => Img(bt, n, "icon_" + n.ToLower(), false).transform;
        Transform coin = row("Coin"), diamond = row("Diamond"), feather = row("Feather"), food = row("PetFood");
        var boxC = Add<WinPanel.Box>(bGo, "BoxTF", box.transform, "BoxAwardEffect", Tf("AwardEffect", bt, false), "getCoinTF", coin, "getDiamondTF", diamond, "getFeatherTF", feather, "getPetFoodTF", food,
            "boxAwardAudioClip", Ac("box_award"), "getCoinText", Txt(coin, "Num"), "getDiamondText", Txt(diamond, "Num"), "getFeatherText", Txt(feather, "Num"), "getPetFoodText", Txt(food, "Num"));
        // packPanel is the hero pack object that CanvasRoot passes in.
        return Add<WinPanel.WinPanel>(go, "packPanel", packPanel, "box", boxC);
    }

    static TipMessage Tip()
    {
        var go = Panel("TipMessage");
        var t = go.transform;
        var m = Add<TipMessage>(go, "msgText", Txt(t, "Msg"));
        Btn(t, "SureBtn", m.OnSure, "确定");
        var d = Btn(t, "DiamondBtn", m.OnDiamond, "钻石购买");
        // The diamond cost text is a child of the diamond button, so hiding diamondBtnTF hides
        // both.
        Set(m, "diamondBtnTF", d.transform, "diamondCostText", Txt(d.transform, "Cost"));
        Btn(t, "CancelBtn", m.OnCancel, "取消");
        return m;
    }

    static TipPanel Toast()
    {
        var go = Panel("TipPanel");
        // showTime is 2 seconds.
        return Add<TipPanel>(go, "tipText", Txt(go.transform, "Tip"), "showTime", 2f);
    }

    static UpSuccessPanel UpSuccess()
    {
        var go = Panel("UpSuccessPanel");
        Txt(go.transform, "Text", "升级成功");
        // showTime is 1.5 seconds.
        return Add<UpSuccessPanel>(go, "showTime", 1.5f);
    }

    static TeachPanel Teach()
    {
        // Not built with Panel, so it has no background; it starts inactive.
        var go = Ui("TeachPanel", C, false);
        // Each step lies on the panel whose button it points at, so it shows only with that panel.
        Transform roles = C.Find("SelectRolePanel"), pets = C.Find("CapterPanel/SelectPetPanel"), game = C.Find("GamePanel");
        // at and steps are indexed together, so at must be at least as long as steps; step objects
        // are named from the enum plus the index, such as StartStep0, and start hidden.
        Func<TeachPanel.TeachEnum, Transform[], string[], TeachPanel.Teach> teach = (e, at, steps) => new TeachPanel.Teach
        {
            teachEnum = e, steps = Arr(steps.Length, i => Txt(at[i], e + "Step" + i, steps[i], false).gameObject)
        };
        // One Teach entry per TeachEnum value used, each with its own step texts.
        return Add<TeachPanel>(go, "teaches", new[]
        {
            teach(TeachPanel.TeachEnum.Start, new[] { roles, roles }, new[] { "点击英雄，看看他的本领", "点击出战，开始冒险" }),
            teach(TeachPanel.TeachEnum.SecondCapter, new[] { roles, roles, pets, pets }, new[] { "点击英雄", "点击出战", "点击宠物查看它的技能", "点击开始" }),
            teach(TeachPanel.TeachEnum.Game, new[] { game, game }, new[] { "滑动屏幕移动英雄", "点击技能按钮释放技能" }),
            teach(TeachPanel.TeachEnum.WingExperience, new[] { roles }, new[] { "新的翅膀可以试用了" })
        });
    }
}
