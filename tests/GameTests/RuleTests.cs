/*
 * Drives a fresh run through the shared test host and checks combat, healing, mana, levelling,
 * state stacking, shop pool, rewards, drawing and saving by exact numbers, so a change in step
 * order or rounding fails an assertion. Most tests call NewRun, optionally Own cards, then Battle
 * before calling state and hp methods. Tests that restart Host and load slot 0 reread components
 * from the GameManager object, so later calls reach the restarted game rather than the objects
 * held before.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>The rules that play rests on, each checked where a fault would change the result.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Evaluated on each access, so it follows whatever GameManager.Enemycs holds after a restart
    /// or a new battle.
    /// </summary>
    Enemy enemy => GameManager.Enemycs;

    /// <summary>A battle on level 1-1 (its enemy holds state 141), the player at 20/20.</summary>
    void InBattle(params int[] deck)
    {
        NewRun();
        // An empty argument list gives three copies of card 1, so tests that pass nothing still
        // have a deck to draw from.
        Own(deck.Length == 0 ? new[] { 1, 1, 1 } : deck);
        Battle();
    }

    [Fact]
    public void HitOrderDoublesThenEnemyMultipliersThenFlatReductions()
    {
        InBattle();
        pl.Stateperfab_creat(2015, 1);
        enemy.State.Add(new State_num { id = 143 });
        pl.Stateperfab_creat(2008, 3);
        // From 20 hp a hit of 2 with these states costs 7; the next call, identical but with a
        // third false argument, costs only 2.
        pl.Hp_update(-2, false);
        Assert.Equal(13, pl.hp);
        pl.Hp_update(-2, false, false);
        Assert.Equal(11, pl.hp);
        // State 414 cuts the next such hit to 1, from 11 to 10.
        pl.Stateperfab_creat(414, 1);
        pl.Hp_update(-2, false, false);
        Assert.Equal(10, pl.hp);
        // With state 2010 on the enemy the hit still costs 1, and the enemy's hp is checked at 8
        // afterwards.
        enemy.State.Add(new State_num { id = 2010 });
        pl.Hp_update(-2, false, false);
        Assert.Equal((9f, 8f), (pl.hp, enemy.hp));

        // A larger 2008 stack brings a hit of 2 to no loss: hp stays at 9 and does not rise, so
        // reductions stop at zero.
        pl.Stateperfab_creat(2008, 20);
        pl.Hp_update(-2, false);
        Assert.Equal(9, pl.hp);
    }

    [Fact]
    public void ArmourTakesOnlyPhysicalHitsAndPassesTheRestToHp()
    {
        InBattle();
        // With 5 armor, a hit of 2 comes off armor alone (5 to 2, hp 20); with the third argument
        // false it skips armor and takes 3 from hp; a hit of 4 then empties the 2 armor and still
        // takes 3.
        pl.Stateperfab_creat(901, 5);
        pl.Hp_update(-2, false);
        Assert.Equal((2f, 20f), (pl.armor, pl.hp));
        pl.Hp_update(-2, false, false);
        Assert.Equal((2f, 17f), (pl.armor, pl.hp));
        pl.Hp_update(-4, false);
        Assert.Equal((0f, 14f), (pl.armor, pl.hp));
        // A hit above the remaining hp leaves hp at 0, not negative, and the result text then
        // reads 失败.
        pl.Hp_update(-30, false);
        Assert.Equal(0, pl.hp);
        Assert.Equal("失败", Text("胜负"));
    }

    [Fact]
    public void State312CancelsAndDodgeSkipsSomeHits()
    {
        InBattle();
        // State 312 makes a hit of 5 cost nothing.
        pl.Stateperfab_creat(312, 1);
        pl.Hp_update(-5, false);
        Assert.Equal(20, pl.hp);

        // The state list and its icon objects are cleared together, keeping the index match
        // between them.
        pl.State.Clear();
        pl.Stateprefabe_obj.Clear();
        // A large hp keeps forty hits of 1 from ending the battle, so every pass can test for a
        // dodge.
        pl.hp_max = pl.hp = 1000;
        pl.Stateperfab_creat(112, 1);
        int dodged = 0;
        for (int i = 0; i < 40; i++)
        {
            float hp = pl.hp;
            pl.Hp_update(-1, false);
            if (pl.hp == hp) dodged++;
        }
        // Dodging is random, so only the count of passes with unchanged hp is bounded, between 1
        // and 12 of 40.
        Assert.InRange(dodged, 1, 12);
    }

    [Fact]
    public void HealingBlockedBy126AndLevelRule4003AndOverflowBecomesArmourWith142()
    {
        InBattle();
        pl.hp = 10;
        // State 126 blocks a heal of 5 at hp 10.
        pl.Stateperfab_creat(126, 1);
        pl.Hp_update(5, true);
        Assert.Equal(10, pl.hp);

        pl.State.Clear();
        pl.Stateprefabe_obj.Clear();
        // Rule 4003 in the level's list blocks healing the same way; the list is cleared after so
        // the last heal can land.
        gm.fbs.Gk_State.Add(4003);
        pl.Hp_update(5, true);
        Assert.Equal(10, pl.hp);
        gm.fbs.Gk_State.Clear();

        // With state 142, a heal of 5 at 18 of 20 fills hp to 20 and the 3 left over becomes
        // armor.
        pl.Stateperfab_creat(142, 1);
        pl.hp = 18;
        pl.Hp_update(5, true);
        Assert.Equal((20f, 3f), (pl.hp, pl.armor));
    }

    [Fact]
    public void ManaBreaksCancelALossButNeverGiveMana()
    {
        InBattle();
        pl.Stateperfab_creat(418, 2);
        pl.Stateperfab_creat(117, 1);
        // With 418 at 2 and 117 at 1, mp reads 3 after a loss of 1 and 2 after a loss of 3, and
        // 117's icon counter reads 1.
        pl.Mp_update(-1);
        Assert.Equal(3, pl.mp);
        pl.Mp_update(-3);
        Assert.Equal(2, pl.mp);
        Assert.Equal(1, pl.Stateprefabe_obj[pl.State.FindIndex(s => s.id == 117)].GetComponent<Player_State>().mpminuscount_play);
        // A gain of 5 then brings mp only to 3.
        pl.Mp_update(5);
        Assert.Equal(3, pl.mp);
    }

    [Fact]
    public void ExperienceRaisesSeveralLevelsInOneCall()
    {
        NewRun();
        float hpBase = pl.hpold_max;
        int start = pl.mycardstart_num, draw = pl.mycard_num;
        pl.ex = 35;
        // 35 experience in one Stateshow call ends at Lv 3 with 5 left of 40, hpold_max up by 10
        // and both card counts up by 1.
        pl.Stateshow();
        Assert.Equal((3, 5f, 40f), (pl.Lv, pl.ex, pl.ex_max));
        Assert.Equal(hpBase + 10, pl.hpold_max);
        Assert.Equal((start + 1, draw + 1), (pl.mycardstart_num, pl.mycard_num));
    }

    [Fact]
    public void StackableStatesAddUpOthersRepeat()
    {
        InBattle();
        int before = pl.State.Count;
        pl.Stateperfab_creat(901, 3);
        // Creating 901 with 3 then 5 merges into one entry of 8, and armor and the icon text
        // follow it.
        pl.Stateperfab_creat(901, 5);
        Assert.Equal(8, pl.State.Single(s => s.id == 901).num);
        Assert.Equal(8, pl.armor);
        // Icons are found at the state's index in Stateprefabe_obj, so the two lists must stay
        // parallel.
        var icon = pl.Stateprefabe_obj[pl.State.FindIndex(s => s.id == 901)].GetComponent<Player_State>();
        Assert.Equal("8", icon.num_txt.text);
        Assert.Equal("护盾", icon.name_txt.text);
        pl.Stateperfab_creat(2001, 1);
        pl.Stateperfab_creat(2001, 1);
        // 2001 made twice adds two entries rather than merging, so with the single 901 entry the
        // list grows by 3.
        Assert.Equal(before + 3, pl.State.Count);
        Assert.Equal(pl.State.Count, pl.Stateprefabe_obj.Count);
    }

    [Fact]
    public void ShopPoolIsWeightedByTargetTimesStockUnderThePriceCap()
    {
        NewRun();
        var steor = rc.steor;
        // At 150 item 2 stays out of the pool at the starting level, yet enters once Lv is 3.
        info.IteminfoDict[2].itemmoney = "150";
        steor.probabilityList_Creat();
        var pool = steor.probabilityList;
        Assert.DoesNotContain(pool, p => p.id == 2 || p.id == 326);
        for (int i = 0; i < pool.Count; i++)
        {
            var item = info.IteminfoDict[pool[i].id];
            Assert.Equal(item.target * item.num, pool[i].scope_max - pool[i].scope_min);
            // Each range is target times num wide and ranges sit end to end from 0; target 2 and
            // num 3 after a range ending at 10 gives 10 to 16.
            Assert.Equal(i == 0 ? 0 : pool[i - 1].scope_max, pool[i].scope_min);
        }
        // Fifty SetId(1) draws all return ids present in the pool.
        Assert.All(Enumerable.Range(0, 50).Select(_ => steor.SetId(1)), id => Assert.Contains(pool, p => p.id == id));

        pool.Clear();
        pl.Lv = 3;
        steor.probabilityList_Creat();
        Assert.Contains(pool, p => p.id == 2);
    }

    [Fact]
    public void DropsNeedStockAndAddOrCountCardsAndShowtwoGrantsThemAgain()
    {
        InBattle(2);
        var fb = gm.gu.Gk_cos[0].transform.GetChild(0).GetComponent<Fuben_Button>();
        var rewards = gm.gu.Gk_Reward[0].Gk_rewards;
        rewards[0] = new Guanka_UI.Gk_rewards { cardid = 2, num = 1, probability = 100 };
        // Reward 0 drops card 2 at full chance with one in stock; reward 1 has no stock, so it
        // gives nothing.
        rewards[1] = new Guanka_UI.Gk_rewards { cardid = 901, num = 0, probability = 100 };
        var st = gm.Settlementobj.GetComponent<Settlement>();
        // A lost result grants nothing.
        st.Show(0, 0, fb, "失败");
        Assert.Empty(st.cardid);
        st.Show(8, 20, fb);
        Assert.Equal(new[] { 2 }, st.cardid);
        Assert.Equal(0, rewards[0].num);
        // The deck already held one card 2, so its library entry reads num 2 and ducknum 1 after
        // the win.
        Assert.Equal((2, 1), rc.librarys.Where(l => l.cardid == 2).Select(l => (l.num, l.ducknum)).Single());
        Assert.DoesNotContain(rc.librarys, l => l.cardid == 901);
        // With stock now 0 the next win grants nothing.
        st.Show(8, 20, fb);
        Assert.Empty(st.cardid);

        st.Show(8, 20, fb);
        rewards[0] = new Guanka_UI.Gk_rewards { cardid = 301, num = 1, probability = 100 };
        st.Show(8, 20, fb);
        pl.ex = 5;
        // After one more win and a stocked reward of 301, Showtwo leaves money 120, ex 3 from 5 at
        // Lv 2, and card 301 at num 2 and ducknum 2.
        st.Showtwo();
        Assert.Equal((120f, 3f, 2), (pl.money, pl.ex, pl.Lv));
        Assert.Equal("等级提升至<color=yellow>Lv2!</color>", st.Lv_txt.text);
        Assert.Equal((2, 2), rc.librarys.Where(l => l.cardid == 301).Select(l => (l.num, l.ducknum)).Single());
        Assert.Empty(st.cardid);
    }

    [Fact]
    public void DrawsStackDuplicatesAndStopAtAnEmptyDeck()
    {
        InBattle(1, 1, 1, 1);
        // Four copies of card 1 become one hand object with cardnum 3, leaving one 1 in the combat
        // deck.
        var card = Assert.Single(rc.item).GetComponent<Mycard>();
        Assert.Equal(3, card.cardnum);
        Assert.Equal(new[] { 1 }, rc.Combatdeck);
        Assert.Equal(GameManager.GameState.RoundUpdate, gm.gs);
        Assert.Equal(1, card.cardState);

        Host.Start(dir);
        var main = GameObject.Find("GameManager");
        // gm and rc are reread after the restart so later calls reach the new game.
        rc = main.GetComponent<RotateCard>();
        gm = main.GetComponent<GameManager>();
        Host.Click("读取存档");
        Host.Click("存档项#0");
        rc.cardDeck1.Clear();
        Own(2);
        Battle();
        Assert.Single(rc.item);
        // An emptied deck plus one card 2 gives a single hand card, then drawing stops with length
        // and combat deck at 0 while the state still reaches RoundUpdate.
        Assert.Equal((0, 0), (rc.length, rc.Combatdeck.Count));
        Assert.Equal(GameManager.GameState.RoundUpdate, gm.gs);
    }

    [Fact]
    public void SaveAndLoadRoundTripTheRun()
    {
        NewRun();
        Own(2, 901);
        var gu = gm.gu;
        gu.Gklock[0].Gklock[1] = false;
        gu.Fblock[1] = false;
        gu.Gk_Reward[1].Gk_rewards[0] = new Guanka_UI.Gk_rewards { cardid = 301, num = 1, probability = 30 };
        pl.Lv = 4;
        pl.ex = 7;
        pl.hpold_max = 33;
        info.IteminfoDict[1].itemdamage = 3;
        gm.layer26_num = 2;
        gm.layer26_deck.Add(5);
        gm.layer26_state.Add(new State_num { id = 9, num = 2 });
        gm.Renwulock[4] = true;
        Host.Click("保存");

        // Restarting before the load means every asserted value must come from the save file.
        Host.Start(dir);
        Host.Click("读取存档");
        Host.Click("存档项#0");
        var main = GameObject.Find("GameManager");
        var p = main.GetComponent<Player>();
        var g = main.GetComponent<GameManager>();
        Assert.Equal((4, 7f, 33f, 1), (p.Lv, p.ex, p.hpold_max, p.id));
        Assert.Equal(new[] { 2001, 2002 }, p.State_Start);
        Assert.False(g.gu.Gklock[0].Gklock[1]);
        Assert.False(g.gu.Fblock[1]);
        Assert.Equal(1, g.gu.Gk_Reward[1].Gk_rewards[0].num);
        // Entry 326 also reads 3 after load though only entry 1 was changed.
        Assert.Equal((3f, 3f), (ItemInfo._instance.IteminfoDict[1].itemdamage, ItemInfo._instance.IteminfoDict[326].itemdamage));
        Assert.Equal((2, 5, 9), (g.layer26_num, g.layer26_deck.Single(), g.layer26_state.Single().id));
        Assert.True(g.Renwulock[4]);
        Assert.Equal(new[] { 2, 901 }, main.GetComponent<RotateCard>().cardDeck1);
    }

    [Fact]
    public void OlderSaveWithFewerStagesAndLocksAndExtraDeckCopiesLoads()
    {
        NewRun();
        Own(2, 2, 301);
        Host.Click("保存");
        var bf = new BinaryFormatter();
        global::Save save;
        using (var f = File.OpenRead(Save)) save = (global::Save)bf.Deserialize(f);
        // The file is edited to drop a Renwulock entry and the last stage reward, swap stage 0's
        // rewards and list four copies of card 2.
        save.Renwulock.RemoveAt(8);
        save.Gk_reward.RemoveAt(save.Gk_reward.Count - 1);
        save.Gk_reward[0].Gk_rewards[0] = new Guanka_UI.Gk_rewards { cardid = 901, num = 1, probability = 30 };
        save.Gk_reward[0].Gk_rewards[1] = new Guanka_UI.Gk_rewards { cardid = 2, num = 2, probability = 30 };
        save.cardDeck1 = new List<int> { 2, 301, 2, 2, 2 };
        using (var f = File.Create(Save)) bf.Serialize(f, save);

        Host.Start(dir);
        Host.Click("读取存档");
        Host.Click("存档项#0");
        var main = GameObject.Find("GameManager");
        // The load returns stage 0's rewards as card 2 then 901.
        Assert.Equal(new[] { (2, 2), (901, 1) }, main.GetComponent<GameManager>().gu.Gk_Reward[0].Gk_rewards.Select(r => (r.cardid, r.num)));
        // Own gave two copies of card 2, and the loaded deck keeps only those two, after 301, not
        // the four in the file.
        Assert.Equal(new[] { 301, 2, 2 }, main.GetComponent<RotateCard>().cardDeck1);
    }
}
