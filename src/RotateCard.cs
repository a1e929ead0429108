/*
 * Runs the card side of a battle and the card menus from one component. It draws cards from the
 * player's pile into the hand, builds the enemy's hand, and pages card collections into scrollable
 * views. Player draws go through init, initType or initID. Each one takes ids from Combatdeck,
 * either raises the count on a matching hand card found by Shoupai or takes a pooled object
 * through cardway, and then calls sort or sorts to reposition every card in item. The views share
 * the cindex cursor, the typeshow filter and the chick flag: cardDeck resets the cursor and fills
 * the first page, and Update pulls later pages through librarye, Deck or Map while the active
 * ScrollRect sits near its bottom. Owned cards live in librarys and the four decks in cardDeck1 to
 * cardDeck4, and both are changed through the confirm box that SelectBox_true handles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class RotateCard : MonoBehaviour
{
    //用于放置卡牌的根节点
    public Transform root, enemycard;
    /// <summary>
    /// co holds the library view, co1 the deck view and co2 the all-cards view; Cardgroup_type
    /// picks which one to reload by checking which is active.
    /// </summary>
    public GameObject co, co1, co2, items;//ui节点
    /// <summary>
    /// item is the player's hand in layout order, with at most one object per card id and copy
    /// flag, and mycardnum keeps player.mycard equal to its count; item_enemy is the enemy hand,
    /// re-sorted by priority after each layout.
    /// </summary>
    public List<GameObject> item, item_enemy;
    /// <summary>
    /// Cards still to draw in the current draw phase; each draw lowers it, and init and show set it
    /// to 0 once the pile or the count runs out.
    /// </summary>
    public int length;
    public int lengths;
    /// <summary>
    /// Cards EnemyCardCreat still has to deal to the enemy; it counts down to 0 unless the enemy
    /// pile empties first.
    /// </summary>
    public int Enemylength;
    [Header("牌组")]
    public int Deckchosse, Deckindex;
    /// <summary>
    /// One entry per owned card id with its total count and free count; the library view sorts it
    /// by id before paging it.
    /// </summary>
    public List<libraryes> librarys;
    public List<int> map;
    public List<int> deck;
    public List<int> cardDeck1 = new List<int>();
    public List<int> cardDeck2 = new List<int>();
    public List<int> cardDeck3 = new List<int>();
    public List<int> cardDeck4 = new List<int>();
    /// <summary>
    /// Draw pile for the current battle; each draw removes one occurrence of the drawn id, so
    /// duplicates stay drawable.
    /// </summary>
    public List<int> Combatdeck;
    public List<Toggle> ToggleList;
    /// <summary>
    /// typeshow is the type filter of the open view, cindex the paging cursor into that view's
    /// source, and step the page size.
    /// </summary>
    public int typeshow,cindex,number,step;
    public float width = 35;
    public float hight = 40;
    /// <summary>
    /// Number of hand cards per row before sort and sorts wrap to a new row; width and hight are
    /// recomputed by every layout pass.
    /// </summary>
    public int widthnum = 10;
    public float angl = 10;
    public ScrollRect sr, sr1,sr2;
    public Steor steor;
    public Player player;
    CanvasManager cm;
    public GameManager gm;
    public bool cardstate;//卡牌抽卡动画是否播放完毕
    public GameObject Steor_cos, Selectbox, Card_Show;
    public Text Selectbox_txt, DuckNum, DeckNumtxt;
    public int Selectbox_state;//0:购买卡牌,1:删除卡牌,2:重置无尽,3:看视频,4:保存
    public CardShow cs;
    public card_img[] cardimg;
    Forindexs.ForIndex fi;
    Items iteminfo;
    public List<PlayDeck> playXinxi=new List<PlayDeck>();
    public ListObjManager Lom;
    public GameObject Card;
    /// <summary>
    /// Set by Cardgroup and Cardgroup_type and cleared when librarye, Deck or Map finishes, so a
    /// reload request arriving before then is ignored.
    /// </summary>
    public bool chick;//通过排序加载，必须要异步加载防止报错
    void Awake()
    {
        // Player, CanvasManager and GameManager must sit on the same GameObject; GetComponent
        // returns null otherwise, and later calls such as init and sort dereference these.
        player = GetComponent<Player>();
        cm = GetComponent<CanvasManager>();
        gm = GetComponent<GameManager>();
        fi = new Forindexs.ForIndex();
    }

    void Start()
    {
    }
    void Update()
    {
        // verticalNormalizedPosition is 0 at the bottom of a ScrollRect, so a value under 0.1
        // means the all-cards view is scrolled near its end and another page is due.
        if (sr2.verticalNormalizedPosition < 0.1 && sr2.gameObject.activeInHierarchy && sr2.gameObject.activeSelf)
        {
            //当滑动到底部时加载新物体
            if (typeshow == 0 && cindex < 905 || (typeshow == -1 && cindex < 22) ||(typeshow == 1 && cindex < 147) || (typeshow == 2 && cindex < 212) || (typeshow == 3 && cindex < 327) || (typeshow == 4 && cindex < 418) || (typeshow == 6 && cindex < 609) || (typeshow==9 && cindex<905))
            {
                // Because && binds tighter than ||, each bound pairs with its own typeshow. Map
                // starts types 1, 2, 3, 4, 6 and 9 at the cursor values it sets when cindex is 0,
                // so paging stops once the cursor passes that type's bound.
                Map(typeshow);
            }
        }

        // The library view keeps paging only while the cursor is short of librarys.Count and its
        // ScrollRect is active.
        if (sr.verticalNormalizedPosition < 0.1 && cindex<librarys.Count && sr.gameObject.activeInHierarchy && sr.gameObject.activeSelf)
        {
            librarye(typeshow);
        }
        // Same paging rule for the deck view, measured against the deck that Deckindexlist
        // currently shows.
        if (sr1.verticalNormalizedPosition < 0.1 && cindex < Deckindexlist().Count && sr1.gameObject.activeInHierarchy && sr1.gameObject.activeSelf)
        {
            Deck(typeshow);
        }
    }
    //添加卡牌到卡牌图鉴列表
    public void librarycreat(int cid)
    {
        // Stays true only if no library entry already has this id.
        bool state = true;
        for (var i = 0; i < librarys.Count; i++)
        {
            if(cid == librarys[i].cardid)
            {
                state = false;
            }
        }
        if (state)
        {
            var newlibraryexs = new libraryes();
            newlibraryexs.cardid = cid;
            newlibraryexs.num = 1;
            librarys.Add(newlibraryexs);
            // Both branches add the id to the deck from Decklist, so every library gain also lands
            // in the chosen deck.
            Decklist().Add(cid);
        }
        else
        {
            Decklist().Add(cid);
            // libraryes is a struct, so lib is a copy; the increment counts only after the copy is
            // written back at the index FindIndex returns.
            var lib = librarys.Where(c => c.cardid == cid).FirstOrDefault();
            lib.num++;
            librarys[librarys.FindIndex(c => c.cardid == cid)] = lib;
        }
    }

    //是否拥有该牌，是则牌数量加一
    public Mycard Shoupai(int cardid, bool copy = false)
    {
        // Returns the first hand card with this id and the same copy flag, or null; an original
        // and an extra copy of one id are kept as separate hand entries.
        for (int i = 0; i < item.Count; i++)
        {
            if (cardid == item[i].GetComponent<Mycard>().cardID && copy == item[i].GetComponent<Mycard>().copy)
            {
                return item[i].GetComponent<Mycard>();
            }
        }
        return null;
    }

    public void OnComplete()
    {
        // Marks the draw animation as finished; show then either ends the draw phase and hands the
        // turn on, or returns false so init draws again. For example, with length 2 and a
        // non-empty pile in the player's round, show returns false and another card is drawn.
        cardstate = true;
        if (!show())
        {
            //继续抽牌
            init();
        }
    }


    public void init()
    {
        // Ending with length at 0 makes show close the phase on its next check.
        if (length <= 0 || Combatdeck.Count <= 0)
        {
            length = 0;
            return;
        }
        // With n 0, cardShow puts every hand card on cardShader(0) while a card is being drawn,
        // when the round state lets it act.
        cardShow(0);//通过不可使用当前卡牌
        int id = 0;
        //抽取卡牌
        if (gm.xuanzeCardList.Count > 0)
        {
            // Ids queued in gm.xuanzeCardList are drawn first, front first; a random pile entry is
            // drawn only when that queue is empty.
            id = gm.xuanzeCardList[0];
            gm.xuanzeCardList.RemoveAt(0);
        }
        else
        {
            // The int overload of Random.Range excludes the max, so the index always falls in 0 to
            // Count-1.
            id = Combatdeck[UnityEngine.Random.Range(0, Combatdeck.Count)];
        }
        Mycard cat = Shoupai(id);
        //是否拥有该牌，是则牌数量加一
        if (cat != null)
        {
            // A repeated id only raises the count of the card already in hand; with no new object
            // to animate, Invoke re-enters OnComplete after 0.1 s, which keeps the draw loop
            // going.
            cat.Cardnum(1);
            length--;
            Combatdeck.Remove(id);
            Invoke("OnComplete", 0.1f);//抽完卡牌声音播放之后恢复卡牌可用状态
        }
        else
        {
            cm.ButtonSoundPlay("抽卡");//播放声音
            //创建卡牌
            var newCard = cardway(false).GetComponent<Mycard>();
            newCard.cm = cm;
            newCard.rc = this;
            newCard.cardnum = 1;
            newCard.Initialize(id);
            // An id of 0 is never removed from the pile.
            if (id != 0)
            {
                Combatdeck.Remove(id);
            }
            length--;
            // mycardnum must run before sort, because sort walks the first player.mycard entries
            // of item.
            mycardnum();
            sort();
        }
    }
    public void initType(int cardtype, bool copy)
    {
        int id = 0;
        // Works on a copy of the pile, so filtering for copies never changes Combatdeck.
        List<int> combatlist = new List<int>();
        //循环每层手牌的牌堆
        for (int i = 0; i < Combatdeck.Count; i++)
        {
            combatlist.Add(Combatdeck[i]);
        }
        if (copy)
        {
            combatlist.Clear();
            for (int i = 0; i < Combatdeck.Count; i++)
            {
                //检测当前卡牌是否属于额外生成
                if (SetId_remove(Combatdeck[i]) != 2 && SetId_remove(Combatdeck[i]) != 3)
                {
                    combatlist.Add(Combatdeck[i]);
                }
            }
        }
        //判断牌是否存在，是否已有，是否随机
        for (int i = 0; i < combatlist.Count; i++)
        {
            // Takes the first pile entry in pile order whose raw itemtype equals cardtype, not a
            // random one; unlike SetId, type 7 is compared as 7 here.
            Items newitems = ItemInfo._instance.GetItemInfoById(combatlist[i]);
            if (newitems.itemtype == cardtype)
            {
                id = newitems.id;
                break;
            }
        }
        //查找是否存在此卡
        if (id == 0)
        {
            // No pile card of that type means nothing is drawn.
            return;
        }
        var cat = Shoupai(id, copy);
        if (cat != null)
        {
            cat.Cardnum(1);
            // An extra copy never consumes the pile; only an original draw removes the id.
            if (!copy)
            {
                Combatdeck.Remove(id);
            }
        }
        else
        {
            cardShow(0);
            cm.ButtonSoundPlay("抽卡");//播放声音
            //创建卡牌
            var newCard = cardway(copy).GetComponent<Mycard>();
            newCard.cm = cm;
            newCard.rc = this;
            newCard.copy = copy;
            newCard.cardnum = 1;
            newCard.Initialize(id);
            if (!copy)
            {
                Combatdeck.Remove(id);
                sort();
            }
            else
            {
                // Copies start with cardState 0 and are laid out by sorts, which moves every card
                // through UIMove because cardway turned off their Animator.
                newCard.cardState = 0;
                sorts();
            }
            mycardnum();
        }
    }
    public void initID(int id, bool copy, int num, int notype = 0,bool add = false, int cardnum = 0)
    {
        // An empty pile ends the call unless the card is an extra copy or a permanent addition,
        // since neither takes from the pile.
        if (Combatdeck.Count <= 0 && !copy && !add)
        {
            return;
        }
        //判断牌是否存在，是否已有，是否随机,调用函数是否指定牌堆，是否额外生成
        List<int> combatlist = new List<int>();
        //循环每层手牌的牌堆
        for (int i = 0; i < Combatdeck.Count; i++)
        {
            combatlist.Add(Combatdeck[i]);
        }
        // id 0 asks for a random pick; for copies, the candidates leave out pile cards whose
        // remove value is 2 or 3, and an empty candidate list draws nothing.
        if (id == 0)
        {
            if (copy)//随机额外卡排除不能额外生成的卡牌
            {
                combatlist.Clear();
                for (int i = 0; i < Combatdeck.Count; i++)
                {
                    //检测当前卡牌是否属于额外生成
                    if (SetId_remove(Combatdeck[i]) != 2 && SetId_remove(Combatdeck[i]) != 3)
                    {
                        combatlist.Add(Combatdeck[i]);
                    }
                }
                if (combatlist.Count == 0)
                {
                    return;
                }
            }
            id = combatlist[UnityEngine.Random.Range(0, combatlist.Count)];
        }
        // notype names a SetId type to avoid. The scan first checks that at least one candidate
        // has another type, so the redraw loop below can end; e.g. candidate types [1,1,2] with
        // notype 1 keep redrawing until the type-2 card comes up, while [1,1] returns at once.
        if (notype != 0)
        {
            //检测是否还有此类牌
            {
                int count = 0;
                for (int i = 0; i < combatlist.Count; i++)
                {
                    if (SetId(combatlist[i]) != notype)
                    {
                        count = 1;
                    }
                }
                if (count == 1)
                {
                    while (SetId(id) == notype)
                    {
                        id = combatlist[UnityEngine.Random.Range(0, combatlist.Count)];
                    }
                }
                else
                {
                    return;
                }
            }
        }
        //数量
        for (var i = 0; i < num; i++)
        {
            //查找是否存在此卡
            var cat = Shoupai(id, copy);
            // Each of the num passes looks the hand up again, so once the first pass creates a
            // card, later passes add to that card instead.
            if (cat != null)
            {
                //是否额外卡
                if (copy)
                {
                    if (cardnum > 0)//指定额外牌数
                    {
                        cat.Cardnum(cardnum);
                    }
                    else
                    {
                        //查看相同的额外卡数量作为自己的数量
                        var otherid = Shoupai(id, !copy);
                        if (otherid != null)
                        {
                            cat.Cardnum(otherid.cardnum);
                        }
                    }
                }
                else
                {
                    if (cardnum > 0)//指定牌数
                    {
                        cat.Cardnum(cardnum);
                    }
                    else
                    {
                        //是加牌
                        cat.Cardnum(1);
                    }
                    // A permanent addition leaves the pile intact; a normal draw removes one
                    // occurrence.
                    if (!add) Combatdeck.Remove(id);
                }
            }
            else
            {
                //创建卡牌
                var newCard = cardway(copy).GetComponent<Mycard>();
                newCard.cm = cm;
                newCard.rc = this;
                newCard.Play = true;
                newCard.copy = copy;
                if (cardnum > 0)//指定牌数
                {
                    newCard.Cardnum(cardnum);
                }
                else
                {
                    newCard.cardnum = 1;
                }
                newCard.Initialize(id);
                if (copy)
                {
                    for (int c = 0; c < item.Count; c++)
                    {
                        // A new copy with no count given starts one below its original when the
                        // original holds more than one; e.g. an original with cardnum 3 gives the
                        // copy Cardnum(2).
                        if (id == item[c].GetComponent<Mycard>().cardID && !item[c].GetComponent<Mycard>().copy&&cardnum==0&& item[c].GetComponent<Mycard>().cardnum>1)
                        {
                            newCard.Cardnum(item[c].GetComponent<Mycard>().cardnum-1);
                        }
                    }
                    newCard.cardState = 0;
                    sorts();
                }
                else if (add)//永久加牌
                {
                    sort();
                }
                else
                {
                    Combatdeck.Remove(id);
                    sort();
                }
                mycardnum();
            }
        }
    }
    public GameObject cardway(bool copy)
    {
        // Takes a hand object from Lom and appends it to item, so the newest card is always last
        // in the layout order.
        var newCard = Lom.Pop(true);
        item.Add(newCard);
        newCard.transform.SetParent(root, false);
        newCard.GetComponent<CardShow>().enabled = false;
        if (copy)
        {
            // Copies skip the draw animation with the Animator off; originals start at card1_pos
            // and travel to the position sort gives them.
            newCard.GetComponent<Animator>().enabled = false;
        }
        else
        {
            //动画开始
            newCard.transform.localPosition = cm.card1_pos.transform.localPosition;
        }
        return newCard;
    }
    //排列卡牌位置
    public void sort()
    {
        //超过widthnum张卡牌就换行
        {
            //换行的偏移高度
            hight = 100 / (player.mycard / widthnum + player.mycard / widthnum / 3 + 1);
            if (hight > 50)
            {
                hight = 50;
            }
            if (hight < 25)
            {
                hight = 25;
            }
        }
        // Column spacing shrinks as a row fills, using at most widthnum cards per row, and is
        // clamped to between 0 and 65.
        width = 300 / (Mathf.Clamp(player.mycard, 0, widthnum) + Mathf.Clamp(player.mycard, 0, widthnum) / 3 + 1);
        if (width > 65)
        {
            width = 65;
        }
        if (width < 0)
        {
            width = 0;
        }
        // j is the column; it wraps to 0 every widthnum cards while i / widthnum, integer division
        // on ints, gives the row.
        int j = 0;
        for (var i = 0; i < player.mycard; i++)
        {
            if (j > widthnum - 1)
            {
                j = 0;
            }
            if (i != player.mycard - 1)
            {
                if (item[i].GetComponent<Animator>().enabled)
                {
                    // The x formula centres a row on root: with 4 cards, columns 0 to 3 sit at
                    // -1.5, -0.5, 0.5 and 1.5 times width. Animating cards only get a target pos
                    // with an extra -1 on x; cards without an Animator are moved by cm.UIMove.
                    item[i].GetComponent<Mycard>().pos = root.transform.TransformPoint(new Vector3(-(width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - j)) - 1, hight * (i / widthnum), 0));
                }
                else//移动方式
                {
                    cm.UIMove(item[i], root.transform.TransformPoint(new Vector3(-(width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - j)), hight * (i / widthnum), 0)));
                }
            }
            else//最后牌为默认牌
            {
                // The newest card also moves cm.card_pos to its column, and its target is taken
                // relative to card2_pos instead of root.
                cm.card_pos.localPosition = new Vector3(-(width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - j)), cm.card1_pos.localPosition.y, -1);
                item[i].GetComponent<Mycard>().pos = cm.card2_pos.transform.TransformPoint(new Vector3(-(width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - j)), hight * (i / widthnum), 0));
            }
            //有卡牌拖动时保障拖动的层级在最上
            if (Player.cardobj == null)
            {
                // Sibling index is column + 3, e.g. card 13 with widthnum 10 gets 6; it is skipped
                // while a card is dragged so the dragged card stays drawn on top.
                item[i].transform.SetSiblingIndex(i - (i / widthnum * widthnum) + 3);
            }
            j++;
        }
    }
    //额外牌排序
    public void sorts()
    {
        //超过widthnum张卡牌就换行
        {
            //换行的偏移高度
            hight = 100 / (player.mycard / widthnum + player.mycard / widthnum / 3 + 1);
            if (hight > 50)
            {
                hight = 50;
            }
            if (hight < 25)
            {
                hight = 25;
            }
        }
        width = 300 / (Mathf.Clamp(player.mycard, 0, widthnum) + Mathf.Clamp(player.mycard, 0, widthnum) / 3 + 1);
        if (width > 65)
        {
            width = 65;
        }
        if (width < 0)
        {
            width = 0;
        }
        int j = 0;
        for (var i = 0; i < player.mycard; i++)
        {
            if (j > widthnum - 1)
            {
                j = 0;
            }
            //当前拖动的牌不会被改变位置
            if (item[i] != Player.cardobj)
            {
                cm.UIMove(item[i], root.transform.TransformPoint(new Vector3(-(width * ((Mathf.Clamp(player.mycard, 0, widthnum) - 1) / 2f - j)) - 1, hight * (i / widthnum), 0)),0.5f);
            }
            //有卡牌拖动时保障拖动的层级在最上
            if (Player.cardobj == null)
            {
                item[i].transform.SetSiblingIndex(i - (i / widthnum * widthnum) + 3);
            }
            j++;
        }
    }
    public bool show()
    {
        // In the player's round, once drawing is finished and the count or the pile is exhausted,
        // the turn passes through roundAwake and true tells OnComplete to stop drawing.
        if (gm.roundstate && gm.gs == GameManager.GameState.GameStart && cardstate)//判断回合
        {
            if (length == 0 || Combatdeck.Count == 0)
            {
                length = 0;
                gm.roundAwake();
                return true;
            }
        }
        else if (!gm.roundstate)
        {
            // In the enemy's round, the same check uses the enemy's duck list and passes to
            // EnemyroundAwake.
            if (length == 0 || GameManager.Enemycs.duck.Count == 0)
            {
                length = 0;
                gm.EnemyroundAwake();
                return true;
            }
        }

        // Covers an empty player pile during the enemy's round while the game is running.
        if(gm.gs == GameManager.GameState.GameStart && length > 0 && !gm.roundstate&&Combatdeck.Count==0)
        {
            length = 0;
            gm.EnemyroundAwake();
            return true;
        }
        return false;
    }

    //当没有抽完卡牌时卡牌不可以使用
    public void cardShow(int n)
    {
        // Acts when drawing is over or the caller forces n 0 or 1, and only in the player's round
        // during RoundUpdate or RoundEnd.
        if (length == 0 || n == 0 || n == 1 || Combatdeck.Count == 0)
        {
            //回合结束才可使用
            if (gm.roundstate)
            {
                if (gm.gs == GameManager.GameState.RoundUpdate || gm.gs == GameManager.GameState.RoundEnd)
                {
                    for (var i = 0; i < player.mycard; i++)
                    {
                        Mycard moves = item[i].GetComponent<Mycard>();
                        {
                            // A card is playable when mp plus mp_breaks covers its magic cost and
                            // n is not 0; e.g. mp 3, mp_breaks 1 and magic 4 give 0, which passes.
                            if (player.mp - moves.magic + player.mp_breaks >= 0 && n != 0)
                            {
                                moves.cardShader(n);
                            }
                            else
                            {
                                moves.cardShader(0);
                            }
                        }
                    }
                    // Re-lays the hand after the shader changes.
                    sorts();
                }
            }
        }
    }
    //移动炒作
    public void finishing()//卡牌动画抽演完毕
    {
        // Lays the whole hand in one row with no wrapping, spacing capped at 65, and each card
        // offset by -i on z.
        width = 275 / (player.mycard + player.mycard / 3 + 1);
        if (width > 65)
        {
            width = 65;
        }
        for (var i = 0; i < player.mycard; i++)
        {
            cm.UIMove(item[i], root.transform.TransformPoint(new Vector3(-(width * ((player.mycard - 1) / 2f - i)), 0, -i)),0.5f);
        }
    }
    //刷新玩家拥有牌组数量
    public void mycardnum()
    {
        // Keeps player.mycard equal to the hand size; both layout passes index item up to this
        // value.
        player.mycard = item.Count;
    }
    public void Cardgroup_type(int type)//按照类型排序卡牌
    {
        // Reloads whichever view is active with a new type filter: all-cards maps to 9, library to
        // 0, deck to -1, which keeps the shown deck.
        if (!chick)
        {
            chick = true;
            if (co2.activeInHierarchy)
            {
                cardDeck(9, type);
            }
            else if (co.activeInHierarchy)
            {
                cardDeck(0, type);
            }
            else if (co1.activeInHierarchy)
            {
                cardDeck(-1, type);
            }
        }
    }
    public void Cardgroup(int id)//购买界面加载所有卡牌
    {
        // Loads view id only if no load is pending; chick is cleared when the page load finishes.
        if (!chick)
        {
            chick = true;
            cardDeck(id);
        }
    }
    public void cardDeck(int i,int type = 0)//卡牌系统
    {
        //已经抽取的物体个数
        cindex = 0;
        typeshow = type;
        if (i == 0)
        {
            //加载超能力卡牌
            librarys = ListLib(librarys);
            Transform group = co.transform;
            sr.gameObject.SetActive(true);
            sr1.gameObject.SetActive(false);
            sr2.gameObject.SetActive(false);
            //清空卡牌
            for (int j = 0; j < group.childCount; j++)
            {
                // Existing view children go back to Lom before the first page is built.
                Lom.LibPush(group.GetChild(j).gameObject, true);
            }
            librarye(type);
        }
        else if (i == 9)
        {
            //加载所有卡牌
            Transform group = co2.transform;
            sr.gameObject.SetActive(false);
            sr1.gameObject.SetActive(false);
            sr2.gameObject.SetActive(true);
            //清空卡牌
            for (int j = 0; j < group.childCount; j++)
            {
                Lom.LibPush(group.GetChild(j).gameObject, true);
            }
            Map(type);
        }
        else
        {
            //加载牌组卡牌
            if (i != -1)
            {
                // Deck views take a 1-based id: cardDeck(2) sets Deckindex 1, which shows
                // cardDeck2; -1 keeps the current deck.
                Deckindex = i - 1;
            }
            Transform group = co1.transform;
            sr.gameObject.SetActive(false);
            sr1.gameObject.SetActive(true);
            sr2.gameObject.SetActive(false);
            //清空卡牌
            for (int j = 0; j < group.childCount; j++)
            {
                Lom.LibPush(group.GetChild(j).gameObject, false);
            }
            Deck(type);
        }

        //卡牌数量加载显示
        DeckNumTxt_update(i);
    }
    public void DeckNumTxt_update(int index)
    {
        // The all-cards view shows library size over 127, the library view shows nothing, and deck
        // views show the size of the shown deck.
        if (index == 9)
        {
            DeckNumtxt.text = "卡组数量：" + librarys.Count + "/" + 127;
        }
        else if (index == 0)
        {
            DeckNumtxt.text = "";
        }
        else
        {
            DeckNumtxt.text = "卡组数量：" + Deckindexlist().Count;
        }
    }

    //敌人卡牌创建
    public void EnemyCardCreat()
    {
        //产生随机牌
        for (var i = 0; Enemylength > 0; i++)
        {
            //防止牌堆无牌时程序崩溃
            if (GameManager.Enemycs.Combatduck.Count <= 0)
            {
                // Stops early with Enemylength left as it is and without laying out the enemy
                // hand.
                return;
            }
            /*创建卡牌*/
            var newCard = Lom.Pop(false);
            newCard.transform.SetParent(enemycard, false);
            newCard.transform.localScale = new Vector2(0.4f, 0.4f);
            newCard.GetComponent<CardShow>().enabled = false;
            var newcs = newCard.GetComponent<Mycard>();
            newcs.Play = false;
            newcs.cm = cm;
            newcs.gm = gm;
            newcs.rc = this;
            // Random resolves to UnityEngine.Random here, since System is not imported; the int
            // range excludes the max.
            int rand = Random.Range(0, GameManager.Enemycs.Combatduck.Count);
            newcs.cardID = GameManager.Enemycs.Combatduck[rand];
            //设置卡牌属性
            newcs.Initialize(newcs.cardID);
            item_enemy.Add(newCard);
            // Removes one occurrence of the drawn id, so duplicates in the enemy pile can still
            // come up.
            GameManager.Enemycs.Combatduck.Remove(newcs.cardID);
            GameManager.Enemycs.handnum++;
            Enemylength--;
        }
        // Lays out the enemy hand once, after all draws.
        Enemycard_show();
    }

    public void EnemyCardCreatType(int cardtype, bool copy)
    {
        int id = 0;
        List<int> combatlist = new List<int>();
        //循环每层手牌的牌堆
        for (int i = 0; i < GameManager.Enemycs.Combatduck.Count; i++)
        {
            combatlist.Add(GameManager.Enemycs.Combatduck[i]);
        }
        if (copy)
        {
            combatlist.Clear();
            for (int i = 0; i < GameManager.Enemycs.Combatduck.Count; i++)
            {
                //检测当前卡牌是否属于额外生成
                if (SetId_remove(GameManager.Enemycs.Combatduck[i]) != 2 && SetId_remove(GameManager.Enemycs.Combatduck[i]) != 3)
                {
                    combatlist.Add(GameManager.Enemycs.Combatduck[i]);
                }
            }
        }
        //判断牌是否存在，是否已有，是否随机
        for (int i = 0; i < combatlist.Count; i++)
        {
            Items newitems = ItemInfo._instance.GetItemInfoById(combatlist[i]);
            // Same selection as initType, taking the first matching type in pile order, but the
            // enemy always gets a new object instead of a raised count.
            if (newitems.itemtype == cardtype)
            {
                id = newitems.id;
                break;
            }
        }
        //查找是否存在此卡
        if (id == 0)
        {
            return;
        }
        /*创建卡牌*/
        var newCard = Lom.Pop(false);
        newCard.transform.SetParent(enemycard, false);
        newCard.transform.localScale = new Vector2(0.4f, 0.4f);
        newCard.GetComponent<CardShow>().enabled = false;
        //设置卡牌属性
        var cat = newCard.GetComponent<Mycard>();
        cat.Play = false;
        cat.cm = cm;
        cat.gm = gm;
        cat.rc = this;
        cat.copy = copy;
        cat.Initialize(id);
        GameManager.Enemycs.handnum++;
        item_enemy.Add(newCard);
        if (!copy)
        {
            GameManager.Enemycs.Combatduck.Remove(id);
        }
        Enemycard_show();
    }

    public void EnemyCardCreats(int id,int num,bool copy,int notype = 0)
    {
        // Enemy form of initID: random pick, copy filter and notype redraw work the same way, but
        // each of the num passes creates its own card object.
        if (GameManager.Enemycs.Combatduck.Count <= 0 && !copy)
        {
            return;
        }
        //判断牌是否存在，是否已有，是否随机,调用函数是否指定牌堆，是否额外生成
        List<int> combatlist = new List<int>();
        //循环每层手牌的牌堆
        for (int i = 0; i < GameManager.Enemycs.Combatduck.Count; i++)
        {
            combatlist.Add(GameManager.Enemycs.Combatduck[i]);
        }
        if (id == 0)
        {
            if (copy)//随机额外卡排除不能额外生成的卡牌
            {
                combatlist.Clear();
                // For random extra copies the candidate pool comes from the enemy's pile.
                for (int i = 0; i < GameManager.Enemycs.Combatduck.Count; i++)
                {
                    //检测当前卡牌是否属于额外生成
                    if (SetId_remove(GameManager.Enemycs.Combatduck[i]) != 2 && SetId_remove(GameManager.Enemycs.Combatduck[i]) != 3)
                    {
                        combatlist.Add(GameManager.Enemycs.Combatduck[i]);
                    }
                }
                if (combatlist.Count == 0)
                {
                    return;
                }
            }
            id = combatlist[UnityEngine.Random.Range(0, combatlist.Count)];
        }
        if (notype != 0)
        {
            //检测是否还有此类牌
            {
                int count = 0;
                for (int i = 0; i < combatlist.Count; i++)
                {
                    if (SetId(combatlist[i]) != notype)
                    {
                        count = 1;
                    }
                }
                if (count == 1)
                {
                    while (SetId(id) == notype)
                    {
                        id = combatlist[UnityEngine.Random.Range(0, combatlist.Count)];
                    }
                }
                else
                {
                    return;
                }
            }
        }
        for (var i = 0; i < num; i++)
        {
            /*创建卡牌*/
            var newCard = Lom.Pop(false);
            newCard.transform.SetParent(enemycard, false);
            newCard.transform.localScale = new Vector2(0.4f, 0.4f);
            newCard.GetComponent<CardShow>().enabled = false;
            //设置卡牌属性
            var cat = newCard.GetComponent<Mycard>();
            cat.Play = false;
            cat.cm = cm;
            cat.gm = gm;
            cat.rc = this;
            cat.copy = copy;
            cat.Initialize(id);
            GameManager.Enemycs.handnum++;
            item_enemy.Add(newCard);
            if (!copy)
            {
                GameManager.Enemycs.Combatduck.Remove(id);
            }
            // The enemy hand is laid out after every created card.
            Enemycard_show();
        }
    }
    //敌人卡牌位置显示
    public void Enemycard_show()
    {
        // handnum is re-synced to the object count before the layout so the two never drift apart.
        GameManager.Enemycs.handnum = item_enemy.Count;
        //换行的偏移高度
        width = 150 / (GameManager.Enemycs.handnum + GameManager.Enemycs.handnum / 3 + 1);
        if (width > 18)
        {
            width = 18;
        }
        for (var i = 0; i < GameManager.Enemycs.handnum; i++)
        {
            cm.UIMove(item_enemy[i], enemycard.transform.TransformPoint(new Vector3(-(width * ((GameManager.Enemycs.handnum - 1) / 2f - i)), 0, -i)),0.1f);
        }
        // The list is reordered after positioning, so the priority order decides which object
        // takes which slot in the next layout.
        item_enemy = ListRandom(item_enemy);
    }
    //从小到大排序卡片
    List<libraryes> ListLib(List<libraryes> myList)
    {
        // Sorts in place by ascending cardid and returns the same list.
        myList.Sort(delegate (libraryes x, libraryes y) { return x.cardid.CompareTo(y.cardid); });
        return myList;
    }
    //卡牌type
    public int SetId(int id)
    {
        // Every lookup overwrites the shared iteminfo field.
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null)
        {
            return 0;//没东西报错就返回攻击
        }
        // Mapping 7 to -1 is what the type -1 filter in Deck and Update matches.
        if (iteminfo.itemtype == 7)//诗篇返回-1
        {
            return -1;
        }
        return iteminfo.itemtype;
    }
    //能不能重复获取
    public int SetId_remove(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null)
        {
            return 0;//没东西报错就返回攻击
        }
        // initType, initID and the enemy draw methods reject ids whose value here is 2 or 3 as
        // extra copies.
        return iteminfo.remove;
    }
    //卖卖价值
    public int SetId_money(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById(id);
        if (iteminfo == null)
        {
            return 0;//没东西报错就返回攻击
        }
        // int.Parse throws on text that is not a whole number; Map catches that and skips the id.
        return int.Parse(iteminfo.itemmoney);
    }
    //敌人卡牌按优先级排序
    public List<GameObject> ListRandom(List<GameObject> myList)
    {
        // x and y are swapped in the delegate, so the list ends up in descending priority; e.g.
        // priorities [1,5,3] become [5,3,1].
        myList.Sort(delegate (GameObject y, GameObject x) { return x.GetComponent<Mycard>().priority.CompareTo(y.GetComponent<Mycard>().priority); });
        return myList;
    }
    //弹窗确定
    public void SelectBox_true()
    {
        // Deletes the selected card id from the library along with all of its owned copies.
        if (Selectbox_state == 1)//是否丢弃或者删除或者保留
        {
            SelectBox_false();
            // libs is a struct copy; its num is read before the entry is removed so the deck can
            // shed the same number of copies.
            var libs = librarys.Where(c => c.cardid == cs.cardid).FirstOrDefault();
            int num = libs.num;
            librarys.Remove(libs);
            cardDeck(0);
            // Rebuilds the library view, then recomputes each shown card's cardIndex against the
            // shrunk list.
            for (var i = 0; i < co.transform.childCount; i++)
            {
                //固定
                co.transform.GetChild(i).GetComponent<CardShow>().cardIndex = fi.Forindex_libraryes(librarys, co.transform.GetChild(i).GetComponent<CardShow>().cardid);
            }
            // List.Remove drops one occurrence per pass and does nothing when none is left.
            for (var i = 0; i < num; i++)
            {
                Decklist().Remove(libs.cardid);
            }
            // Reopens the deck panel on the first deck, since cardDeck(1) sets Deckindex to 0.
            cardDeck(1);
            co.transform.parent.parent.gameObject.SetActive(true);
            co1.transform.parent.parent.gameObject.SetActive(false);
            ItemInfo._instance.SaveGame();
        }
        else if(Selectbox_state == 2)///是否重置无尽
        {
            // Clears every stored endless-layer field on the GameManager.
            SelectBox_false();
            //重置数据
            gm.layer26_num = 0;
            gm.layer26_Comdeck = new List<int>();
            gm.layer26_deck = new List<int>();
            gm.layer26_item = new List<GameManager.LayerItem>();
            gm.layer26_play = new int[4];
            gm.layer26_Playstate = new List<GameManager.LayerState>();
            gm.layer26_state = new List<State_num>();
        }
        else if(Selectbox_state == 3)///是否看视频
        {
            Selectbox.SetActive(false);
            UnityAdsHelper._instance.ShowRewardedVideo(0);
        }
        else if(Selectbox_state == 4)///是否保存
        {
            Selectbox.SetActive(false);
            ItemInfo._instance.SaveGame();
            cm.ButtonUp(1);
        }
        else
        {
            // Every other state buys the store card held in cs.
            Storecard_false();
            steor.cos.GetComponent<GridLayoutGroup>().enabled = false;
            steor.probabilityList.Clear();
            //先扣钱再拿
            player.money -= cs.money;
             //检测是否存在此卡牌
            if (player.money < 0)
            {
                // Money is taken first and given back on overdraft; e.g. 50 gold for an 80-gold
                // card goes to -30, then back to 50.
                player.money += cs.money;
                SoundManager._instance.Play("失效", new Vector3(0, 0, 0), "2D");
                cm.Xinxi_UI.SetActive(true);
                cm.Xinxi_UI.GetComponent<Xinxi_ui>().text.text = "金币不足";
            }
            else if (ItemInfo._instance.IteminfoDict[cs.cardid].num <= 0)
            {
                // Stock is tracked per id in IteminfoDict; a sold-out card refunds and leaves the
                // store.
                player.money += cs.money;
                SoundManager._instance.Play("失效", new Vector3(0, 0, 0), "2D");
                cm.Xinxi_UI.SetActive(true);
                cm.Xinxi_UI.GetComponent<Xinxi_ui>().text.text = "该卡牌已卖完";
                for (var i = 0; i < Steor_cos.transform.childCount; i++)
                {
                    if (Steor_cos.transform.GetChild(i).gameObject== cs.gameObject)
                    {
                        Lom.steorPush(Steor_cos.transform.GetChild(i).gameObject, Steor_cos.transform.GetChild(i).GetComponent<CardShow>().cardIndex);
                        // A goods_id of -1 marks the store slot as emptied.
                        steor.goods_id[i] = -1;
                    }
                }
            }
            else
            {
                bool newstate = true;
                // lib only holds the right entry once the loop below finds cs.cardid, and it is
                // used only in that case.
                var lib = librarys.Where(c => c.cardid == 1).FirstOrDefault();
                for (int i = 0; i < librarys.Count; i++)
                {
                    if (librarys[i].cardid == cs.cardid)
                    {
                        lib = librarys.Where(c => c.cardid == cs.cardid).FirstOrDefault();
                        newstate = false;
                        break;
                    }
                }
                if (newstate)
                {
                    var newlibraryexs = new libraryes();
                    newlibraryexs.cardid = cs.cardid;
                    newlibraryexs.num = 1;
                    // A new library entry also starts with one free copy.
                    newlibraryexs.ducknum = 1;
                    librarys.Add(newlibraryexs);
                }
                else
                {
                    lib.num++;
                    lib.ducknum++;
                    for (int i = 0; i < librarys.Count; i++)
                    {
                        if (librarys[i].cardid == lib.cardid)
                        {
                            // Writes the changed struct copy back over the matching entry.
                            librarys[i] = lib;
                            break;
                        }
                    }
                }
                // A successful purchase lowers stock by one, frees the store slot and saves.
                ItemInfo._instance.IteminfoDict[cs.cardid].num--;
                for (var i = 0; i < Steor_cos.transform.childCount; i++)
                {
                    if (Steor_cos.transform.GetChild(i).gameObject == cs.gameObject)
                    {
                        Lom.steorPush(Steor_cos.transform.GetChild(i).gameObject, Steor_cos.transform.GetChild(i).GetComponent<CardShow>().cardIndex);
                        steor.goods_id[i] = -1;
                    }
                }
                ItemInfo._instance.SaveGame();
            }
        }
    }
    //关闭弹窗
    public void SelectBox_false()
    {
        if (Selectbox_state == 3)//判断是否关闭视频
        {
            // Closing the video prompt resets player.id to 0.
            player.id = 0;
        }
        Selectbox.SetActive(false);
    }
    //关闭商店卡牌信息显示
    public void Storecard_false()
    {
        // Clears the info panel by child index, so the order of Card_Show's children matters.
        Card_Show.transform.GetChild(1).GetComponent<Text>().text="";
        Card_Show.transform.GetChild(2).gameObject.SetActive(false);
        Card_Show.transform.GetChild(3).gameObject.SetActive(false);
        Card_Show.SetActive(false);
    }
    //返回选择的卡组
    public List<int> Decklist()
    {
        // Out-of-range values fall through to cardDeck1.
        switch (Deckchosse)
        {
            case 1:
                return cardDeck2;
            case 2:
                return cardDeck3;
            case 3:
                return cardDeck4;
            default:
                return cardDeck1;
        }
    }
    //选择计算卡组
    public void Combdeckchosse(int index)
    {
        // deck receives the same list object, not a copy, so later edits to that deck show through
        // deck.
        deck = Deckindexlist(index);
    }
    //返回选择的卡组
    public List<int> Deckindexlist(int index = -1)
    {
        //-1则返回当前选择的卡组
        if (index == -1)
        {
            // With no index, the shown deck is chosen by Deckindex; any value other than 1, 2 or 3
            // gives cardDeck1.
            switch (Deckindex)
            {
                case 1:
                    return cardDeck2;
                case 2:
                    return cardDeck3;
                case 3:
                    return cardDeck4;
                default:
                    return cardDeck1;
            }
        }
        else
        {
            switch (index)
            {
                case 1:
                    return cardDeck2;
                case 2:
                    return cardDeck3;
                case 3:
                    return cardDeck4;
                default:
                    return cardDeck1;
            }
        }
    }
    //卡组选择
    public void Toggle_choosebtn(int index)
    {
        // Toggles in a group fire when switching off as well, so only the one turning on sets
        // Deckchosse.
        if (ToggleList[index].isOn)
        {
            Deckchosse = index;
        }
    }
    public void librarye_num()
    {
        // Recomputes the free count as owned minus copies in the chosen deck; e.g. num 3 with the
        // id twice in the deck leaves ducknum 1.
        var CardDeck = Decklist();
        for (var i = 0; i < librarys.Count; i++)
        {
            var libs = librarys[i];
            libs.ducknum = libs.num;
            librarys[i] = libs;
        }
        for (var i = 0; i < CardDeck.Count; i++)
        {
            var libs = librarys.Where(c => c.cardid == CardDeck[i]).FirstOrDefault();
            libs.ducknum--;
            librarys[fi.Forindex_libraryes(librarys, CardDeck[i])] = libs;
        }
    }
    //卡牌图鉴
    public void librarye(int type)
    {
        //当前加载的实例化数量
        int a = 0;
        //最后加载的数量判断
        a = Mathf.Clamp(librarys.Count - cindex, 0, step);
        // This local hides the number field.
        int number = -1;
        // The loop bound is re-read each pass, so raising a inside the loop lets it run further.
        for (int i = cindex; i < cindex + a; i++)
        {
            number += 1;
            // Type 0 shows every entry; other types show only entries whose SetId matches.
            if (type == 0)
            {
                //实例化预制件
                GameObject newCard = Lom.LibPop(true);
                newCard.GetComponent<Mycard>().enabled = false;
                newCard.GetComponent<SCCtrl>().enabled = true;
                newCard.transform.SetParent(co.transform, false);
                //设置卡片图片
                newCard.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                //给CardShow.cs实例卡牌赋值
                CardShow cb = newCard.GetComponent<CardShow>();
                cb.cardid = librarys[i].cardid;
                cb.cardIndex = i;
                cb.rc = this;
                cb.choose_state = true;
                cb.Show(librarys[i].cardid);
                cb.CardNumUpdate();
                cb.chooseAct(true);
                cb.Card_show = Card_Show;
            }
            else if (SetId(librarys[i].cardid) == type)
            {
                //实例化预制件
                GameObject newCard = Lom.LibPop(true);
                newCard.GetComponent<Mycard>().enabled = false;
                newCard.GetComponent<SCCtrl>().enabled = true;
                newCard.transform.SetParent(co.transform, false);
                //设置卡片图片
                newCard.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                //给CardShow.cs实例卡牌赋值
                CardShow cb = newCard.GetComponent<CardShow>();
                cb.cardid = librarys[i].cardid;
                cb.cardIndex = i;
                cb.rc = this;
                cb.choose_state = true;
                cb.Show(librarys[i].cardid);
                cb.CardNumUpdate();
                cb.chooseAct(true);
                cb.Card_show = Card_Show;
            }
            else
            {
                //在范围内游戏物体无限+1
                if (cindex + a < librarys.Count)
                {
                    // Each skipped entry widens the window by one, so a page aims at step matches:
                    // with step 10 and 3 misses among the first 13 entries, a reaches 13; widening
                    // stops at the end of librarys.
                    a += 1;
                }
            }
        }
        // The cursor moves past every entry examined, matched or skipped.
        cindex += a;
        chick = false;
    }

    public void Deck(int type)
    {
        //当前加载的实例化数量
        int a = 0;
        //最后加载的数量判断
        a = Mathf.Clamp(Deckindexlist().Count - cindex, 0, step);
        // Reads the shown deck through Deckindexlist on each access, so a change of Deckindex
        // takes effect at once.
        for (int i = cindex; i < cindex + a; i++)
        {
            if (type == 0)
            {
                //实例化预制件
                GameObject newCard = Lom.LibPop(false);
                newCard.GetComponent<Mycard>().enabled = false;
                newCard.GetComponent<SCCtrl>().enabled = true;
                newCard.transform.SetParent(co1.transform, false);
                //给CardShow.cs实例卡牌赋值
                CardShow cb = newCard.GetComponent<CardShow>();
                cb.cardid = Deckindexlist()[i];
                cb.cardIndex = i;
                cb.rc = this;
                cb.choose_state = false;
                cb.Cardnum_img.SetActive(false);
                cb.chooseAct(true);
                cb.Show(Deckindexlist()[i]);
                cb.Card_show = Card_Show;
            }
            else if (SetId(Deckindexlist()[i]) == type)
            {
                //实例化预制件
                GameObject newCard = Lom.LibPop(false);
                newCard.GetComponent<Mycard>().enabled = false;
                newCard.GetComponent<SCCtrl>().enabled = true;
                newCard.transform.SetParent(co1.transform, false);
                //给CardShow.cs实例卡牌赋值
                CardShow cb = newCard.GetComponent<CardShow>();
                cb.cardid = Deckindexlist()[i];
                cb.cardIndex = i;
                cb.rc = this;
                cb.Cardnum_img.SetActive(false);
                cb.choose_state = false;
                cb.Show(Deckindexlist()[i]);
                cb.chooseAct(true);
                cb.Card_show = Card_Show;
            }
            else
            {
                // The -1 filter never widens the window, so its pages can hold fewer than step
                // cards.
                if (type != -1 && cindex + a < Deckindexlist().Count)
                {
                    //在范围内游戏物体无限+1
                    a += 1;
                }
            }

        }
        chick = false;
        // Advances by the widened count a, so the next page starts right after the last entry
        // examined.
        cindex += a;
    }
    public void Map(int type)
    {
        //当前加载的实例化数量
        int a = 0;
        int id = 0;
        int cardIndex = 0;
        //添加类型索引
        if (cindex == 0)
        {
            // With cindex at 0, paging for types 1, 2, 3, 4, 6 and 9 starts at 101, 201, 301, 401,
            // 601 and 901; type 0 starts at 0.
            switch (type)
            {
                case 1:
                    cindex = 101;
                    break;
                case 2:
                    cindex = 201;
                    break;
                case 3:
                    cindex = 301;
                    break;
                case 4:
                    cindex = 401;
                    break;
                case 6:
                    cindex = 601;
                    break;
                case 9:
                    cindex = 901;
                    break;
            }
        }
        //最后加载的数量判断
        a = Mathf.Clamp(ItemInfo._instance.IteminfoDict.Count, 0, step);
        // The window spans up to step dictionary keys from the cursor, capped by the dictionary
        // size.
        for (int i = cindex; i < cindex + a; i++)
        {
            // Keys above 904 are skipped without widening the window.
            if (i > 904)
            {
                continue;
            }
            try
            {
                // A missing key or a price that will not parse throws; the catch widens the window
                // by one and moves on.
                id = SetId_money(ItemInfo._instance.IteminfoDict[i].id);
            }catch
            {
                a++;
                continue;
            }
            // Only cards with a positive sell value are shown.
            if (id > 0)
            {
                if (type == 0)
                {
                    //实例化预制件
                    GameObject newCard = Lom.LibPop(false);
                    newCard.GetComponent<Mycard>().enabled = false;
                    newCard.GetComponent<SCCtrl>().enabled = true;
                    newCard.transform.SetParent(co2.transform, false);
                    //给CardShow.cs实例卡牌赋值
                    CardShow cb = newCard.GetComponent<CardShow>();
                    cb.cardid = ItemInfo._instance.IteminfoDict[i].id;
                    // The cursor for the next page becomes the last shown id plus 1; if nothing is
                    // shown, it stays 0, and the cursor goes back to 0.
                    cardIndex = ItemInfo._instance.IteminfoDict[i].id+1;
                    //查看是否有此卡牌
                    {
                        var libs = librarys.Where(c => c.cardid == ItemInfo._instance.IteminfoDict[i].id).FirstOrDefault();
                        // FirstOrDefault on the struct list yields cardid 0 when the card is not
                        // owned, and such cards are drawn at 0.4 alpha.
                        if (libs.cardid == 0)
                        {
                            //没有就拿暗的显示
                            newCard.transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
                        }
                    }
                    // cardIndex here holds the dictionary key, not a list position.
                    cb.cardIndex = i;
                    cb.rc = this;
                    cb.choose_state = false;
                    cb.Cardnum_img.SetActive(false);
                    cb.chooseAct(false);
                    cb.Show(ItemInfo._instance.IteminfoDict[i].id);
                    cb.Card_show = Card_Show;
                }
                else if (SetId(ItemInfo._instance.IteminfoDict[i].id) == type)
                {
                    //实例化预制件
                    GameObject newCard = Lom.LibPop(false);
                    newCard.GetComponent<Mycard>().enabled = false;
                    newCard.GetComponent<SCCtrl>().enabled = true;
                    newCard.transform.SetParent(co2.transform, false);
                    //给CardShow.cs实例卡牌赋值
                    CardShow cb = newCard.GetComponent<CardShow>();
                    cb.cardid = ItemInfo._instance.IteminfoDict[i].id;
                    cardIndex = ItemInfo._instance.IteminfoDict[i].id + 1;
                    {
                        var libs = librarys.Where(c => c.cardid == ItemInfo._instance.IteminfoDict[i].id).FirstOrDefault();
                        if (libs.cardid == 0)
                        {
                            //没有就拿暗的显示
                            newCard.transform.GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
                        }
                    }
                    cb.cardIndex = i;
                    cb.rc = this;
                    cb.choose_state = false;
                    cb.Cardnum_img.SetActive(false);
                    cb.chooseAct(false);
                    cb.Show(ItemInfo._instance.IteminfoDict[i].id);
                    cb.Card_show = Card_Show;
                }
            }
        }
        chick = false;
        cindex = cardIndex;
    }
    //显示牌组卡牌
    public void CombatDeck()
    {
        int a = 0;
        // Shows every pile entry from the cursor to the end in one pass.
        a = Combatdeck.Count - cindex;
        for (int i = cindex; i < cindex + a; i++)
        {
            //实例化预制件,给用途给类型
            GameObject newCard = Lom.LibPop(false);
            newCard.GetComponent<Mycard>().enabled = false;
            newCard.GetComponent<SCCtrl>().enabled = true;
            newCard.transform.SetParent(cm.Deckshowcos, false);
            CardShow cb = newCard.GetComponent<CardShow>();
            cb.cardid = Combatdeck[i];
            cb.rc = this;
            cb.choose_state = false;
            //设置卡牌图片并隐藏颜色
            cb.Cardnum_img.SetActive(false);
            cb.Show(Combatdeck[i]);
            cb.Card_show = Card_Show;
        }
        // The cursor moves by step, not by the number of cards shown.
        cindex += step;
    }
    //打开弹窗
    public void SelectBoxShow(int state=0, string txtbase = "")
    {
        // Selectbox_state decides which branch SelectBox_true runs when the box is confirmed.
        Selectbox.SetActive(true);
        Selectbox_txt.text = txtbase;
        Selectbox_state = state;
    }
    //打开弹窗确认无尽关卡重置
    public void LayerChongzhi()
    {
        // Opens the confirm box in state 2, which SelectBox_true handles by clearing the
        // endless-layer data.
        SelectBoxShow(2, "确定重置无尽关卡层数么");
    }
    //存储类
    [System.Serializable]
    public struct PlayDeck
    {
        /// <summary>
        /// Serializable, so Unity can store these fields in the inspector and in serialized data.
        /// </summary>
        public int fbid;
        public int lv;
        public int speed;
        public float hpold_max;
        public float mpold_max;
        public int mycard_num;
        public int mycardstart_num;
        public List<int> State_Start;
        public List<int> deck;
    }
    [System.Serializable]
    public struct List_int
    {
        public List<int> list;
    }
    [System.Serializable]
    public struct card_img
    {
        public int id;
        public Sprite CardFaceArtwork;
    }
    [System.Serializable]
    public struct libraryes
    {
        /// <summary>
        /// num is the number of copies owned and ducknum how many are not in the chosen deck, as
        /// librarye_num computes; a default entry with cardid 0 stands for "not owned".
        /// </summary>
        public int cardid;
        public int num;
        public int ducknum;
    }
}
