/*
 * Builders for the menu panels, each following one pattern: Panel makes an inactive child of C, or
 * of a given parent, with an optional background and its own Canvas. Kit adds child widgets, Add
 * and Set fill the panel component's fields by name, and Btn or Wire connects buttons to the
 * component's methods. Several buttons are created with no handler here and are wired in
 * CanvasRoot once the panel they open exists. Lookups with Find depend on children created earlier
 * in the same method. Store and product ids are plain numbers kept per item, usually derived from
 * the index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The menu scene's hero, pet, upgrade, offer, pet-choice, endless and load panels: widgets, inspector values and Button wiring.
public static partial class MenuScene
{
    /// <summary>
    /// The background sprite is bg_ plus the panel name; depth adds a Canvas, a GraphicRaycaster
    /// and a UIDepthMark to the panel itself.
    /// </summary>
    static GameObject Panel(string name, bool depth = false, bool bg = true, Transform parent = null)
    {
        // A null parent falls back to C, so C must already be set.
        var go = Ui(name, parent ?? C, false);
        if (bg) Img(go.transform, "Bg", "bg_" + name);
        if (depth) { go.AddComponent<Canvas>(); go.AddComponent<GraphicRaycaster>(); go.AddComponent<BRARIRA.UIDepth.UIDepthMark>(); }
        return go;
    }

    static SelectRolePanel.SelectRolePanel SelectRole()
    {
        var go = Panel("SelectRolePanel", true);
        var t = go.transform;
        var rolesGo = Ui("Roles", t);
        // One anchor per hero slot; with HeroN above 3, anchors[i] would go out of range.
        var anchors = new[] { new Vector3(-300, 0, 0), new Vector3(300, 0, 0), new Vector3(0, 0, 0) };
        for (int i = 0; i < HeroN; i++)
        {
            var rb = Ui("Role" + i, rolesGo.transform);
            rb.AddComponent<Button>();
            ((RectTransform)rb.transform).anchoredPosition3D = anchors[i];
            // Creates UIPlayer with a Platform child, plus a hidden Effect next to them.
            Tf("Platform", Tf("UIPlayer", rb.transform));
            Tf("Effect", rb.transform, false);
            Txt(rb.transform, "Name", HeroNames[i]);
        }
        // One voice clip per hero, named role_voice_ plus the index.
        var roles = Add<SelectRolePanel.Roles>(rolesGo, "roleACs", Arr(HeroN, i => Ac("role_voice_" + i)));
        DragTrigger.On(rolesGo, roles.SetBeginDrag, roles.SetDrag);
        // PlayerItemId lists one id per hero, 201 to 203.
        var p = Add<SelectRolePanel.SelectRolePanel>(go, "vipPanel", Tf("VipPanel", t), "petsParentTF", Tf("PetsParent", t),
            "PlayerItemId", new[] { 201, 202, 203 }, "roles", roles);
        // Digits finds the Level object by path, so it runs only after Ui has created it.
        Add<SelectRolePanel.Level>(Ui("Level", t)).RoleLevel = Digits(t.Find("Level"), "RoleLevel", 2);

        var advGo = Btn(t, "AdvanceBtn").gameObject;
        // The four state texts all sit on the same button.
        var adv = Add<SelectRolePanel.AdvanceBtn>(advGo, "Unlock", Txt(advGo.transform, "Unlock", "解锁"), "Advance", Txt(advGo.transform, "Advance", "升级"),
            "FullLevel", Txt(advGo.transform, "FullLevel", "满级"), "Forward", Txt(advGo.transform, "Forward", "进阶"), "advanceBtn", advGo.transform);
        // The button was created without a handler; it is wired here once the AdvanceBtn component
        // exists.
        Wire(advGo.GetComponent<Button>(), adv.RoleAdvanceBtn);
        var oneKey = Btn(t, "OneKeyAdvanceBtn", adv.OneKeyAdvance, "一键满级");
        // The one-key button's transform and its price text are stored on the AdvanceBtn
        // component, not on the panel.
        Set(adv, "OneKeyAdvanceBtn", oneKey.transform, "oneKeyAdvanceRMBText", Txt(oneKey.transform, "RMB", "18元"));

        var wGo = Ui("WeaponBtn", t);
        var wb = Add<SelectRolePanel.WeaponBtn>(wGo, "weaponUpTipIma", Img(wGo.transform, "UpTip", "red_dot"));
        // One weapon button per hero, all calling the same GoWeapon.
        wb.WeaponBtnNew = Arr(HeroN, i => Btn(wGo.transform, "Weapon" + i, wb.GoWeapon));

        var lr = Add<SelectRolePanel.LRBtn>(Ui("LRBtn", t));
        Btn(lr.transform, "LBtn", lr.LBtn);
        Btn(lr.transform, "RBtn", lr.RBtn);
        Btn(t, "BackBtn", p.Back, "返回");
        Btn(t, "PetBtn", p.GoPet, "宠物");
        Btn(t, "GiftBtn", p.goGift, "礼包");
        p.oneVipBtn = Btn(t, "OneVipBtn", p.showOneVipPanel, "VIP").transform;
        // GoBtn opens the wing panel, which is the next step toward a chapter.
        Btn(t, "GoBtn", p.showWingPanel, "出战");
        return p;
    }

    static PetPanel.PetPanel Pets()
    {
        var go = Panel("PetPanel", true);
        var t = go.transform;
        var mid = Ui("MidPetCtl", t);
        var father = Rt("PetFather", mid.transform);
        // Avatars sit under PetFather, while name images sit under MidPetCtl; showMove is -400 and
        // moveTm is 0.3.
        var m = Add<PetPanel.MidPetCtl>(mid, "petFather", father, "petAvatar", Arr(PetN, i => Img(father, "Pet" + i, "pet_avatar_" + i).transform),
            "petName", Arr(PetN, i => Img(mid.transform, "PetName" + i, "pet_name_" + i)), "showMove", -400f, "moveTm", 0.3f);
        Btn(mid.transform, "LeftBtn", m.selectLeft);
        Btn(mid.transform, "RightBtn", m.selectRight);

        var fGo = Ui("Fight", t);
        var fight = Add<PetPanel.Fight>(fGo, "alreadFight", Img(fGo.transform, "AlreadyFight", "pet_fighting").transform);
        // The button is created after Fight so its handler can point at fight.GotoFight.
        fight.GoToFightBtn = Btn(fGo.transform, "GoToFightBtn", fight.GotoFight);
        // The text is placed inside the fight button.
        fight.playOrNot = Txt(fight.GoToFightBtn.transform, "PlayOrNot", "出战");
        Add<PetPanel.FightingPower>(Ui("FightingPower", t)).powerNumSmall = Digits(t.Find("FightingPower"), "Power", 5);
        var food = Ui("FoodNeed", t);
        Add<PetPanel.FoodNeed>(food, "petFoodNeed", Txt(food.transform, "PetFoodNeed"));
        Add<PetPanel.Level>(Ui("Level", t)).petLvl = Digits(t.Find("Level"), "PetLvl", 2);

        var sGo = Ui("SkillAndProperty", t);
        var st = sGo.transform;
        // Per pet, sdkId is 40 + i and ItemId is 140 + i, so pet 2 gets 42 and 142; the channel
        // price list starts empty and the normal-channel price is 10.
        var sap = Add<PetPanel.SkillAndProperty>(sGo, "petSdk", Arr(PetN, i => New(typeof(PetPanel.SkillAndProperty.PetSdkId), "sdkId", 40 + i,
            "rmbWithChannels", new PetPanel.SkillAndProperty.PetSdkId.RMBWithChannel[0], "rmbNumWithNormalChannel", 10, "ItemId", 140 + i)));
        // Each name is both the child Text's name and the SkillAndProperty field it fills.
        foreach (var n in new[] { "hpText", "damageText", "criticalText", "defenseText", "nhpText", "ndamageText", "ncriticalText", "ndefenseText", "summonCost", "skillText" })
            SetField(sap, n, Txt(st, n));

        var uGo = Ui("SummonOrUpgrade", t);
        var ut = uGo.transform;
        var su = Add<PetPanel.SummonOrUpgrade>(uGo);
        su.summonBtn = Btn(ut, "SummonBtn", su.summon, "召唤");
        // No label is given; the cost and full-level images are added to this button below.
        su.upGradeBtn = Btn(ut, "UpGradeBtn", su.Advance);
        var ub = su.upGradeBtn.transform;
        var up = Img(ub, "UpLevel", "pet_uplevel").transform;
        // The cost text hangs under the UpLevel image, while the full-level image starts hidden.
        Set(su, "upLevelTF", up, "fullLevelTF", Img(ub, "FullLevel", "pet_fulllevel", false).transform, "upGradeCost", Txt(up, "Cost"));

        // PetPanel has its own petSdk table with the same sdkId and ItemId numbers as
        // SkillAndProperty, so the two must be kept in step.
        var p = Add<PetPanel.PetPanel>(go, "petSdk", Arr(PetN, i => New(typeof(PetPanel.PetPanel.PetSdkId), "sdkId", 40 + i, "costCnt", 10, "ItemId", 140 + i)),
            "midPetCtl", m, "fight", fight, "vipPanel", Tf("VipPanel", t));
        p.buyAllPetBtn = Btn(t, "BuyAllPetBtn", p.showBuyAllPet, "宠物礼包");
        Btn(t, "GiftBtn", p.goGift, "礼包");
        Btn(t, "BackBtn", p.Back, "返回");
        return p;
    }

    static GiftPanel Gift()
    {
        var go = Panel("GiftPanel", true);
        var t = go.transform;
        // Two VIP tiers: 20000 coins, 200 diamonds, wing 1, cost 12 and sdk 20 or item 120,
        // against 30000, 300, wing 2, 14 and 21 or 121.
        var g = Add<GiftPanel>(go, "vipItem", new[]
        {
            New(typeof(GiftPanel.VipItemClass), "CoinNum", 20000, "DiamondNum", 200, "WingId", 1, "CostCnt", 12, "SdkId", 20, "ItemId", 120),
            New(typeof(GiftPanel.VipItemClass), "CoinNum", 30000, "DiamondNum", 300, "WingId", 2, "CostCnt", 14, "SdkId", 21, "ItemId", 121)
        }, "intervalTime", 5f);
        g.superVIP = Btn(t, "SuperVIP", null, "超级玩家");
        g.honourVIP = Btn(t, "HonourVIP", null, "荣耀玩家");
        var s = g.superVIP.transform; var h = g.honourVIP.transform;
        // This Set creates the Special objects inside the two buttons, which the next Set finds by
        // name, so the two calls must stay in this order.
        Set(g, "superAlreadTF", Txt(s, "Already", "已拥有").transform, "superCostTF", Txt(s, "Cost", "12元").transform, "superMoneyTF", Txt(s, "Money", "12元购买").transform,
            "honourAlreadTF", Txt(h, "Already", "已拥有").transform, "honourCostTF", Txt(h, "Cost", "14元").transform, "honourMoneyTF", Txt(h, "Money", "14元购买").transform,
            "vip1RMBSpecialObj", Ui("Special", s), "vip2RMBSpecialObj", Ui("Special", h));
        Set(g, "vip1RMBText", Txt(s.Find("Special"), "RMB"), "vip2RMBText", Txt(h.Find("Special"), "RMB"));
        // Two role positions, each accepting drags through the gift panel's SetBeginDrag and
        // SetDrag.
        g.RolePos = Arr(2, i => Tf("RolePos" + i, t));
        for (int i = 0; i < 2; i++) DragTrigger.On(g.RolePos[i].gameObject, g.SetBeginDrag, g.SetDrag);
        Btn(t, "CloseBtn", g.close, "关闭");
        return g;
    }

    static OneVipPanel OneVip()
    {
        var go = Panel("OneVipPanel", true);
        var t = go.transform;
        // OneVipId is 22; BuyGetImg holds the normal image first, then the mobile one.
        var o = Add<OneVipPanel>(go, "OneVipId", 22, "RolePos", Tf("RolePos", t), "BuyGetImg", new[] { Img(t, "BuyGet", "onevip_buy").transform, Img(t, "BuyGetMobile", "onevip_buy_mobile").transform });
        Btn(t, "BuyBtn", o.buyOneVip, "6元购买");
        // The continue button is stored on the component as well as wired to goToPlay.
        o.goOnPlayBtn = Btn(t, "GoOnPlayBtn", o.goToPlay, "继续游戏");
        Btn(t, "CloseBtn", o.closeOneVipPanel, "关闭");
        return o;
    }

    static PetPackPanel PetPack()
    {
        var go = Panel("PetPackPanel");
        var t = go.transform;
        // PetBagId is 23.
        var p = Add<PetPackPanel>(go, "PetBagId", 23, "petPackRMBText", Txt(t, "RMB", "购买“宠物礼包”仅需14元，即可获得"));
        Btn(t, "SureBtn", p.Sure, "立即购买");
        Btn(t, "CloseBtn", p.close, "关闭");
        return p;
    }

    static Player1PackPanel Player1Pack()
    {
        var go = Panel("Player1PackPanel", true);
        var t = go.transform;
        // LavaBagId is 24; the chapter and shop buttons open this panel through CanvasRoot.
        var p = Add<Player1PackPanel>(go, "RolePos", Tf("RolePos", t), "LavaBagId", 24, "rmbText", Txt(t, "RMB", "购买礼包仅需14元，即可获得"));
        Btn(t, "SureBtn", p.Sure, "立即购买");
        // Stored on the component, but given no handler here.
        p.closeBtn = Btn(t, "CloseBtn", null, "关闭");
        return p;
    }

    static Player2PackPanel Player2Pack()
    {
        var go = Panel("Player2PackPanel", true);
        var t = go.transform;
        // Both buttons are created without handlers and handed to the component.
        return Add<Player2PackPanel>(go, "playerModelPointTF", Tf("PlayerModelPoint", t), "rmbText", Txt(t, "RMB", "购买礼包仅需14元，即可获得"),
            "buyBtn", Btn(t, "BuyBtn", null, "立即购买"), "closeBtn", Btn(t, "CloseBtn", null, "关闭"));
    }

    static SecondSure Second()
    {
        var go = Panel("SecondSurePanel");
        var t = go.transform;
        var s = Add<SecondSure>(go, "Gold", Img(t, "Gold", "icon_coin"), "Diamond", Img(t, "Diamond", "icon_diamond"), "ConstText", Txt(t, "ConstText"));
        // The sure button is wired to OnSure, and its SureText label is stored on the component.
        s.SureText = Txt(Btn(t, "SureBtn", s.OnSure).transform, "SureText", "购买");
        Btn(t, "BackBtn", s.OnBack, "取消");
        return s;
    }

    static RoleUpgrade.RoleUpgrade RoleUp()
    {
        var go = Panel("RoleUpgradePanel", true);
        var t = go.transform;
        var bGo = Ui("BtnCtl", t);
        var bt = bGo.transform;
        // One cost entry per hero, with hero i at CoinBase 200 + 100i and CoinAddWithLevel 50 +
        // 10i, so hero 1 gets 300 and 60; the diamond values and CoinBecomeDiamondLevel 20 are the
        // same for every hero.
        var b = Add<RoleUpgrade.BtnCtl>(bGo, "upGradeNeed", Arr(HeroN, i => New(typeof(RoleUpgrade.BtnCtl.upCost), "CoinBase", 200 + 100 * i, "CoinAddWithLevel", 50 + 10 * i,
            "DiamondBase", 10, "DiamondAddWithLevel", 5, "CoinBecomeDiamondLevel", 20)));
        // Built after BtnCtl so its click can call b.Upgrade; the state texts are then put on this
        // button.
        b.UpgradeBtn = Btn(bt, "UpgradeBtn", b.Upgrade);
        var u = b.UpgradeBtn.transform;
        Set(b, "Unlock", Txt(u, "Unlock", "解锁"), "Advance", Txt(u, "Advance", "升级"), "FullLevel", Txt(u, "FullLevel", "满级"));
        var need = Tf("Need", bt);
        Set(b, "NeedTF", need, "NeedText", Txt(need, "NeedText"), "CoinIma", Img(need, "Coin", "icon_coin"), "DiamondIma", Img(need, "Diamond", "icon_diamond"));
        // The component's AdvanceBtn field holds the one-key button, not the upgrade button.
        b.AdvanceBtn = Btn(bt, "OneKeyAdvanceBtn", b.OneKeyAdvance, "一键满级");
        b.oneKeyAdvanceRMBText = Txt(b.AdvanceBtn.transform, "RMB", "18元");
        var lGo = Ui("Level", t);
        Add<RoleUpgrade.Level>(lGo, "RoleNames", HeroNames, "RoleName", Txt(lGo.transform, "RoleName"), "RoleLevel", Txt(lGo.transform, "RoleLevel"), "RolePower", Txt(lGo.transform, "RolePower"));
        var pr = Add<RoleUpgrade.property>(Ui("Property", t));
        foreach (var n in new[] { "curHp", "curSkillHurt", "curDefense", "nextHp", "nextSkillHurt", "nextDefense" }) SetField(pr, n, Txt(pr.transform, n));
        // btnCtl links the upgrade panel to the BtnCtl built above.
        var r = Add<RoleUpgrade.RoleUpgrade>(go, "RolePos", Tf("RolePos", t), "GrowEffect", Effect("GrowEffect"), "btnCtl", b);
        Btn(t, "CloseBtn", r.close, "关闭");
        return r;
    }

    static WingUpgrade.WingUpgrade WingUp()
    {
        var go = Panel("WingUpgradePanel", true);
        var t = go.transform;
        var lGo = Ui("Level", t);
        var lv = Add<WingUpgrade.Level>(lGo, "WingNames", WingNames, "WingName", Txt(lGo.transform, "WingName"), "WingLevel", Txt(lGo.transform, "WingLevel"), "RolePower", Txt(lGo.transform, "RolePower"));
        var nGo = Ui("UpgradeNeed", t);
        var nt = nGo.transform;
        var need = Tf("Need", nt);
        // Per wing, sdkId is 50 + i and ItemId is 150 + i, each with costCnt 10.
        var un = Add<WingUpgrade.UpgradeNeed>(nGo, "wingSdk", Arr(WingN, i => New(typeof(WingUpgrade.UpgradeNeed.WingSdkId), "sdkId", 50 + i, "costCnt", 10, "ItemId", 150 + i)),
            "NeedTF", need, "FeatherNeed", Txt(need, "FeatherNeed"), "CoinNeed", Txt(need, "CoinNeed"));
        un.UpgradeBtn = Btn(nt, "UpgradeBtn", un.Upgrade);
        var u = un.UpgradeBtn.transform;
        // PriceText and the three state texts share the upgrade button.
        Set(un, "Unlock", Txt(u, "Unlock", "解锁"), "Advance", Txt(u, "Advance", "升级"), "FullLevel", Txt(u, "FullLevel", "满级"), "PriceText", Txt(u, "Price"));
        var pr = Add<WingUpgrade.property>(Ui("Property", t));
        foreach (var n in new[] { "curHp", "curAttackHurt", "curCritHurt", "curDefense", "nextHp", "nextAttackHurt", "nextCritHurt", "nextDefense" }) SetField(pr, n, Txt(pr.transform, n));
        var fGo = Ui("Feather", t);
        // The owned-feather text starts at zero and is filled in by the Feather component.
        var fe = Add<WingUpgrade.Feather>(fGo, "FeatherHad", Txt(fGo.transform, "FeatherHad", "当前拥有：0"));
        var w = Add<WingUpgrade.WingUpgrade>(go, "RolePos", Tf("RolePos", t), "level", lv, "upgradeNeed", un, "proper", pr, "feather", fe);
        Btn(t, "CloseBtn", w.close, "关闭");
        return w;
    }

    static AchievePanel Achieve()
    {
        var go = Panel("AchievePanel");
        var t = go.transform;
        // Each item is a hidden image achieve_ plus the name, with a Num text; the ItemPro stores
        // both transforms.
        Func<string, object> item = n => { var r = Img(t, n, "achieve_" + n, false).transform; return New(typeof(AchievePanel.ItemPro), "TF", r, "numTf", Txt(r, "Num").transform); };
        // Single slots for each currency, and arrays sized HeroN, WingN and PetN for heroes, wings
        // and pets.
        var items = New(typeof(AchievePanel.AchiveItemTF), "Coin", item("Coin"), "Diamond", item("Diamond"), "Shield", item("Shield"), "PetFood", item("PetFood"), "Feather", item("Feather"),
            "playerItemPros", Arr(HeroN, i => item("Player" + i)), "Wing", Arr(WingN, i => item("Wing" + i)), "Pet", Arr(PetN, i => item("Pet" + i)));
        return Add<AchievePanel>(go, "achiveItems", items, "waitTime", 1.5f);
    }

    static RecommdItem Recommd()
    {
        var go = Panel("RecommdItemPanel", true);
        var t = go.transform;
        // One pet name image per pet.
        var r = Add<RecommdItem>(go, "ItemFa", Rt("ItemFa", t), "petName", Arr(PetN, i => Img(t, "PetName" + i, "pet_name_" + i)), "skillText", Txt(t, "Skill"), "PriceText", Txt(t, "Price"));
        Btn(t, "SureBtn", r.OnSure, "购买");
        Btn(t, "BackBtn", r.OnBack, "关闭");
        return r;
    }

    // A child of the chapter screen: the back key closes that screen, and this one with it.
    static SelectPetPanel SelectPet(Transform capterPanel)
    {
        var go = Panel("SelectPetPanel", true, true, capterPanel);
        var t = go.transform;
        var sel = Rt("SelectBtn", t);
        // Pet avatars start hidden; petDescrip takes PetSkills as given.
        var s = Add<SelectPetPanel>(go, "selectMask", (RectTransform)Img(t, "SelectMask", "select_mask").transform, "selectBtn", sel,
            "Avatars", Arr(PetN, i => Img(t, "Avatar" + i, "pet_avatar_" + i, false).transform), "peopertyTF", Tf("Property", t), "allPetIma", Img(t, "AllPet", "all_pet").transform,
            "petSkill", Tf("PetSkill", t), "CoinTF", Img(t, "Coin", "icon_coin").transform, "DiamondTF", Img(t, "Diamond", "icon_diamond").transform,
            "v2Ima", Img(t, "V2", "vip2"), "v3Ima", Img(t, "V3", "vip3"), "petDescrip", PetSkills);
        // The PetN pet buttons under SelectBtn get no handler here.
        for (int i = 0; i < PetN; i++) Btn(sel, "Pet" + i);
        Txt(s.petSkill, "Text");
        var pt = s.peopertyTF;
        Set(s, "nhpText", Txt(pt, "Hp"), "ndamageText", Txt(pt, "Damage"), "ncriticalText", Txt(pt, "Critical"), "ndefenseText", Txt(pt, "Defense"), "summonCost", Txt(pt, "SummonCost"));
        // The summon button starts hidden.
        s.summonBtn = Btn(t, "SummonBtn", s.Summon, "召唤", false);
        s.goPlay = Btn(t, "GoPlayBtn", s.gamePlay, "开始");
        // The weak-power prompt starts hidden and holds its own become-strong, continue and close
        // buttons.
        var bs = Tf("BeStrong", t, false);
        s.beStrongTF = bs;
        Txt(bs, "Tip", "战斗力不足，建议先变强");
        Btn(bs, "BeStrongBtn", s.beStrong, "我要变强");
        Btn(bs, "SureBtn", s.SureCapterIn, "继续");
        Btn(bs, "CloseBtn", s.closeBeStrong, "关闭");
        // The download prompt also starts hidden.
        var dl = Tf("DownLoad", t, false);
        s.downLoadPanel = dl;
        Txt(dl, "Tip", "需要下载更新包");
        Btn(dl, "SureBtn", s.SetToDataUpdate, "下载");
        Btn(dl, "CancelBtn", s.SetCancelDataUpdate, "取消");
        Btn(t, "BackBtn", s.Back, "返回");
        return s;
    }

    static AttackEndlessPanel Endless()
    {
        var go = Panel("AttackEndlessPanel", true);
        var t = go.transform;
        // The close and start buttons get no handler here.
        var a = Add<AttackEndlessPanel>(go, "rolePositionTF", Tf("RolePos", t), "closeBtn", Btn(t, "CloseBtn", null, "关闭"), "startGameBtn", Btn(t, "StartGameBtn", null, "开始"));
        var rGo = Ui("Rank", t);
        var rt = rGo.transform;
        var list = Rt("List", rt);
        // One row per AI, each with name, wave and head widgets under the list.
        for (int i = 0; i < AiN; i++)
        {
            var row = Tf("Row" + i, list);
            Txt(row, "NameText"); Txt(row, "WaveNumText"); Img(row, "HeadImage", "head_0");
        }
        // Also stored in the static rank; per AI, the start wave is 60 - 5i, the hero is i % HeroN
        // and the name is AI plus 1000 + 37i, so AI 2 gets 50 and AI1074.
        rank = Add<AttackEndlessRank>(rGo, "listContentRTF", list, "playerWaveNumText", Txt(rt, "PlayerWave"), "playerRankNumText", Txt(rt, "PlayerRank"),
            "headImage", Img(rt, "Head", "head_0"), "headSprites", Arr(HeroN, i => Sp("head_" + i)),
            "aiDatas", Arr(AiN, i => New(typeof(AttackEndlessRank.AIData), "initConvetWaveNum", 60 - 5 * i, "playerI", i % HeroN, "idName", "AI" + (1000 + 37 * i))));
        return a;
    }

    static LoadPanel Load()
    {
        var go = Panel("LoadPanel");
        var t = go.transform;
        // Holds three tip strings and a progress bar image.
        return Add<LoadPanel>(go, "TipText", Txt(t, "Tip"), "TipStrings", new[] { "升级武器可以大幅提升战斗力", "宠物会在战斗中帮助你", "翅膀可以提升生命和防御" },
            "progaressIma", Img(t, "Progress", "load_bar"));
    }
}
