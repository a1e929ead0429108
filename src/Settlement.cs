/*
 * Shows the end-of-battle results panel and grants card drops into the shared card library. Show
 * fills the experience, money and victory texts; on a win it rolls each reward of the matching
 * stage, lowers that reward's remaining count, adds or increments the card in rc.librarys and
 * records the card id in cardid. Showtwo, run after a rewarded ad, adds the displayed money and
 * experience to the player again and grants every recorded card a second time, then clears cardid
 * so those cards are not granted again. SetId turns a card id into its display name.
 */
using static RotateCard;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Settlement : MonoBehaviour
{
    public Animator anim;
    public Text Victory_txt;
    public Text Ex_txt;
    public Text Money_txt;
    public Text Lv_txt;
    public Text Reward_txt;
    public Transform cos;
    public RotateCard rc;
    public Guanka_UI gu;
    public GameObject adsbtn_shenli;
    public GameObject adsbtn_shibai;
    public List<int> cardid;
    Items iteminfo;
    Forindexs.ForIndex fi;
    private void Awake()
    {
        // fi supplies the Chance roll used for every drop, so it has to exist before Show runs.
        fi=new Forindexs.ForIndex();
    }
    //玩家获得的经验与金币
    
    public void Show(float ex, float money,Fuben_Button fb,string victory="胜利",int lv=0)
    {
        
        // The default victory text marks a win: only then is the win sound played and the win-side
        // ad button offered; any other text shows the loss-side button instead.
        if (victory=="胜利")
        {
            SoundManager._instance.Play("胜利", new Vector3(0, 0, 0),"2D");
            adsbtn_shibai.SetActive(false);
            adsbtn_shenli.SetActive(true);
        }
        else
        {
            adsbtn_shibai.SetActive(true);
            adsbtn_shenli.SetActive(false);
        }
        Ex_txt.text = ex.ToString();
        Money_txt.text = money.ToString();
        Victory_txt.text = victory;
        // Starts at 1, so the first child is kept; Destroy is deferred to the end of the frame, so
        // childCount stays fixed during the loop and every later child is removed.
        for(int i = 1; i < Reward_txt.transform.parent.childCount;i++)
        {
            Destroy(Reward_txt.transform.parent.GetChild(i).gameObject);
        }
        Reward_txt.text = "";
        Lv_txt.text = "";//清空子物体和文本信息
        // cardid has to start empty because Showtwo grants again exactly what this call records.
        cardid.Clear();//清空卡牌
        if (victory == "胜利")//战斗胜利掉落卡牌
        {

            // Only the first reward table whose id matches the stage button is used; the break
            // after the inner loop ends the search.
            for (int q = 0; q < gu.Gk_Reward.Count; q++)
            {
                if (gu.Gk_Reward[q].id==fb.id)
                {
                    for(int j = 0; j < gu.Gk_Reward[q].Gk_rewards.Count; j++)
                    {
                        // A reward drops only while stock remains and the chance roll passes; the
                        // probability is scaled by fb.dis + 1, so probability 0.1 with dis 2 is
                        // rolled as 0.3.
                        if (gu.Gk_Reward[q].Gk_rewards[j].num>0 && fi.Chance(gu.Gk_Reward[q].Gk_rewards[j].probability * (fb.dis + 1)))
                        {
                            //获得奖励减少数量，同时判定是否为新卡
                            Guanka_UI.Gk_rewards ss;
                            bool panduan=false;
                            // Takes the first entry with the same card id, lowers its remaining
                            // count by one and stores it back at slot j.
                            ss = gu.Gk_Reward[q].Gk_rewards.Where((c) => c.cardid == gu.Gk_Reward[q].Gk_rewards[j].cardid).FirstOrDefault();
                            ss.num--;
                            gu.Gk_Reward[q].Gk_rewards[j] = ss;
                            //在卡牌库中搜寻是否为新卡牌
                            panduan = true;
                            libraryes temp;
                            // temp starts as the library entry for card 1 and is replaced below
                            // when the dropped card is already owned.
                            temp = rc.librarys.Where((c) => c.cardid == 1).FirstOrDefault();
                            // The reward in slot 0 reuses Reward_txt itself; rewards in later
                            // slots get a cloned line under cos.
                            if (j == 0)
                            {
                                Reward_txt.text = "获得一张<color=red>" + SetId(gu.Gk_Reward[q].Gk_rewards[j].cardid) + "</color>卡牌！";
                            }
                            else
                            {
                                Text txt;
                                txt = Instantiate(Reward_txt);
                                txt.transform.SetParent(cos,false);
                                txt.text = "获得一张<color=red>" + SetId(gu.Gk_Reward[q].Gk_rewards[j].cardid) + "</color>卡牌！";
                            }
                            // panduan stays true only when no library entry has this card id.
                            for(int i = 0; i < rc.librarys.Count; i++)
                            {
                                if (rc.librarys[i].cardid == gu.Gk_Reward[q].Gk_rewards[j].cardid)//有卡
                                {
                                    temp = rc.librarys.Where((c) => c.cardid == gu.Gk_Reward[q].Gk_rewards[j].cardid).FirstOrDefault();
                                    panduan = false;
                                    break;
                                }
                            }
                            // Recorded so Showtwo can grant the same cards again.
                            cardid.Add(gu.Gk_Reward[q].Gk_rewards[j].cardid);
                            // A new card enters the library with num and ducknum both set to 1.
                            if (panduan)//无卡
                            {
                                rc.librarys.Add(new libraryes()
                                {
                                    cardid = gu.Gk_Reward[q].Gk_rewards[j].cardid,
                                    num = 1,
                                    ducknum = 1,
                                });
                            }
                            else//有卡
                            {
                                // Both counters grow by one, and the updated entry is then written
                                // over the first library slot holding the same card id.
                                temp.num++;
                                temp.ducknum++;
                                for (int i = 0; i < rc.librarys.Count; i++)
                                {
                                    if (rc.librarys[i].cardid == temp.cardid)
                                    {
                                        rc.librarys[i] = temp;//修改卡牌库，赋值
                                        break;
                                    }
                                }
                            }


                        }
                    }
                    break;
                }
            }

        }
        // A positive lv shows the level-up line; the default 0 leaves that text empty.
        if (lv > 0)
        {
            Lv_txt.text = "等级提升至<color=yellow>Lv" + lv + "</color>";
        }
    }
    //双倍奖励
    public void Showtwo()
    {
        // Parses the amounts that Show put in the texts and adds them to the player a second time.
        rc.player.money += int.Parse(Money_txt.text);
        rc.player.ex += int.Parse(Ex_txt.text);
        // The text only previews Lv + 1; Stateshow is then called to refresh the player's state.
        if (rc.player.ex>rc.player.ex_max)
        {
            Lv_txt.text = "等级提升至<color=yellow>Lv"+(rc.player.Lv+1)+"!</color>";
        }
        rc.player.Stateshow();
        Ex_txt.text = Ex_txt.text + "x2";
        Money_txt.text = Money_txt.text + "x2";
        // Hiding the win-side ad button keeps the bonus from being requested again from this
        // panel.
        adsbtn_shenli.SetActive(false);
        // With no recorded drops, only money and experience are doubled.
        if (cardid.Count==0)
        {
            return;
        }
        libraryes temp;
        temp = rc.librarys.Where((c) => c.cardid == 1).FirstOrDefault();
        bool panduan=true;
        // Each recorded card goes through the same owned-or-new check as in Show, then gets its
        // own reward line under cos.
        for (int j=0;j<cardid.Count;j++)
        {
            panduan = true;
            for (int i = 0; i < rc.librarys.Count; i++)
            {
                if (rc.librarys[i].cardid == cardid[j])//有卡
                {
                    temp = rc.librarys.Where((c) => c.cardid == cardid[j]).FirstOrDefault();
                    panduan = false;
                    break;
                }
            }
            if (panduan)//无卡
            {
                rc.librarys.Add(new libraryes()
                {
                    cardid = cardid[j],
                    num = 1,
                    ducknum = 1,
                }) ;
            }
            else//有卡
            {
                temp.num++;
                temp.ducknum++;
                for (int i = 0; i < rc.librarys.Count; i++)
                {
                    if (rc.librarys[i].cardid == cardid[j])
                    {
                        rc.librarys[i] = temp;//修改卡牌库，赋值
                        break;
                    }
                }
            }
            Text txt;
            txt = Instantiate(Reward_txt);
            txt.transform.SetParent(cos, false);
            txt.text = "获得一张<color=red>" + SetId(cardid[j]) + "</color>卡牌！";
        }
        cardid.Clear();//清楚卡牌ｉｄ
    }
    public string SetId(int id)
    {
        // Returns the item's display name, or an empty string when ItemInfo has no item for this
        // id.
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null)
        {
            return "";
        }
        return iteminfo.itemname;
    }
}
