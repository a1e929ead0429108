/*
 * Shows one card in the shop, library, deck or collection lists. Show fills it through Mycard and
 * copies its price. Click points RotateCard.cs at this card and rewires the shared info panel's
 * buy and delete buttons to it. Choose moves one copy between the library entry at cardIndex and
 * the current deck.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 商店、卡牌库、卡组和图鉴里的卡牌显示；点击打开卡牌信息
/// </summary>
public class CardShow : MonoBehaviour
{
    #region 变量
    public bool store;//是否为商店卡牌
    public RotateCard rc;
    public int cardid;
    public int cardIndex;
    public bool choose_state;//true:卡牌库(可加入卡组),false:卡组(可移出)
    public GameObject Card_show;
    public GameObject Cardnum_img;
    public Text Cardnum_txt;
    public GameObject choose;//选择按钮
    public float money;
    #endregion

    #region 方法
    /// <summary>
    /// 显示卡牌信息和价格，与手牌相同
    /// </summary>
    public void Show(int id)
    {
        cardid = id;
        Mycard mc = GetComponent<Mycard>();
        mc.rc = rc;
        mc.Initialize(id);
        money = mc.money;
    }

    /// <summary>
    /// 显示还可以放入当前卡组的数量
    /// </summary>
    public void CardNumUpdate()
    {
        Cardnum_txt.text = rc.librarys[cardIndex].ducknum.ToString();
    }

    public void chooseAct(bool act)
    {
        choose.SetActive(act);
    }

    /// <summary>
    /// 点击卡牌：打开卡牌信息，商店可购买，卡牌库可删除
    /// </summary>
    public void Click()
    {
        if (!enabled) return;
        rc.cs = this;
        Card_show.SetActive(true);
        // Card_show's children are indexed in GameScene's build order: 1 is the description, 2 the
        // buy button and 3 the delete button.
        Card_show.transform.GetChild(1).GetComponent<Text>().text = GetComponent<Mycard>().cardbase.text;
        Bind(2, store, Buy);
        Bind(3, !store && choose_state, Delete);
    }

    void Bind(int child, bool show, UnityAction action)
    {
        GameObject btn = Card_show.transform.GetChild(child).gameObject;
        btn.SetActive(show);
        // Every card shares the one panel, so old listeners are cleared first; otherwise a single
        // press would also act for each card clicked before.
        btn.GetComponent<Button>().onClick.RemoveAllListeners();
        btn.GetComponent<Button>().onClick.AddListener(action);
    }

    public void Buy()
    {
        rc.SelectBoxShow(0, "确定花费" + money + "金币购买" + GetComponent<Mycard>().cardname.text + "么？");
    }

    public void Delete()
    {
        rc.SelectBoxShow(1, "确定删除所有" + GetComponent<Mycard>().cardname.text + "么？");
    }

    /// <summary>
    /// 卡牌库：放入一张到选择的卡组；卡组：移出
    /// </summary>
    public void Choose()
    {
        if (choose_state)
        {
            // Nothing is added when no copies are left or the deck is full. With DeckNumup at 20,
            // as GameScene sets it, a 20-card deck refuses another card.
            if (rc.librarys[cardIndex].ducknum <= 0 || rc.Decklist().Count >= rc.player.DeckNumup) return;
            rc.Decklist().Add(cardid);
            rc.librarye_num();
            CardNumUpdate();
        }
        else
        {
            // List.Remove takes out only the first matching id, so one press removes one copy.
            rc.Deckindexlist().Remove(cardid);
            rc.librarye_num();
            rc.cardDeck(-1);
        }
    }
    #endregion
}
