/*
 * Runs the card shop: it builds a weighted pool of sellable cards limited by the player's level,
 * fills dd shop slots with pooled card objects and keeps the chosen ids in goods_id.
 * probabilityList_Creat gives each eligible item a score range whose width is target times num,
 * and SetId draws a point in the total to pick an id. StoreUpdate(true) fills an empty shop for
 * free from the saved ids, while StoreUpdate(false) charges 20 money, returns all cards to the
 * pool and rolls new goods. Slot i of goods_id matches the i-th child of cos; a value of -1 shows
 * card 1, and Zhengli pushes such cards back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Steor : MonoBehaviour
{
    public UnityEngine.UI.Text[] goodsmoney_txt=new Text[6];
    public GameObject item;
    public Transform cos;
    public RotateCard rc;
    public int[] goods_id=new int [6];
    public List<int> aa;
    public List<ProbabilityType> probabilityList = new List<ProbabilityType>();
    public Player player;
    public Text MoneyTxt;
    public int dd;//每次创建的数量
    Items iteminfo;
    //战斗塔等级和解锁商店种类的对应
    public int[] pl = new int[10] { 100, 100, 150,300,300,300,500,1000,1000,1000 };

    private float Btntime;

    private void Update()
    {
        // Mirrors the player's money every frame, so refresh costs show at once.
        MoneyTxt.text = player.money.ToString();
    }
    public void probabilityList_Creat()//根据战斗塔等级创建卡池
    {
        //推送概率列表id为关卡所有卡牌，权重target之和加示例数num，满足等级需求的才行！
        int tempscope = 0;

        // Ids 1 to 1000 are probed; the empty catch skips ids missing from IteminfoDict or whose
        // price does not parse.
        for (int i = 1; i <= 1000; i++)
        {
            try
            {
                // An item joins the pool only with nonzero weight, stock left and a price within
                // pl[Clamp(Lv, 0, 10) - 1]: Lv 3 allows prices up to 150, and any level above 10
                // uses the last value, 1000.
                if (ItemInfo._instance.IteminfoDict[i].target != 0 && ItemInfo._instance.IteminfoDict[i].num > 0 && int.Parse(SetMoney(ItemInfo._instance.IteminfoDict[i].id)) <= pl[Mathf.Clamp(player.Lv, 0, 10) - 1])
                {
                    // Ranges are laid end to end: item A with target 2 and num 3 gets 0 to 6, then
                    // item B with target 1 and num 4 gets 6 to 10, for a total weight of 10.
                    probabilityList.Add(new ProbabilityType()
                    {
                        id = i,//通过ＩＤ获得数值
                        scope_min = tempscope,
                        scope_max = tempscope + ItemInfo._instance.IteminfoDict[i].target * ItemInfo._instance.IteminfoDict[i].num
                    });
                    tempscope += ItemInfo._instance.IteminfoDict[i].target * ItemInfo._instance.IteminfoDict[i].num;
                }

            }
            catch { }
        }
        
        // An empty pool shows the sold-out message, and StoreUpdate then stops before creating
        // cards.
        if (probabilityList.Count==0)
        {
            Xinxi_ui._instance.gameObject.SetActive(true);
            Xinxi_ui._instance.text.text = "商品已出售完";
        }
    }
    
    ////刷新商店卡牌
    public void StoreUpdate(bool b)
    {
        // b true is a free fill, and it does nothing when the shop already holds cards.
        if (b&&cos.transform.childCount!=0)
        {
            return;
        }
        // A paid refresh needs at least 20 money.
        if (rc.player.money<20 && !b)
        {
            ItemInfo._instance.Xinxi_ui.SetActive(true);
            ItemInfo._instance.Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "金币不足！";
            return;
        }
        if (!b)
        {
            rc.player.money -= 20;//每次刷新都扣除
        }
        // Returns every card object to the pool; for a paid refresh it also zeroes goods_id, so
        // every slot rolls again.
        DestroyCard(b);
        cos.GetComponent<GridLayoutGroup>().enabled = true;
        // The pool is built only when empty, so it keeps the level cap that applied when it was
        // built.
        if (probabilityList== null||probabilityList.Count == 0)
        {     
            probabilityList_Creat();
        }
        if (probabilityList.Count==0)
        {
            return;
        }
        for (int i = 0; i < dd; i++)
        {
            //取对应卡牌进行生成，不能重复
                GameObject steorobj;//初始化物体
                // Slot i takes the pooled shop object for index i and becomes a display-only card.
                steorobj = rc.Lom.steorPop(i);
                steorobj.GetComponent<Mycard>().enabled = false;//不能拖动进行组合
                steorobj.transform.SetParent(cos, false);//设置父物体
                CardShow cs = steorobj.GetComponent<CardShow>();
                cs.store = true;
                cs.rc = rc;
            //初始状态，启动创建
            if (goods_id[i] == 0)
            {
                // Integer Random.Range excludes its upper bound, so the seed id is 1 to 999; SetId
                // turns it into a weighted pick, and the loop retries until the pick is a real
                // item within the price cap.
                int ss = Random.Range(1, 1000);
                ss = SetId(ss);
                while (ss == 0 || ss == -1||(ss>0&&int.Parse(SetMoney(ss)) > pl[Mathf.Clamp(player.Lv, 0, 10) - 1]))
                {
                    ss = Random.Range(1, 1000);
                    ss = SetId(ss);
                }
                cs.cardid = ss;
                goods_id[i] = ss;
            }
            else if (goods_id[i] == -1)
            {
                cs.cardid = 1;//没钱买，换成硬币
            }
            else
            {
                cs.cardid = goods_id[i];
                //保存下产生的数据，取消时调用
            }

            //显示卡牌
            cs.Show(cs.cardid);
            cs.cardIndex = i;
            // A -1 slot shows a price of 0 through SetMoney.
            goodsmoney_txt[i].text = SetMoney(goods_id[i]);
        }
        ItemInfo._instance.SaveGame();
        //取消刷新归还金钱，不允许点击
        if (goods_id[0] == 0&&!b)
        {
            // If slot 0 still has no goods after a paid refresh, the 20 coins are returned and
            // another refresh is scheduled one second later.
            player.money += 20;
            Invoke("StoreUpdate", 1);
        }
        //调用，没钱的卡牌还回去
        if (b)
        {
            // After a free fill, cards in -1 slots are returned to the pool half a second later.
            Invoke("Zhengli", 0.5f);
        }
        //初始化刷新也有提示音效
        SoundManager._instance.Play("按键1", transform.position, "2D");
    }
    //这里进行回收玩家没买的物体
    public void Zhengli()
    {
        //动态脚本，会出现顺序不协商一致的问题，数量注意
        //只要是提示框，过一会就消失；只要是按键，按下去就无了，无论是return，还是刷新
        for (int i = 0; i < cos.transform.childCount; i++)
        {
            // Child i is checked against goods_id[i], so the child order of cos has to match the
            // slot order.
            if (goods_id[i] == -1)
            {
                rc.Lom.steorPush(cos.transform.GetChild(i).gameObject, cos.transform.GetChild(i).GetComponent<CardShow>().cardIndex);
            }
            // Turning the grid off afterwards leaves the remaining cards where the layout last
            // placed them.
            cos.GetComponent<GridLayoutGroup>().enabled = false;
        }
    }
    //点击销毁所有
    public void DestroyCard(bool clear)
    {
        for (int i = 0; i < cos.transform.childCount; i++)
        {
            // Each object is returned with the slot index it was popped for.
            rc.Lom.steorPush(cos.transform.GetChild(i).gameObject, cos.transform.GetChild(i).GetComponent<CardShow>().cardIndex);
        }
        if (!clear)
        {
            for (int i = 0; i < goods_id.Length; i++)
            {
                goods_id[i] = 0;
            }
        }

    }
    public int SetId(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);

        if (iteminfo==null)
        {
            return -1;
        }
        // Returns -1 for an unknown id and 0 for an item that is free, out of stock or has no
        // weight; StoreUpdate treats both as a failed roll.
        if (int.Parse(iteminfo.itemmoney)==0 || iteminfo.num<=0 || iteminfo.target == 0)
        {
            return 0;
        }
        // Draws 1 up to the total weight: with ranges 0 to 6 and 6 to 10, a point of 7 falls in
        // (6, 10] and returns the second item. The result does not depend on the id passed in, and
        // probabilityList must not be empty here.
        int point = UnityEngine.Random.Range(1, probabilityList[probabilityList.Count - 1].scope_max + 1);
        for (int i = 0; i < probabilityList.Count; i++)
	    {
		    if (point>probabilityList[i].scope_min&&point<=probabilityList[i].scope_max)
	        {
                return probabilityList[i].id;
	        }
        } 
        return 0;
    }
    public string SetMoney(int id)
    {
        // -1 marks a slot that shows card 1, and it is priced at 0.
        if (id == -1)
        {
            return "0";
        }
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        return iteminfo.itemmoney;
    }
}
