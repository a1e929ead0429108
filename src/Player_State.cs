/*
 * Shows one status on a player or enemy. Star clears its counters and labels it from item data,
 * and Num adds to the shown value. Countdown, run through Coroutine_open, counts turns off
 * gm.roundstate until the status expires. Every way out goes through Remove, which relies on the
 * owner's object list and state list staying parallel, index for index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 状态图标：状态名、数值、回合倒计时
/// </summary>
public class Player_State : MonoBehaviour
{
    #region 变量
    public GameManager gm;
    public Enemy em;
    public Player pl;//玩家的状态；敌人的状态为空
    public int id;
    public int roundnum;//存活回合数，0为一直存在
    public int destroy_roundnum;//已经过的回合数
    public Image image;
    public Text name_txt;
    public Text num_txt;
    public int num;
    public float damagecount_enemy;//伤害计数器
    public float mpcount_play;//魔法计数器
    public float mpminuscount_play;//魔法消减计数器
    #endregion

    #region 方法
    /// <summary>
    /// 初始化状态图标，名字取自卡牌信息
    /// </summary>
    public void Star(int id)
    {
        this.id = id;
        num = 0;
        damagecount_enemy = mpcount_play = mpminuscount_play = 0;
        Items item = ItemInfo._instance.GetItemInfoById(id);
        name_txt.text = item == null ? id.ToString() : item.itemname;
        num_txt.text = "";
    }

    public void Num(int n)
    {
        num += n;
        num_txt.text = num.ToString();
        //护盾用完即消失
        if (id == 901 && num <= 0) Remove();
    }

    public void Animshow()
    {
        GetComponent<Animator>().SetTrigger("Show");
    }

    /// <summary>
    /// 开启或关闭回合倒计时
    /// </summary>
    public void Coroutine_open(bool open)
    {
        // Stopping first keeps a repeated call from running two countdowns. A roundnum of 0 means
        // the status never expires, so no countdown starts.
        StopCoroutine("Countdown");
        if (open && roundnum > 0)
        {
            StartCoroutine("Countdown");
        }
    }

    /// <summary>
    /// 玩家的回合每结束一次计一回合，满roundnum回合后状态消失
    /// </summary>
    IEnumerator Countdown()
    {
        while (true)
        {
            while (gm.roundstate) yield return null;
            destroy_roundnum++;
            // A turn counts each time roundstate turns false; with roundnum 2, the status goes at
            // the second such change.
            if (destroy_roundnum >= roundnum) break;
            while (!gm.roundstate) yield return null;
        }
        Remove();
    }

    /// <summary>
    /// 状态消失：移出状态列表，回到状态池
    /// </summary>
    public void Remove()
    {
        // The player's lists are used when pl is set, otherwise the enemy's.
        List<GameObject> objs = pl ? pl.Stateprefabe_obj : em.Stateprefabe_obj;
        List<State_num> states = pl ? pl.State : em.State;
        int i = objs.IndexOf(gameObject);
        objs.RemoveAt(i);
        states.RemoveAt(i);
        ListObjManager._instance.StatePush(gameObject);
    }
    #endregion
}
