/*
 * One level button. Fuben gives its dungeon index from its parent's place in Guanka_UI.Gk_cos.
 * Click uses that index with the button's sibling index to read the lock flag, where true means
 * locked: a locked level shows a notice, and an open one is handed to FubenManage.Choose.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一个关卡：奖励id、难度、关卡规则、敌人和胜利奖励
/// </summary>
public class Fuben_Button : MonoBehaviour
{
    #region 变量
    public int id;//Guanka_UI.Gk_Reward中的id
    public int dis;//难度
    public List<int> Gk_State;//关卡规则，4003:禁疗
    public Enemy enemy;
    public int ex;
    public int money;
    public Guanka_UI gu;
    public FubenManage fm;
    #endregion

    #region 方法
    /// <summary>
    /// 副本下标
    /// </summary>
    public int Fuben()
    {
        return gu.Gk_cos.IndexOf(transform.parent.gameObject);
    }

    /// <summary>
    /// 选择关卡，未解锁则不选
    /// </summary>
    public void Click()
    {
        if (gu.Gklock[Fuben()].Gklock[transform.GetSiblingIndex()])
        {
            ItemInfo._instance.Xinxi_ui.GetComponent<Xinxi_ui>().TextShow("关卡未解锁");
            return;
        }
        fm.Choose(this);
    }
    #endregion
}
