/*
 * Runs a battle as a chain of callbacks between player and enemy turns. GameStart resets both
 * sides and has RotateCard deal the opening hand, and roundEnd deals the next one. On the enemy
 * turn, cards are played one at a time: each enemy card's roundMediation calls Enemyplay again
 * until item_enemy is empty, and then roundAwake gives the turn back. Enemy.Hp_update calls
 * EnemyOver after each change, and the over flag keeps a result from being paid or cleaned up
 * twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗流程：开局、回合、卡牌结算、胜负
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        GameStart,//抽牌中
        RoundUpdate,//出牌中
        RoundEnd,
        RoundMediation//卡牌结算中
    }
    [Serializable]
    public class LayerItem
    {
    }
    [Serializable]
    public class LayerState
    {
    }

    #region 变量
    /// <summary>
    /// Static and shared: GameStart hides the previous enemy before replacing it, so only the
    /// current level's enemy object is active.
    /// </summary>
    public static Enemy Enemycs;
    public GameState gs;
    public bool roundstate;//true:玩家回合
    public float cardplayspeed = 0.5f;
    public Slider sld;//出牌速度
    public List<bool> Renwulock;//角色解锁
    public GameObject Settlementobj;
    public Fuben_Button fbs;//当前关卡
    public Guanka_UI gu;
    #region 选牌
    public GameObject[] xuanzeCard = new GameObject[0];
    public int xuanzeNum;
    public List<int> xuanzeCardList = new List<int>();
    #endregion
    #region 无尽
    public int layer25_num;
    public int layer26_num;
    public int[] layer25_play = new int[4];
    public int[] layer26_play = new int[4];
    public List<State_num> layer26_state = new List<State_num>();
    public List<LayerState> layer26_Playstate = new List<LayerState>();
    public List<int> layer26_deck = new List<int>();
    public List<int> layer26_Comdeck = new List<int>();
    public List<LayerItem> layer26_item = new List<LayerItem>();
    #endregion
    RotateCard rc;
    Player player;
    CanvasManager cm;
    /// <summary>
    /// Set once EnemyOver settles a battle; GameStart and roundAwake clear it.
    /// </summary>
    bool over;//本场战斗已结束
    #endregion

    #region 事件
    void Awake()
    {
        rc = GetComponent<RotateCard>();
        player = GetComponent<Player>();
        cm = GetComponent<CanvasManager>();
    }

    void Start()
    {
        // Slider 0.0–1.0 maps to 0–2; GameScene's starting value of 0.25 gives 0.5, the same as
        // the default, which stays in force until the slider first changes.
        sld.onValueChanged.AddListener(v => cardplayspeed = v * 2);
    }

    void Update()
    {
        //拖动的卡牌跟随鼠标
        if (Player.cardobj)
        {
            // Runs every frame, so a dragged card keeps to the pointer until Player.cardobj is
            // cleared, as EnemyOver does.
            Player.cardobj.transform.position = Input.mousePosition;
        }
    }
    #endregion

    #region 方法
    /// <summary>
    /// 开始关卡战斗
    /// </summary>
    public void GameStart(Fuben_Button fb)
    {
        fbs = fb;
        over = false;
        // Null on the first battle, so nothing is hidden then.
        if (Enemycs) Enemycs.gameObject.SetActive(false);
        Enemycs = player.Enemycs = fb.enemy;
        cm.ButtonUp(4);
        Enemycs.gameObject.SetActive(true);
        Settlementobj.transform.position = cm.RightTo_UI.position;
        // A copy, so cards drawn or removed in battle never touch the enemy's template deck; every
        // battle starts from the full list.
        Enemycs.Combatduck = new List<int>(Enemycs.duck);
        Enemycs.hp = Enemycs.hp_max;
        Enemycs.handnum = 0;
        Enemycs.Statecreat();
        Enemycs.Stateshow();
        roundstate = true;
        // Maxima go back to the stored base values before hp and mp are refilled to them.
        player.hp_max = player.hpold_max;
        player.mp_max = player.mpold_max;
        player.hp = player.hp_max;
        player.mp = player.mp_max;
        player.Statecreat();
        player.Stateshow();
        // The player's deck is copied for the same reason as the enemy's.
        rc.Combatdeck = new List<int>(rc.deck);
        rc.cindex = 0;
        gs = GameState.GameStart;
        // The opening deal uses mycardstart_num (3 in GameScene), where roundEnd uses mycard_num
        // (2).
        rc.length = player.mycardstart_num;
        rc.cardstate = true;
        rc.OnComplete();
    }

    /// <summary>
    /// 玩家回合：可以出牌
    /// </summary>
    public void roundAwake()
    {
        over = false;
        roundstate = true;
        gs = GameState.RoundUpdate;
        rc.cardShow(1);
    }

    /// <summary>
    /// 结束回合：玩家抽下一回合的牌，然后敌人回合
    /// </summary>
    public void roundEnd()
    {
        // Ignores a second press and any press while a card is being settled, because gs is then
        // GameStart or RoundMediation.
        if (!roundstate || gs != GameState.RoundUpdate) return;
        roundstate = false;
        gs = GameState.GameStart;
        rc.length = player.mycard_num;
        rc.OnComplete();
    }

    /// <summary>
    /// 敌人回合：抽牌并打出第一张
    /// </summary>
    public void EnemyroundAwake()
    {
        gs = GameState.RoundUpdate;
        rc.Enemylength = Enemycs.card_num;
        rc.EnemyCardCreat();
        Enemyplay();
    }

    /// <summary>
    /// 敌人打出下一张牌，没有牌则回到玩家回合
    /// </summary>
    void Enemyplay()
    {
        // Only the first card is played here; the next one is played when this card's
        // roundMediation calls Enemyplay again.
        if (rc.item_enemy.Count > 0)
        {
            rc.item_enemy[0].GetComponent<Mycard>().enemy_card();
        }
        else
        {
            roundAwake();
        }
    }

    /// <summary>
    /// 卡牌结算
    /// </summary>
    public void roundMediation(Mycard card)
    {
        // Example: target 3 with cardtype 3 hits both sides as non-physical; target 1 hits only
        // the opponent and target 2 only the owner.
        bool physical = card.cardtype != 3;
        bool enemy = card.target == 1 || card.target == 3;
        bool self = card.target == 2 || card.target == 3;
        //未被移除的卡牌回到出牌方的牌堆
        if ((card.remove == 0 || card.remove == 2) && !card.copy) (card.Play ? rc.Combatdeck : Enemycs.Combatduck).Add(card.cardID);
        if (card.Play)
        {
            // The mana cost is taken even if the card has no target.
            player.Mp_update(-card.magic);
            if (enemy) Enemycs.Hp_update(-card.damage, true, physical);
            if (self)
            {
                // Type 2 heals by card.damage; types 9, 1 and 4 add a status whose count is
                // card.damage, with 9 always using status 901 and 1 or 4 using the card's own id.
                if (card.cardtype == 2) player.Hp_update(card.damage, true);
                else if (card.cardtype == 9) player.Stateperfab_creat(901, (int)card.damage);
                else if (card.cardtype == 1 || card.cardtype == 4) player.Stateperfab_creat(card.cardID, (int)card.damage);
            }
            StartCoroutine(RoundResume(card));
        }
        else
        {
            // Enemy cards only damage the player or heal the enemy; status cards of the enemy
            // change nothing here.
            if (enemy) player.Hp_update(-card.damage, false, physical);
            if (self && card.cardtype == 2) Enemycs.Hp_update(card.damage, false);
            // A hit may have ended the battle through EnemyOver, so the enemy stops playing once
            // over is set.
            if (!over) Enemyplay();
        }
    }

    /// <summary>
    /// 打出的卡牌消失完毕后回到出牌中，点亮手牌（叠放的其余卡牌也可再出）
    /// </summary>
    IEnumerator RoundResume(Mycard card)
    {
        // The do-while always waits at least one frame, then until the card leaves state 22 or is
        // deactivated, before the hand is lit again.
        do yield return null;
        while (card.cardState == 22 && card.gameObject.activeSelf);
        gs = GameState.RoundUpdate;
        rc.cardShow(1);
    }

    /// <summary>
    /// 胜负判定，每次血量变化后调用
    /// </summary>
    public void EnemyOver()
    {
        if (over) return;
        Settlement st = Settlementobj.GetComponent<Settlement>();
        // The enemy is checked first, so when both reach 0 in one exchange the battle counts as a
        // win.
        if (Enemycs.hp <= 0)
        {
            // Lv is read before the rewards are added: if it rose, Settlement gets the new level,
            // otherwise 0.
            int lv = player.Lv;
            player.ex += fbs.ex;
            player.money += fbs.money;
            player.Stateshow();
            st.Show(fbs.ex, fbs.money, fbs, "胜利", player.Lv > lv ? player.Lv : 0);
            //解锁下一关，最后一关解锁下一副本
            int fb = fbs.Fuben(), gk = fbs.transform.GetSiblingIndex();
            // Example with GameScene's data: winning level 0 of dungeon 0 opens level 1; winning
            // level 1, its last, opens dungeon 1 instead. Winning the last level of the last
            // dungeon unlocks nothing.
            if (gk + 1 < gu.Gklock[fb].Gklock.Count) gu.Gklock[fb].Gklock[gk + 1] = false;
            else if (fb + 1 < gu.Fblock.Count) gu.Fblock[fb + 1] = false;
            gu.Gkup(0);
            ItemInfo._instance.SaveGame();
        }
        else if (player.hp <= 0)
        {
            st.Show(0, 0, fbs, "失败");
        }
        else return;
        over = true;
        cm.UIMove(Settlementobj, Settlementobj.transform.parent.position);
        cm.DeckshowClose();
        //回收卡牌和状态
        Player.cardobj = null;
        // Tweens are stopped first so that pooled cards are not moved by a running iTween after
        // they are handed back.
        foreach (GameObject card in rc.item) { iTween.Stop(card); rc.Lom.Push(card, true); }
        foreach (GameObject card in rc.item_enemy) { iTween.Stop(card); rc.Lom.Push(card, false); }
        rc.item.Clear();
        rc.item_enemy.Clear();
        rc.mycardnum();
        Enemycs.handnum = 0;
        foreach (GameObject obj in player.Stateprefabe_obj) rc.Lom.StatePush(obj);
        foreach (GameObject obj in Enemycs.Stateprefabe_obj) rc.Lom.StatePush(obj);
        player.Stateprefabe_obj.Clear();
        player.State.Clear();
        Enemycs.Stateprefabe_obj.Clear();
        Enemycs.State.Clear();
        // Per-battle values are cleared so that the next GameStart starts from zero.
        player.armor = player.breaks = player.mp_breaks = player.Wbreaks = 0;
    }
    #endregion
}
