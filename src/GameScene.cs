/*
 * Builds the whole scene under one Canvas, which stays inactive until the end so that each
 * component's Awake and OnEnable run only after every field is wired. It creates the shared
 * manager object, the global panels, an inactive holder of templates and one root per screen, then
 * lists the roots in CanvasManager.UIList in the order ButtonUp indexes them. Card ids come from
 * the embedded Item.csv, plot text from Plot.csv, and levels and enemies from an inline table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 游戏场景：Unity的场景和预制体，在代码里搭建。
/// Build creates every object that the scripts look up, sets their fields and binds the buttons,
/// then activates the scene so that Awake and OnEnable run as Unity runs them.
/// </summary>
public static class GameScene
{
    #region 工具
    /// <summary>
    /// worldPositionStays is false, so the child keeps its local values under the parent;
    /// components are added in the order given.
    /// </summary>
    static GameObject Go(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static GameObject Go(string name, Transform parent, float x, float y)
    {
        GameObject go = Go(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Go(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent)
    {
        return Go(name, parent).AddComponent<Image>();
    }

    /// <summary>
    /// 按钮，绑定target的方法，带文字
    /// </summary>
    static Button Btn(string name, Transform parent, UnityEngine.Object target, string method, params object[] args)
    {
        Button b = Go(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // A null target leaves the button without a persistent listener, so code can wire it at
        // run time, as CardShow.Bind does for buy and delete.
        if (target != null) b.onClick.AddPersistentListener(target, method, args);
        // The label repeats the object name, which is what Host.Find looks up and Host.Show reads
        // back.
        Txt("Text", b.transform, name);
        return b;
    }

    /// <summary>
    /// GetManifestResourceStream returns null for an unknown name, and StreamReader then throws, so
    /// Build fails if either csv is not embedded.
    /// </summary>
    static string Data(string name)
    {
        using (StreamReader r = new StreamReader(typeof(GameScene).Assembly.GetManifestResourceStream(name)))
            return r.ReadToEnd();
    }

    static ScrollRect Scroll(string name, Transform parent, string content)
    {
        ScrollRect sr = Go(name, parent, typeof(ScrollRect)).GetComponent<ScrollRect>();
        // Hierarchy is ScrollRect → Viewport → content, and the grid sits on the content that the
        // lists fill.
        sr.content = Go(content, Go("Viewport", sr.transform).transform, typeof(GridLayoutGroup)).transform;
        return sr;
    }
    #endregion

    /// <summary>
    /// 搭建并启动整个场景，返回根物体
    /// </summary>
    public static GameObject Build()
    {
        GameObject canvas = new GameObject("Canvas");
        // Inactive from the start: objects added below do not run Awake until the canvas is
        // activated at the end.
        canvas.SetActive(false);
        Transform root = canvas.transform;
        string items = Data("Item.csv");

        #region 核心物体
        // These four share one object because GameManager.Awake and CanvasManager.DeckshowClose
        // find the others with GetComponent.
        GameObject main = Go("GameManager", root, typeof(RotateCard), typeof(Player), typeof(GameManager), typeof(CanvasManager));
        RotateCard rc = main.GetComponent<RotateCard>();
        Player pl = main.GetComponent<Player>();
        GameManager gm = main.GetComponent<GameManager>();
        CanvasManager cm = main.GetComponent<CanvasManager>();
        ItemInfo info = Go("ItemInfo", root, typeof(ItemInfo)).GetComponent<ItemInfo>();
        ListObjManager lom = Go("对象池", root, typeof(ListObjManager)).GetComponent<ListObjManager>();
        UnityAdsHelper ads = Go("广告", root, typeof(UnityAdsHelper)).GetComponent<UnityAdsHelper>();
        Go("EventSystem", root, typeof(EventSystem));
        SoundManager sound = Go("SoundManager", root, typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
        sound.audioSource = sound.GetComponent<AudioSource>();
        // The clip names include 按键1, the name that CanvasManager.ButtonUp plays.
        sound.clips = new[] { "jkz", "回血1", "胜利", "按键1", "失效", "按下卡", "卡牌消失", "抽卡" }.Select(n => new AudioClip(n)).ToList();
        ads.player = pl;
        ads.gm = gm;
        ads.cm = cm;
        #endregion

        #region 全局界面
        GameObject selectbox = Go("选择框", root, typeof(Image));
        rc.Selectbox = selectbox;
        rc.Selectbox_txt = Txt("选择框文字", selectbox.transform);
        Btn("确定", selectbox.transform, rc, "SelectBox_true");
        Btn("取消", selectbox.transform, rc, "SelectBox_false");
        selectbox.SetActive(false);

        GameObject cardShow = Go("卡牌信息", root, typeof(Image));
        rc.Card_Show = cardShow;
        Txt("卡牌信息标题", cardShow.transform, "卡牌信息");
        Txt("卡牌描述", cardShow.transform);
        // Buy and delete get no listener here; their place as children 2 and 3, after title 0 and
        // description 1, is what CardShow reads by index, so no child may be inserted before them.
        Btn("购买", cardShow.transform, null, null);
        Btn("删除", cardShow.transform, null, null);
        Btn("关闭信息", cardShow.transform, rc, "Storecard_false");
        cardShow.SetActive(false);

        Xinxi_ui notice = Go("提示框", root, typeof(Image), typeof(Xinxi_ui)).GetComponent<Xinxi_ui>();
        notice.img = notice.GetComponent<Image>();
        notice.text = Txt("提示文字", notice.transform);
        notice.cm = cm;
        // One notice object serves CanvasManager and ItemInfo; Fuben_Button reaches it through
        // ItemInfo._instance.
        cm.Xinxi_UI = info.Xinxi_ui = notice.gameObject;
        Xinxi_ui story = Go("背景故事", root, typeof(Image), typeof(Xinxi_ui)).GetComponent<Xinxi_ui>();
        story.img = story.GetComponent<Image>();
        story.text = Txt("故事文字", story.transform);
        story.cm = cm;
        State_UI stateUI = Go("状态说明", root, typeof(State_UI)).GetComponent<State_UI>();
        stateUI.text = Txt("状态说明文字", stateUI.transform);

        // x 2000 is the off-screen spot and 0 the shown one, so the save list starts hidden until
        // DangMove(1) slides it to Dang_pos.
        cm.RightTo_UI = Go("屏幕外", root, 2000, 0).transform;
        cm.Dang_UI = Go("存档列表", root, 2000, 0);
        cm.Dang_pos = Go("存档列表位置", root, 0, 0).transform;
        info.dang_cos = Go("存档项", cm.Dang_UI.transform).transform;
        #endregion

        #region 预制体
        Transform prefabs = Go("预制体", root).transform;
        // The holder stays inactive after the canvas is activated, so the templates under it never
        // run as live objects themselves.
        prefabs.gameObject.SetActive(false);

        GameObject card = Go("卡牌", prefabs, typeof(Image), typeof(Mycard), typeof(CardShow), typeof(Animator), typeof(SCCtrl), typeof(EventTrigger), typeof(Button));
        Mycard mc = card.GetComponent<Mycard>();
        // The template starts on the player's side; GameManager.roundMediation reads Play to
        // choose whose deck and health a card affects.
        mc.Play = true;
        mc.ml = new List<Material> { new Material("卡牌"), new Material("消失") };
        mc.lm = new List<Material>();
        mc.cardname = Txt("name", card.transform);
        mc.cardbase = Txt("Base_txt", card.transform);
        mc.cardtype_txt = Txt("type", card.transform);
        mc.magic_txt = Txt("magic_txt", card.transform);
        mc.img = Img("art", card.transform);
        mc.magic_img = Img("magic", card.transform).gameObject;
        CardShow cs = card.GetComponent<CardShow>();
        cs.Card_show = cardShow;
        cs.Cardnum_img = Img("num", card.transform).gameObject;
        cs.Cardnum_txt = Txt("num_txt", cs.Cardnum_img.transform);
        cs.choose = Go("choose", card.transform, typeof(Image), typeof(Button));
        cs.choose.GetComponent<Button>().onClick.AddPersistentListener(cs, "Choose");
        cs.choose.SetActive(false);
        card.GetComponent<Button>().onClick.AddPersistentListener(cs, "Click");
        EventTrigger et = card.GetComponent<EventTrigger>();
        // Entry 0 is pointer down and entry 1 pointer up; the indices below depend on this order,
        // and Host.Drag fires both through the trigger.
        et.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerDown });
        et.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerUp });
        et.triggers[0].callback.AddPersistentListener(mc, "buttondown");
        et.triggers[1].callback.AddPersistentListener(mc, "buttonup");

        GameObject num = Go("数字", prefabs, typeof(Text), typeof(TextObj));
        num.GetComponent<TextObj>().text = num.GetComponent<Text>();

        GameObject state = Go("状态", prefabs, typeof(Image), typeof(Animator), typeof(Player_State));
        Player_State ps = state.GetComponent<Player_State>();
        ps.image = state.GetComponent<Image>();
        ps.name_txt = Txt("状态名", state.transform);
        ps.num_txt = Txt("状态数值", state.transform);

        GameObject tip = Go("提示", prefabs, typeof(Text));

        GameObject dang = Go("存档", prefabs, typeof(Image), typeof(Button), typeof(Dang));
        dang.GetComponent<Button>().onClick.AddPersistentListener(info, "LoadGame");
        dang.GetComponent<Dang>().nametxt = Txt("角色", dang.transform);
        dang.GetComponent<Dang>().lvtxt = Txt("等级", dang.transform);

        // Pool and RotateCard share the same card template.
        lom.GoPrefab = rc.Card = card;
        lom.Numtxt = info.Num_txt = num;
        lom.StatePrefab = state;
        info.dang = dang;
        #endregion

        #region 标题界面
        GameObject title = Go("标题", root);
        // Argument 2 opens the character screen, index 2 in UIList.
        Btn("新游戏", title.transform, cm, "ButtonUp", 2);
        Button load = Btn("读取存档", title.transform, cm, "DangMove", 1);
        // Persistent listeners run in the order added, so DangMove(1) runs before
        // ItemInfo.Wenjianjia on the same click.
        load.onClick.AddPersistentListener(info, "Wenjianjia");
        Slider volume = Go("音量", title.transform, typeof(Slider)).GetComponent<Slider>();
        volume.value = 1;
        volume.onValueChanged.AddPersistentListener(info, "SoundNum", 0);
        Slider speed = Go("出牌速度", title.transform, typeof(Slider)).GetComponent<Slider>();
        // 0.25 matches GameManager's default speed of 0.5, since its listener doubles the value
        // once it is added in Start.
        speed.value = 0.25f;
        info.ase = sound.audioSource;
        info.sld = volume;
        gm.sld = speed;

        Middle_Xinxi tips = Go("提示页", title.transform, typeof(Middle_Xinxi)).GetComponent<Middle_Xinxi>();
        ScrollRect tipsScroll = Scroll("提示滚动", tips.transform, "提示内容");
        tipsScroll.itemSize = tipsScroll.viewSize = 100;
        tips.mr = tipsScroll.gameObject.AddComponent<MyScrollRectHelper>();
        tips.mr.sr = tipsScroll;
        tips.cos = tipsScroll.content;
        tips.Tipstext = tip;
        tips.Tips = new List<string> { "在商店里购买卡牌", "把卡牌放进卡组再出战", "按住手牌向上拖动即可打出" };
        #endregion

        #region 角色选择
        GameObject choose = Go("角色选择", root);
        // Each button passes its number 1–9 to ItemInfo.Renwuxuanzewancheng.
        for (int i = 1; i <= 9; i++)
        {
            Btn("角色" + i, choose.transform, info, "Renwuxuanzewancheng", i);
        }
        pl.pls = new List<Player.Play_start>();
        pl.pu = new List<Player.Play_up>();
        // Row k holds starting max hp and mp for pls[k]; for example, pls[2] starts with 18 hp and
        // 4 mp. Every character gets the same growth of 5 hp and 1 mp.
        int[,] starts = { { 20, 3 }, { 24, 3 }, { 18, 4 }, { 22, 3 }, { 26, 3 }, { 16, 5 }, { 20, 4 }, { 22, 4 }, { 24, 4 } };
        for (int i = 0; i < 9; i++)
        {
            pl.pls.Add(new Player.Play_start { hpmax_start = starts[i, 0], mpmax_start = starts[i, 1] });
            pl.pu.Add(new Player.Play_up { hp_up = 5, mp_up = 1 });
        }
        // Only index 0 of the nine is true.
        gm.Renwulock = Enumerable.Range(0, 9).Select(i => i == 0).ToList();
        pl.Lv = 1;
        pl.ex_max = 10;
        pl.money = 100;
        pl.speed = 1;
        pl.mycardstart_num = 3;
        pl.mycard_num = 2;
        // CardShow.Choose refuses cards beyond DeckNumup.
        pl.DeckNumup = 20;
        pl.DeckNumdown = 5;
        pl.State_Start = new List<int>();
        pl.Stateprefabe_obj = new List<GameObject>();
        #endregion

        #region 主界面
        GameObject home = Go("主界面", root);
        Transform h = home.transform;

        GameObject shop = Go("商店界面", h);
        Steor steor = shop.AddComponent<Steor>();
        steor.rc = rc;
        steor.player = pl;
        steor.dd = 6;
        steor.cos = Go("商品", shop.transform, typeof(GridLayoutGroup)).transform;
        steor.MoneyTxt = Txt("金币", shop.transform);
        for (int i = 0; i < 6; i++) steor.goodsmoney_txt[i] = Txt("价格" + (i + 1), shop.transform);
        Btn("刷新", shop.transform, steor, "StoreUpdate", false);
        Btn("关闭商店", shop.transform, shop, "SetActive", false);
        shop.SetActive(false);
        // Two listeners on one click: the shop is shown first, then StoreUpdate(true) fills it.
        Button open = Btn("商店", h, shop, "SetActive", true);
        open.onClick.AddPersistentListener(steor, "StoreUpdate", true);
        rc.steor = info.steor = steor;
        rc.Steor_cos = steor.cos.gameObject;

        GameObject libPanel = Go("卡牌库界面", h), deckPanel = Go("卡组界面", h), mapPanel = Go("图鉴界面", h);
        rc.sr = Scroll("Scroll View", libPanel.transform, "卡牌库列表");
        rc.sr1 = Scroll("Scroll View", deckPanel.transform, "卡组列表");
        rc.sr2 = Scroll("Scroll View", mapPanel.transform, "图鉴列表");
        rc.co = rc.sr.content.gameObject;
        rc.co1 = rc.sr1.content.gameObject;
        rc.co2 = rc.sr2.content.gameObject;
        // The three lists start hidden.
        foreach (ScrollRect sr in new[] { rc.sr, rc.sr1, rc.sr2 }) sr.gameObject.SetActive(false);
        rc.DeckNumtxt = Txt("卡组数量", h);
        rc.DuckNum = Txt("牌组数量", h);
        rc.step = 4;
        // Cardgroup takes 0 for the library, 1–4 for the decks and 9 for the collection.
        Btn("卡牌库", libPanel.transform, libPanel, "SetActive", true).onClick.AddPersistentListener(rc, "Cardgroup", 0);
        for (int i = 1; i <= 4; i++)
        {
            Btn("卡组" + i, h, deckPanel, "SetActive", true).onClick.AddPersistentListener(rc, "Cardgroup", i);
        }
        Btn("图鉴", h, rc, "Cardgroup", 9);
        // Empty slots keep each name at the index it passes: 防御 sends 9, and indices 5–8 get no
        // button.
        string[] types = { "全部", "装备", "药水", "魔法", "状态", "", "", "", "", "防御" };
        for (int i = 0; i < types.Length; i++)
        {
            if (types[i] != "") Btn(types[i], h, rc, "Cardgroup_type", i);
        }
        rc.ToggleList = new List<Toggle>();
        for (int i = 0; i < 4; i++)
        {
            Toggle t = Go("选择卡组" + (i + 1), h, typeof(Toggle)).GetComponent<Toggle>();
            // isOn is set before the listener is added, so setting the first toggle does not call
            // Toggle_choosebtn during the build.
            t.isOn = i == 0;
            t.onValueChanged.AddPersistentListener(rc, "Toggle_choosebtn", i);
            rc.ToggleList.Add(t);
            Btn("出战卡组" + (i + 1), h, rc, "Combdeckchosse", i);
        }
        Btn("武器升级", h, info, "Dicupdate", 1);
        Btn("保存", h, info, "SaveGame");
        Btn("重置无尽", h, rc, "LayerChongzhi");
        Btn("广告金币", h, ads, "ShowRewardedVideo", 1);
        Btn("广告经验", h, ads, "ShowRewardedVideo", 2);
        Btn("选择关卡", h, cm, "ButtonUp", 3);

        cardDeck_xinxi deckInfo = Go("卡组信息", h, typeof(cardDeck_xinxi)).GetComponent<cardDeck_xinxi>();
        deckInfo.temp = Go("输入1", deckInfo.transform, typeof(TMPro.TMP_InputField)).GetComponent<TMPro.TMP_InputField>();
        deckInfo.temp1 = Go("输入2", deckInfo.transform, typeof(TMPro.TMP_InputField)).GetComponent<TMPro.TMP_InputField>();
        deckInfo.temp2 = Go("输入3", deckInfo.transform, typeof(TMPro.TMP_InputField)).GetComponent<TMPro.TMP_InputField>();
        deckInfo.temp3 = Go("输入4", deckInfo.transform, typeof(TMPro.TMP_InputField)).GetComponent<TMPro.TMP_InputField>();
        foreach (TMPro.TMP_InputField input in new[] { deckInfo.temp, deckInfo.temp1, deckInfo.temp2, deckInfo.temp3 }) input.gameObject.SetActive(false);
        Btn("TmpShow", deckInfo.transform, deckInfo, "TmpShow");
        GameObject anim = Go("动画面板", h, typeof(UI_Anim));
        Btn("Active", anim.transform, anim.GetComponent<UI_Anim>(), "Active");
        #endregion

        #region 战斗界面
        GameObject battle = Go("战斗", root);
        Transform b = battle.transform;
        rc.root = Go("手牌", b, 0, -200).transform;
        rc.enemycard = Go("敌人手牌", b, 0, 200).transform;
        rc.item = new List<GameObject>();
        rc.item_enemy = new List<GameObject>();
        rc.librarys = new List<RotateCard.libraryes>();
        rc.deck = new List<int>();
        rc.Combatdeck = new List<int>();
        rc.Lom = lom;
        // Entry 0 comes first, then one entry per csv line after the header, except lines starting
        // with "*". Each of those lines must start with an integer id, or int.Parse throws; the
        // sprite is named after the id.
        rc.cardimg = new[] { new RotateCard.card_img { id = 0, CardFaceArtwork = new Sprite { name = "0" } } }
            .Concat(items.Split('\n').Skip(1).Where(l => !l.StartsWith("*"))
            .Select(l => int.Parse(l.Split(',')[0]))
            .Select(id => new RotateCard.card_img { id = id, CardFaceArtwork = new Sprite { name = id.ToString() } })).ToArray();
        // Drawn cards start right of and below the hand and land at its position, where new cards
        // also go.
        cm.card1_pos = Go("抽卡位置", b, 400, -250).transform;
        cm.card2_pos = Go("落牌位置", b, 0, -200).transform;
        cm.card_pos = Go("新卡位置", b, 0, -200).transform;
        cm.cardShow_pos = Go("出牌展示", b, 0, 0).transform;
        cm.Deckshowcos = Go("牌组显示", b).transform;
        Btn("剩余牌组", b, rc, "CombatDeck");
        Btn("关闭牌组", b, cm, "DeckshowClose");
        // GameManager.roundEnd ignores this button outside the player's turn.
        Btn("结束回合", b, gm, "roundEnd");

        pl.hp_txt = Txt("玩家血量", b);
        pl.mp_txt = Txt("玩家魔力", b);
        pl.ex_txt = Txt("玩家经验", b);
        pl.Lv_txt = Txt("玩家等级", b);
        pl.playHphealthBar = Img("玩家血条", b);
        pl.playMphealthBar = Img("玩家魔力条", b);
        pl.playExhealthBar = Img("玩家经验条", b);
        pl.GetHit_img = Img("受击", b);
        pl.GetHit_img.gameObject.SetActive(false);
        pl.State_tr = Go("玩家状态", b, typeof(GridLayoutGroup)).transform;
        pl.StateGg = pl.State_tr.GetComponent<GridLayoutGroup>();
        pl.txtcos = Go("玩家伤害", b, -200, -100).transform;
        // Every enemy writes to these same four objects, which works because GameStart keeps only
        // one enemy active.
        Text enemyHp = Txt("敌人血量", b);
        Image enemyBar = Img("敌人血条", b);
        Transform enemyState = Go("敌人状态", b, typeof(GridLayoutGroup)).transform;
        Transform enemyNum = Go("敌人伤害", b, 0, 150).transform;

        // Starts off screen at x 2000; EnemyOver slides it to its parent's position, and GameStart
        // puts it back at RightTo_UI.
        GameObject settle = Go("结算", b, 2000, 0);
        Settlement st = settle.AddComponent<Settlement>();
        st.anim = settle.AddComponent<Animator>();
        st.Victory_txt = Txt("胜负", settle.transform);
        st.Ex_txt = Txt("经验", settle.transform);
        st.Money_txt = Txt("金币", settle.transform);
        st.Lv_txt = Txt("升级", settle.transform);
        st.cos = Go("奖励", settle.transform).transform;
        st.Reward_txt = Txt("奖励文字", st.cos);
        st.rc = rc;
        st.cardid = new List<int>();
        st.adsbtn_shenli = Btn("双倍奖励", settle.transform, ads, "ShowRewardedVideo", 4).gameObject;
        st.adsbtn_shibai = Btn("复活", settle.transform, ads, "ShowRewardedVideo", 3).gameObject;
        // Returns to the main screen, index 1.
        Btn("结算返回", settle.transform, cm, "ButtonUp", 1);
        gm.Settlementobj = settle;
        #endregion

        #region 关卡选择
        GameObject levels = Go("关卡选择", root);
        Guanka_UI gu = levels.AddComponent<Guanka_UI>();
        gu.fb = Txt("副本名", levels.transform);
        gu.fb_1 = Txt("上一副本名", levels.transform);
        gu.fb_2 = Txt("下一副本名", levels.transform);
        gu.fb2_img = Img("下一副本锁", levels.transform).gameObject;
        gu.FbList = new List<string> { "幽暗森林", "熔岩洞窟" };
        // Locks must match the table below: dungeon 0 has two levels with the second locked, and
        // dungeon 1 has one level and is locked as a whole. A level missing here makes the Gklock
        // lookup below throw.
        gu.Fblock = new List<bool> { false, true };
        gu.Gklock = new List<Gk_lock> { new Gk_lock { Gklock = { false, true } }, new Gk_lock { Gklock = { false } } };
        gu.Gkcompler = new List<Gk_compler> { new Gk_compler(), new Gk_compler() };
        gu.Gk_Reward = new List<Guanka_UI.Gk_reward>();
        gu.Gk_cos = new List<GameObject>();
        FubenManage fm = Go("关卡信息", levels.transform, typeof(FubenManage)).GetComponent<FubenManage>();
        fm.gm = gm;
        fm.text = Txt("关卡说明", fm.transform);
        fm.startbtn = Btn("开始战斗", fm.transform, fm, "StartGame").gameObject;
        fm.startbtn.SetActive(false);
        gu.fm = fm;
        Btn("上一副本", levels.transform, gu, "Gkup", -1);
        Btn("下一副本", levels.transform, gu, "Gkup", 1);
        Btn("返回", levels.transform, cm, "ButtonUp", 1);
        gm.gu = st.gu = info.gu = gu;

        // 副本, 关卡: 奖励id, 敌人血量, 等级, 每回合出牌, 牌组, 开局状态, 图片, 经验, 金币, 掉落
        var data = new[]
        {
            new { fb = 0, name = "关卡1-1", hp = 10, lv = 1, cards = 1, deck = new[] { 326, 326, 326, 326, 326, 326 }, state = 141, gif = "slime", ex = 10, money = 50, drops = new[] { 2, 901 } },
            new { fb = 0, name = "关卡1-2", hp = 20, lv = 2, cards = 2, deck = new[] { 326, 326, 326, 326, 326, 201 }, state = 143, gif = "bat", ex = 20, money = 80, drops = new[] { 301 } },
            new { fb = 1, name = "关卡2-1", hp = 30, lv = 3, cards = 2, deck = new[] { 326, 326, 326, 326, 301, 201 }, state = 143, gif = "golem", ex = 40, money = 120, drops = new[] { 401, 101 } },
        };
        GameObject enemies = Go("敌人位置", b);
        // The table must be sorted by fb with no gaps, since a dungeon root is only added when its
        // index equals Gk_cos.Count.
        for (int i = 0; i < data.Length; i++)
        {
            var d = data[i];
            if (gu.Gk_cos.Count <= d.fb) gu.Gk_cos.Add(Go("副本" + (d.fb + 1), levels.transform));
            Transform dungeon = gu.Gk_cos[d.fb].transform;
            // Substring(2) drops the 关卡 prefix: 关卡1-1 gives the object name 敌人1-1.
            GameObject enemyObj = Go("敌人" + d.name.Substring(2), enemies.transform, typeof(RawImage), typeof(Gif), typeof(Enemy));
            enemyObj.GetComponent<RawImage>().texture = new Texture2D(1, 1) { name = d.gif };
            Enemy enemy = enemyObj.GetComponent<Enemy>();
            enemy.gm = gm;
            enemy.hp = enemy.hp_max = d.hp;
            enemy.lv = d.lv;
            enemy.card_num = d.cards;
            enemy.duck = d.deck.ToList();
            enemy.Combatduck = new List<int>();
            enemy.State_Start = new List<int> { d.state };
            enemy.hp_txt = enemyHp;
            enemy.HphealthBar = enemyBar;
            enemy.State_tr = enemyState;
            enemy.txtcos = enemyNum;
            // Inactive until GameStart activates it for its level.
            enemyObj.SetActive(false);
            Fuben_Button fb = Btn(d.name, dungeon, null, null).gameObject.AddComponent<Fuben_Button>();
            // The Click listener is added only once the component exists, which is why Btn gets a
            // null target.
            fb.GetComponent<Button>().onClick.AddPersistentListener(fb, "Click");
            // The new button is the dungeon's last child, so childCount - 1 is the same sibling
            // index that Fuben_Button.Click uses to read the lock.
            fb.gameObject.AddComponent<Animator>().SetBool("Lock", gu.Gklock[d.fb].Gklock[dungeon.childCount - 1]);
            // Ids run 1, 2, 3 across all dungeons, while dis restarts per dungeon: 0, 1, 0.
            fb.id = i + 1;
            fb.dis = dungeon.childCount - 1;
            fb.Gk_State = new List<int>();
            fb.enemy = enemy;
            fb.ex = d.ex;
            fb.money = d.money;
            fb.gu = gu;
            fb.fm = fm;
            // Each drop card is listed with num 3 and probability 30, under the level's id.
            gu.Gk_Reward.Add(new Guanka_UI.Gk_reward
            {
                id = fb.id,
                Gk_rewards = d.drops.Select(c => new Guanka_UI.Gk_rewards { cardid = c, num = 3, probability = 30 }).ToList()
            });
        }
        // Only the first dungeon's level buttons start visible.
        gu.Gk_cos[1].SetActive(false);
        gm.fbs = null;
        #endregion

        #region 界面列表
        // This order is what every ButtonUp index means: 0 title, 1 main, 2 character choice, 3
        // levels, 4 battle.
        cm.UIList = new List<GameObject> { title, home, choose, levels, battle };
        // Starts at 1, so only the title screen stays active.
        for (int i = 1; i < cm.UIList.Count; i++) cm.UIList[i].SetActive(false);
        info.rc = rc;
        info.cm = cm;
        info.gm = gm;
        info.pl = pl;
        // The same Item.csv text read for the card art is handed to ItemInfo.
        info.itemInfoText = new TextAsset(items);
        info.itemInfo_enemyText = new TextAsset(Data("Plot.csv"));
        #endregion

        // Awake and OnEnable run for the whole tree here, after all fields above are set.
        canvas.SetActive(true);
        // Called after activation, so ItemInfo's object is already live when plot entry 1 is read.
        story.TextShow(info.GetplotInfoById(1).icontent);
        return canvas;
    }
}
