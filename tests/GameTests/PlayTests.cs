/*
 * Drives the game through GameTest's scene with clicks, drags, slider sets and waits, then checks
 * fields, UI text and save files. Each test starts from a fresh world whose saves sit in a
 * temporary folder, so Host.Start(dir) on that same folder acts as quitting and reopening the game
 * with the files left behind. Ad results arrive only when a test calls Advertisement.Finish after
 * a show; until then no reward is granted. Expected sums follow from a new run's money of 100, as
 * the ad test asserts before any reward.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>What a player does, one test each, acted through the scene's buttons.</summary>
public class PlayTests : GameTest
{
    [Fact]
    public void NewRunSavesUnlockedAsksAdForLockedAndOverwritesOnConfirm()
    {
        // Other text files, beside the saves or in a folder under them, are no saves.
        File.WriteAllText(Path.Combine(dir, "Resources", "notes.txt"), "notes");
        // A Bybin2.txt inside a subfolder must not count as character 2's save, so the
        // locked-character prompt below still has to appear.
        Directory.CreateDirectory(Path.Combine(dir, "Resources", "old"));
        File.WriteAllText(Path.Combine(dir, "Resources", "old", "Bybin2.txt"), "old");
        Host.Click("新游戏");
        Host.Click("角色2");
        Assert.Equal("该角色还未解锁，只需观看一次广告即可解锁，确认解锁么？", rc.Selectbox_txt.text);
        Host.Click("确定");
        // With no ad ready, confirming only posts a notice and character 2 stays locked.
        Assert.Equal("广告未加载成功，请检查网络并等待一会儿", Notice);
        Assert.False(gm.Renwulock[1]);
        Host.Click("角色1");
        Assert.Equal(1, pl.id);
        Assert.True(File.Exists(Save));
        Assert.True(GameObject.Find("主界面"));

        // Restarting on the same folder keeps character 1's save, which is what raises the
        // overwrite prompt.
        Host.Start(dir);
        Host.Click("新游戏");
        Host.Click("角色1");
        Assert.Equal("已存在该职业的存档！确定要覆盖么？", GameObject.Find("选择框文字").GetComponent<Text>().text);
        // Deleting the save before confirming lets the next assertion prove that confirming writes
        // a new file.
        File.Delete(Save);
        Host.Click("确定");
        Assert.True(File.Exists(Save));
        Assert.True(GameObject.Find("主界面"));
    }

    [Fact]
    public void SaveSlotShowsCharacterAndLevelAndLoadBringsRunBack()
    {
        NewRun();
        Own(2, 2, 301);
        pl.money = 77;
        Host.Click("保存");
        Host.Start(dir);
        Host.Click("读取存档");
        // One slot exists, labelled with the character's name and level.
        Assert.Equal("探险家 | Lv.1", Host.Show("存档项"));
        Host.Click("存档项#0");
        var main = GameObject.Find("GameManager");
        Assert.Equal(77, main.GetComponent<Player>().money);
        var loaded = main.GetComponent<RotateCard>();
        // The library comes back grouped by card with counts, while deck 1 keeps one entry per
        // copy.
        Assert.Equal(new[] { (2, 2), (301, 1) }, loaded.librarys.Select(l => (l.cardid, l.num)));
        Assert.Equal(new[] { 2, 2, 301 }, loaded.cardDeck1);
        // The save also carries shop stock, so card 2's stock of 8 has to survive the reload.
        Assert.Equal(8, ItemInfo._instance.IteminfoDict[2].num);
        Assert.True(GameObject.Find("主界面"));
    }

    [Fact]
    public void ShopFillsRefreshesAndSells()
    {
        NewRun();
        Host.Click("商店");
        var steor = rc.steor;
        Assert.Equal(6, steor.cos.childCount);
        for (int i = 0; i < 6; i++)
            Assert.Equal(info.IteminfoDict[steor.goods_id[i]].itemmoney, steor.goodsmoney_txt[i].text);
        var before = steor.goods_id.ToArray();
        Host.Click("刷新");
        // Refreshing with enough money costs 20: 100 becomes 80.
        Assert.Equal(80, pl.money);

        int id = steor.goods_id[0], stock = info.IteminfoDict[id].num, price = int.Parse(info.IteminfoDict[id].itemmoney);
        Host.Click("商品#0");
        Host.Click("购买");
        Host.Click("确定");
        Assert.Equal(80 - price, pl.money);
        Assert.Equal(1, rc.librarys.Single(l => l.cardid == id).num);
        Assert.Equal(stock - 1, info.IteminfoDict[id].num);
        // A sold slot is marked with -1 rather than removed.
        Assert.Equal(-1, steor.goods_id[0]);

        // Five coins is below any price here, so both the purchase and the refresh are refused
        // with money unchanged and different notices.
        pl.money = 5;
        Host.Click("商品#1");
        Host.Click("购买");
        Host.Click("确定");
        Assert.Equal("金币不足", Notice);
        Assert.Equal(5, pl.money);
        Host.Click("刷新");
        Assert.Equal("金币不足！", Notice);
        Assert.Equal(5, pl.money);
    }

    [Fact]
    public void CollectionFiltersCatalogueDecksDeleteAndPaging()
    {
        NewRun();
        Own(1, 2, 201, 301, 901);
        rc.cardDeck1.Clear();
        rc.librarye_num();
        Host.Click("卡牌库");
        // Five cards are owned but the first page shows four; dragging the list by 300 loads the
        // fifth.
        Assert.Equal(4, rc.co.GetComponentsInChildren<CardShow>().Length);
        Host.Drag("卡牌库列表#0", 300);
        Assert.Equal(5, rc.co.GetComponentsInChildren<CardShow>().Length);

        Host.Click("卡牌库列表#1/choose");
        Assert.Equal(new[] { 2 }, rc.cardDeck1);
        // Choosing card 2 moves its only copy into deck 1, so the library entry's count text drops
        // to 0.
        Assert.Equal("0", rc.co.GetComponentsInChildren<CardShow>()[1].Cardnum_txt.text);
        Host.Click("卡牌库列表#0");
        Host.Click("删除");
        Host.Click("确定");
        Assert.DoesNotContain(rc.librarys, l => l.cardid == 1);
        // Deleting card 1 leaves deck 1 alone and keeps the library list open.
        Assert.Equal(new[] { 2 }, rc.cardDeck1);
        Assert.True(GameObject.Find("卡牌库列表"));
        Host.Click("卡组1");
        Host.Click("卡组列表#0/choose");
        Assert.Empty(rc.cardDeck1);

        Host.Click("卡牌库");
        Host.Click("药水");
        // The filter button leaves only card 201 in the library list.
        Assert.Equal(new[] { 201 }, rc.co.GetComponentsInChildren<CardShow>().Select(c => c.cardid));

        Host.Click("图鉴");
        var shown = rc.co2.GetComponentsInChildren<CardShow>();
        Assert.Equal(new[] { 1, 2, 101, 201 }, shown.Select(c => c.cardid));
        // Card 101 is not owned, so the catalogue shows it at alpha 0.4; owned cards stay fully
        // opaque.
        Assert.Equal(0.4f, shown[2].GetComponent<Image>().color.a);
        Assert.Equal(1f, shown[1].GetComponent<Image>().color.a);
        Host.Drag("图鉴列表#0", 300);
        Assert.True(rc.co2.GetComponentsInChildren<CardShow>().Length > 4);

        Own(201, 201, 201, 1, 201, 201);
        Host.Click("卡组1");
        Host.Click("药水");
        Host.Drag("卡组列表#0", 300);
        // Card 201 is now owned six times; with the filter on, paging the deck list still shows
        // only 201 entries, five of them.
        Assert.Equal(Enumerable.Repeat(201, 5), rc.co1.GetComponentsInChildren<CardShow>().Select(c => c.cardid));
    }

    [Fact]
    public void LockedDungeonAndLevelStayShut()
    {
        NewRun();
        Host.Click("选择关卡");
        var gu = gm.gu;
        Host.Click("下一副本");
        // Dungeon 2 is still locked, so the index stays 0.
        Assert.Equal(0, gu.Fb);
        Host.Click("关卡1-2");
        // A locked level opens no start-battle button and only posts a notice.
        Assert.Null(GameObject.Find("开始战斗"));
        Assert.Equal("关卡未解锁", Notice);

        gu.Fblock[1] = false;
        Host.Click("下一副本");
        // Once its lock is cleared, the next-dungeon button moves the index to 1 and swaps the
        // dungeon panels.
        Assert.Equal(1, gu.Fb);
        Assert.True(GameObject.Find("副本2"));
        Assert.Null(GameObject.Find("副本1"));
        Assert.Equal("熔岩洞窟", Text("副本名"));
    }

    [Fact]
    public void BattleDrawsPlaysCancelsAndEnemyAnswers()
    {
        NewRun();
        Own(301, 901, 101, 101);
        pl.mpold_max = 5;
        pl.mycardstart_num = 4;
        Battle();
        // Set after the battle has started; six entries appear in the enemy's list after the first
        // turn ends.
        GameManager.Enemycs.card_num = 2;
        Assert.Equal(new[] { 101, 301, 901 }, rc.item.Select(c => c.GetComponent<Mycard>().cardID).OrderBy(x => x));
        Assert.Equal(GameManager.GameState.RoundUpdate, gm.gs);
        Assert.Equal("20/20", Text("玩家血量"));

        var card = Hand(301);
        var at = card.transform.localPosition;
        Play(301, 5);
        // A drag of 5 is too short to play, so the card returns to its place and mana stays at 5.
        Assert.Equal(at, card.transform.localPosition);
        Assert.Equal(5, pl.mp);
        Play(301);
        // Card 301 costs 2 mana (5 to 3) and leaves the enemy at 4 hp.
        Assert.Equal((3f, 4f), (pl.mp, GameManager.Enemycs.hp));
        Play(901);
        // Card 901 costs 1 mana (3 to 2) and grants 5 armour.
        Assert.Equal((2f, 5f), (pl.mp, pl.armor));
        Play(101);
        Play(101);
        Assert.Equal(0f, pl.mp);
        // Each 101 costs 1 mana and adds its own state entry, so two plays give two entries.
        Assert.Equal(2, pl.State.Count(s => s.id == 101));
        Assert.Empty(rc.item);
        Assert.Equal(new[] { 301, 901 }, rc.Combatdeck.OrderBy(x => x));

        Host.Click("结束回合");
        Host.Wait(5);
        Assert.Equal(2, rc.item.Count);
        Assert.True(gm.roundstate);
        // Armour drops from 5 to 1 with hp unchanged, and next turn from 1 to 0 with hp 20 to 17:
        // armour takes the enemy's 4 damage first.
        Assert.Equal((20f, 1f), (pl.hp, pl.armor));
        Assert.Equal(6, GameManager.Enemycs.Combatduck.Count);

        // The state object is captured now because its state entry is gone after the next turn.
        var armour = pl.Stateprefabe_obj[pl.State.FindIndex(s => s.id == 901)];
        Host.Click("结束回合");
        Host.Wait(5);
        Assert.Equal((17f, 0f), (pl.hp, pl.armor));
        Assert.DoesNotContain(pl.State, s => s.id == 901);
        // When armour runs out its state entry is removed and its icon deactivated.
        Assert.False(armour.activeSelf);
    }

    [Fact]
    public void WinShowsSettlementDropsUnlocksAndSaves()
    {
        NewRun();
        Own(2, 301);
        var rewards = gm.gu.Gk_Reward[0].Gk_rewards;
        // Every reward gets probability 100 and stock 3, so each drop is certain and its stock can
        // be checked.
        for (int i = 0; i < rewards.Count; i++) rewards[i] = new Guanka_UI.Gk_rewards { cardid = rewards[i].cardid, num = 3, probability = 100 };
        Battle();
        // Removing the save first lets the later check prove the win wrote one.
        File.Delete(Save);
        Play(2);
        Play(301);
        Assert.Equal("胜利", Text("胜负"));
        Assert.Equal("10", Text("经验"));
        Assert.Equal("50", Text("金币"));
        Assert.Equal("等级提升至<color=yellow>Lv2</color>", Text("升级"));
        Assert.Equal("获得一张<color=red>重击</color>卡牌！ | 获得一张<color=red>护盾</color>卡牌！", Host.Show("奖励"));
        Assert.Equal(2, rc.librarys.Single(l => l.cardid == 2).num);
        // Each dropped reward takes one from its stock, 3 to 2.
        Assert.Equal(new[] { 2, 2 }, rewards.Select(r => r.num));
        // The win's 50 gold brings 100 to 150.
        Assert.Equal(150, pl.money);
        Assert.False(gm.gu.Gklock[0].Gklock[1]);
        Assert.True(File.Exists(Save));
        Assert.Empty(rc.item);
        Assert.Empty(pl.State);
        Assert.Equal(gm.Settlementobj.transform.parent.position, gm.Settlementobj.transform.position);

        Advertisement.SetReady(true);
        Host.Click("双倍奖励");
        Advertisement.Finish(ShowResult.Finished);
        // Two finishes for one show still pay once: 150 becomes 200 and card 2 goes from 2 to 3
        // copies.
        Advertisement.Finish(ShowResult.Finished);
        Assert.Equal(200, pl.money);
        Assert.Equal(3, rc.librarys.Single(l => l.cardid == 2).num);
        Assert.Equal("50x2", Text("金币"));
    }

    [Fact]
    public void LossShowsFailureRemainingDeckAndReviveAdRestoresHp()
    {
        NewRun();
        Own(1, 1, 1, 2, 2);
        Battle();
        Host.Click("剩余牌组");
        var shown = GameObject.Find("牌组显示").GetComponentsInChildren<CardShow>().Select(c => c.cardid);
        Assert.Equal(2, rc.Combatdeck.Count);
        // The remaining-deck panel lists exactly the combat deck's cards.
        Assert.Equal(rc.Combatdeck.OrderBy(x => x), shown.OrderBy(x => x));
        Host.Click("关闭牌组");
        Assert.Empty(GameObject.Find("牌组显示").GetComponentsInChildren<CardShow>());
        Host.Click("剩余牌组");
        // Reopening shows two cards again, not four, since closing cleared the panel.
        Assert.Equal(2, GameObject.Find("牌组显示").GetComponentsInChildren<CardShow>().Length);
        pl.hp = 1;
        Host.Click("结束回合");
        Host.Wait(5);
        Assert.Equal("失败", Text("胜负"));
        // One hp against the enemy's attack ends in a loss with hp held at 0.
        Assert.Equal(0, pl.hp);
        Assert.Empty(GameObject.Find("牌组显示").GetComponentsInChildren<CardShow>());

        Host.Click("复活");
        // Without a ready ad, reviving does nothing.
        Assert.Equal(0, pl.hp);
        Advertisement.SetReady(true);
        Host.Click("复活");
        Advertisement.Finish(ShowResult.Finished);
        // A finished revive ad restores full hp and resumes the round.
        Assert.Equal(pl.hp_max, pl.hp);
        Assert.True(gm.roundstate);
        Assert.Equal(GameManager.GameState.RoundUpdate, gm.gs);
    }

    [Fact]
    public void RewardedAdsGrantOnlyWhenFinishedAndOnce()
    {
        NewRun();
        Host.Click("广告金币");
        Assert.Equal(100, pl.money);
        Advertisement.SetReady(true);
        Host.Click("广告金币");
        Assert.Equal(100, pl.money);
        Advertisement.Finish(ShowResult.Skipped);
        Advertisement.Finish(ShowResult.Finished);
        // A skipped show grants nothing, and a further finish without a new show grants nothing
        // either.
        Assert.Equal(100, pl.money);
        Host.Click("广告金币");
        Advertisement.Finish(ShowResult.Finished);
        Advertisement.Finish(ShowResult.Finished);
        // A finished gold ad adds 500 once, even when finished twice.
        Assert.Equal(600, pl.money);
        Host.Click("广告经验");
        Advertisement.Finish(ShowResult.Finished);
        Assert.Equal(8, pl.ex);

        Host.Start(dir);
        var lockList = GameObject.Find("GameManager").GetComponent<GameManager>().Renwulock;
        Advertisement.SetReady(true);
        Host.Click("新游戏");
        Host.Click("角色3");
        Host.Click("确定");
        // The character stays locked until the ad's finished result arrives.
        Assert.False(lockList[2]);
        Advertisement.Finish(ShowResult.Finished);
        Assert.True(lockList[2]);
    }

    [Fact]
    public void WeaponUpgradeNeedsLevelAndMoney()
    {
        NewRun();
        Host.Click("武器升级");
        Assert.Equal("你的等级不足", Notice);
        Assert.Equal(1, info.IteminfoDict[1].itemdamage);
        pl.Lv = 3;
        Host.Click("武器升级");
        // At level 3 the upgrade costs 50, 100 to 50, and raises both card 1 and card 326 to 2
        // damage.
        Assert.Equal(50, pl.money);
        Assert.Equal(2, info.IteminfoDict[1].itemdamage);
        Assert.Equal(2, info.IteminfoDict[326].itemdamage);
        Host.Click("武器升级");
        // The next upgrade needs more than the 50 left, so damage stays at 2.
        Assert.Equal("金币不足", Notice);
        Assert.Equal(50, pl.money);
        Assert.Equal(2, info.IteminfoDict[1].itemdamage);
    }

    [Fact]
    public void VolumeAndCardSpeedFollowSlidersAndComeBackAfterLoad()
    {
        Host.Set("音量", 0.3f);
        Host.Set("出牌速度", 0.4f);
        Assert.Equal(0.3f, info.ase.volume);
        // Volume takes the slider value directly; a card-speed slider of 0.4 gives a speed of 0.8.
        Assert.Equal(0.8f, gm.cardplayspeed);
        NewRun();
        Host.Start(dir);
        Host.Click("读取存档");
        Host.Click("存档项#0");
        // Reloaded values are compared to four decimal places; the slider positions must come back
        // as well as the values they drive.
        Assert.Equal(0.3f, ItemInfo._instance.ase.volume, 4);
        Assert.Equal(0.3f, ItemInfo._instance.sld.value, 4);
        var loaded = GameObject.Find("GameManager").GetComponent<GameManager>();
        Assert.Equal(0.8f, loaded.cardplayspeed, 4);
        Assert.Equal(0.4f, loaded.sld.value, 4);
    }

    [Fact]
    public void NoticeHidesAndDamageNumberFadesBackToPool()
    {
        Xinxi_ui._instance.TextShow("提示");
        Host.Wait(2.4f);
        Assert.True(Xinxi_ui._instance.gameObject.activeSelf);
        Host.Wait(0.2f);
        // The notice is still shown at 2.4 seconds and hidden by 2.6.
        Assert.False(Xinxi_ui._instance.gameObject.activeSelf);

        var lom = ListObjManager._instance;
        var number = lom.numtxtPop();
        number.GetComponent<TextObj>().Show("-3", "red");
        Host.Wait(0.3f);
        Assert.True(number.activeSelf);
        Host.Wait(1f);
        Assert.False(number.activeSelf);
        // The faded number returns to the pool, so the next pop hands back the same object.
        Assert.Same(number, lom.numtxtPop());
    }

    [Fact]
    public void EnemyGifFramesAreDecodedAndAnimate()
    {
        NewRun();
        Battle();
        var image = GameManager.Enemycs.GetComponent<RawImage>();
        var first = (Texture2D)image.texture;
        // Frames are decoded to textures 4 pixels wide.
        Assert.Equal(4, first.width);
        Host.Wait(0.1f);
        var second = (Texture2D)image.texture;
        // After 0.1 seconds the image shows the other frame; which one came first isn't fixed, so
        // both are checked by name.
        Assert.NotSame(first, second);
        Assert.Equal(new[] { "frame0", "frame1" }, new[] { first.name, second.name }.OrderBy(n => n));
        Assert.Equal(1f, first.name == "frame0" ? first.pixels[0].r : second.pixels[0].r);
        Assert.Equal(0f, first.name == "frame1" ? first.pixels[0].r : second.pixels[0].r);
    }

    [Fact]
    public void EndlessResetClearsTowerFields()
    {
        NewRun();
        gm.layer26_num = 5;
        gm.layer26_deck.Add(1);
        gm.layer26_state.Add(new State_num { id = 1, num = 1 });
        Host.Click("重置无尽");
        Host.Click("确定");
        // Confirming the endless reset zeroes the layer count and empties its deck and state
        // lists.
        Assert.Equal(0, gm.layer26_num);
        Assert.Empty(gm.layer26_deck);
        Assert.Empty(gm.layer26_state);
    }
}
