/*
 * Serializable snapshot of player progress: stats and level, the owned card library and deck
 * lists, stage rewards, shop goods ids, unlock and lock flags, and per-floor state for layers 25
 * and 26. Every list and array is created with its field rather than left null, so a fresh Save
 * holds empty lists and zero-filled arrays that can be filled or written as they are.
 */
using static RotateCard;
using System.Collections.Generic;
using UnityEngine;
using static GameManager;
using static Guanka_UI;

[System.Serializable]
public class Save 
{    
    public List<bool> gx = new List<bool>();//共享
    public int playid;//玩家当前可打关卡

    public float money;
    public float delnum;
    public float hp_max;
    public float mp_max;
    public float mp_new;
    public float ex;
    public float ex_max;
    public float speed;
    public int mycard_num;
    public int mycardstart_num;
    public int Lv;
    public float pugong_damage;
    public float Sound_intensity;
    public float cardspeed;
    public int DeckNumup;
    public int DeckNumdown;
    public int layer25_num;
    public int layer26_num;

    public List<PlayDeck> playXinxi = new List<PlayDeck>();//玩家存档的卡牌和卡组的信息
    public List<libraryes> librarys = new List<libraryes>();//卡牌库
    public List<Gk_reward> Gk_reward = new List<Gk_reward> ();//关卡奖励

    //26层阴阳状态保存
    public List<int> layer26_deck = new List<int> ();
    public List<int> layer26_Comdeck = new List<int>();

    //下一位置随机方式
   
    public List<int> liost = new List<int>();

    //怪物信息
    public List<LayerItem> layer26_item1 = new List<LayerItem>();
    
    /// <summary>
    /// Created with capacity 0, which still gives an empty list, not null.
    /// </summary>
    public List<int> cardDeck1 = new List<int>(0);
    public List<int> cardDeck2 = new List<int>(0);
    public List<int> cardDeck3 = new List<int>(0);
    public List<int> cardDeck4 = new List<int>(0);
    
    /// <summary>
    /// Six entries, the same length as the shop's goods_id slot array.
    /// </summary>
    public int[] goods_id = new int[6];
    //副本
    public List<bool> Fblock = new List<bool>();

    //任务奖励
    public List<Gk_lock> Gklock = new List<Gk_lock>();

    //任务开始
    public List<Gk_compler> Gkcompler = new List<Gk_compler>();
    public List<int> State_start = new List<int>();

    //任务25
    public int[] layer25_play = new int[4];
    public int[] layer26_play = new int[4];
    public List<State_num> layer26_state = new List<State_num>();
    public List<LayerState> layer26_Playstate = new List<LayerState>();

     //任务解锁
     public List<bool> Renwulock = new List<bool>();
}
