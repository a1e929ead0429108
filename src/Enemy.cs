/*
 * Holds an enemy's health, decks and status effects and draws them on the battle UI. Hp_update
 * clamps each change into 0..hp_max, shows a pooled floating number, redraws the bar, then has
 * GameManager check for a result. Statecreat adds one pooled icon per start status, each at count
 * 1, to both Stateprefabe_obj and State, which GameManager.EnemyOver recycles and clears after the
 * battle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 敌人：血量、牌组、状态
/// </summary>
public class Enemy : MonoBehaviour
{
    #region 变量
    public GameManager gm;
    public List<State_num> State = new List<State_num>(); //状态效果
    public List<int> State_Start; //开局状态
    public List<GameObject> Stateprefabe_obj = new List<GameObject>(); //状态预制体
    public float hp;
    public float hp_max;
    public int lv;
    public int handnum;//手牌数量
    public int card_num;//每回合抽卡数量
    public List<int> duck;//牌组
    public List<int> Combatduck;//战斗中的牌组
    public Text hp_txt;
    public Image HphealthBar;
    public Transform State_tr; //状态父物体
    public Transform txtcos; //伤害数值生成位置
    #endregion

    #region 方法
    /// <summary>
    /// 敌人扣血（负数）或回血（正数）
    /// </summary>
    public void Hp_update(float damage, bool player, bool physical = true)
    {
        // Example: hp 5 and damage -8 give 0, not -3, while the floating number still shows -8.
        hp = Mathf.Clamp(hp + damage, 0, hp_max);
        GameObject obj = ListObjManager._instance.numtxtPop();
        obj.transform.SetParent(txtcos, false);
        obj.GetComponent<TextObj>().play = true;
        // Only a positive change counts as healing; a change of zero is shown in red as "0".
        if (damage > 0)
            obj.GetComponent<TextObj>().Show("+" + damage, "green");
        else
            obj.GetComponent<TextObj>().Show(damage.ToString(), "red");
        Stateshow();
        gm.EnemyOver();
    }

    public void Stateshow()
    {
        hp_txt.text = ((int)hp).ToString() + "/" + ((int)hp_max).ToString();
        HphealthBar.fillAmount = hp / hp_max;
    }

    /// <summary>
    /// 开局状态生成，与玩家的状态图标相同
    /// </summary>
    public void Statecreat()
    {
        for (int i = 0; i < State_Start.Count; i++)
        {
            GameObject obj = ListObjManager._instance.StatePop();
            obj.transform.SetParent(State_tr, false);
            Player_State ps = obj.GetComponent<Player_State>();
            ps.gm = gm;
            ps.em = this;
            ps.pl = null;
            ps.roundnum = 0;
            ps.Star(State_Start[i]);
            gm.GetComponent<Player>().cardimg(ps, State_Start[i]);
            ps.Num(1);
            Stateprefabe_obj.Add(obj);
            State.Add(new State_num { id = State_Start[i], num = 1 });
        }
    }
    #endregion
}
