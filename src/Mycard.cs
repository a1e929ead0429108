/*
 * A Unity UI card loads its name, type, cost and text from the item table by ID. It swaps between
 * two cloned materials to show a glow or a fade, and animates itself into and out of play. A
 * player card is rotated and tweened once to `pos` through the canvas manager, and the tween's
 * callback hands control back to RotateCard. An enemy card uses the "Enemy" animator path instead.
 * Pressing and releasing a card either toggles it in the GameManager's selection array (states 3
 * and 4) or plays it (state 2), which Update turns into the Destroy coroutine that fades the card
 * and recycles it through rc.Lom once its count reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Mycard : MonoBehaviour
{  
    //卡牌ID
    public int cardID;
    //状态0:消失,1:出现,2:使用,22:使用中(用于test)
    public int cardState=0;
    Animator anim;
    //转正完毕后方可使用
    public int star = 0;
    public CanvasManager cm;
    public RotateCard rc;
    public  Text cardname,cardbase,cardtype_txt,magic_txt;
    public Image img;
	public GameObject magic_img;
    public int cardtype;//1-7
    public float damage, money, magic,magic_old;
    public bool Play;//是否为玩家打牌
    public int target;//目标(0:无任何对象，1：敌人，2：自己，3：敌我均有)
    public int priority;//是否优先打出(0：普通，1：优先，2：最优先)
    public int remove;//是否为消除牌(0：无,1：消除)
    public bool copy=false;//是否为复制牌
    //动画Hashtable
    public Hashtable cardmove=new Hashtable{};
 
    public GameManager gm;
	Vector3 v3;
	public Vector3 pos;
    public int cardnum=0;
    //双材质球
    public List<Material> ml;
    /// <summary>
    /// Per-card clones of ml: index 0 is the face material with the glow, index 1 the fade
    /// material; cloning keeps SetFloat on one card from changing every card that shares ml.
    /// </summary>
    public List<Material> lm;
    /// <summary>
    /// cardShader compares this with lm[0], so the glow only shows while the face material is
    /// active.
    /// </summary>
    private Material this_ml;
    Items iteminfo;
    private void Awake()
    {
        // The indices 0 and 1 used later assume lm starts empty and ml holds at least two
        // materials.
        for(int i=0;i<ml.Count;i++)
        lm.Add(Instantiate(ml[i]));   
        anim = GetComponent<Animator>();
    }
    void Start()
    {
        // rc must be assigned before Start, since gm is taken from it.
        gm = rc.gm;
        Initialize(cardID);
        // A child with no Image is expected to carry a Text, except Base_txt, which is skipped.
        foreach (var item in GetComponentsInChildren<Transform>())//判断
        {
            if (item.GetComponent<Image>())
                item.GetComponent<Image>().material = this.lm[1];
            else if (item.name != "Base_txt")
                item.GetComponent<Text>().material = this.lm[1];
        }
        this_ml=GetComponent<Image>().material = this.lm[0];
        if(!Play)anim.SetBool("Enemy",true);
		else 
		{
            anim.enabled=false;
            rc.cardstate=false;
            // Tween time is the play speed clamped to 0.1–0.4 s; for example, a speed of 1 gives
            // 0.4. The fixed keys are added once here, and only "position" is added per move.
            cardmove.Add("time", Mathf.Clamp(this.gm.cardplayspeed,0.1f,0.4f));
            cardmove.Add("name", "card2");
            cardmove.Add("oncomplete", "OnComplete");
            cardmove.Add("onCompleteTarget", this.gameObject);
				
			// A copy starts fully transparent with _Fade at 0, so that Creat can fade it in.
			if(copy&&star==0)
			{
				foreach(var item in GetComponentsInChildren<Transform>())
				{
					if(item.GetComponent<Image>())
					item.GetComponent<Image>().material=this.lm[1];
					else
					item.GetComponent<Text>().material=this.lm[1];
				}
				this_ml=GetComponent<Image>().material;
				this_ml.SetFloat("_Fade",0);
			}
		}
			

    }
    void OnEnable()
    {
        GetComponent<SCCtrl>().enabled=false;
        // On first activation OnEnable runs before Start, so gm is still unset and the reset is
        // skipped; later enables come from reuse out of the pool.
        if(gm==null)return;
        transform.localScale = new Vector2 (1, 1);
        copy=false;
        cardnum=star=0;
        foreach (var item in GetComponentsInChildren<Transform>())
        {
            if (item.name == "Base_txt")
                item.GetComponent<Text>().material = null;
        }
		// Restores the fade material, which Destroy left lowered, to fully visible.
		lm[1].SetFloat("_Fade",1);
		this_ml=GetComponent<Image>().material = this.lm[0];
        cardShader(0);
        if(!Play)anim.SetBool("Enemy",true);
		else 
		{
            rc.cardstate=false;
            // Hashtable.Add throws on a duplicate key, so "position" is removed here before Update
            // adds it again.
            cardmove.Remove("position");
			if(copy&&star==0)
			{
				foreach(var item in GetComponentsInChildren<Transform>())
				{
					if(item.GetComponent<Image>())
					item.GetComponent<Image>().material=this.lm[1];
					else
					item.GetComponent<Text>().material=this.lm[1];
				}
				this_ml=GetComponent<Image>().material;
				this_ml.SetFloat("_Fade",0);
			}
		}

    }
    public void Initialize(int i)
    { 
        cardID = i;
        SetId(i);
        cardimg();
    }
    public void cardimg()
    {
        // Falls back to the first artwork entry when no entry matches the ID.
        for (int i = 0; i < this.rc.cardimg.Length; i++)
			if (this.rc.cardimg[i].id == this.cardID)
			{
				this.img.sprite = this.rc.cardimg[i].CardFaceArtwork;
				return;
			}
		this.img.sprite = this.rc.cardimg[0].CardFaceArtwork;
    }
    void Update()
    {
        if(cardState==2)
        {
            // Destroy sets cardState to 22 before its first yield, so the coroutine is started
            // only once per play.
            StartCoroutine("Destroy"); 
        }
        if(copy&&star==0)Creat();
		if(!Play) return;
		// A player card not yet placed and not in a selection state is flipped and tweened once;
		// setting star to 1 stops the repeat.
		if(star==0&&!copy&&cardState!=3&&cardState!=4)
		{
            transform.localEulerAngles=new Vector3(-180,180,180);
			star=1;
			cardmove.Add("position", pos);
            cm.UIMoveI(this.gameObject, cardmove);
		}
    }
    //带Copy牌使用后不消除
    public void CopyToku()
    {
        // The exit chain runs in steps one second apart: move up 20, move right 280, then push the
        // card to the pool.
        Invoke("cardDest", 1.0f);
    }
    public void cardDest()
    {
        cm.UIMove(this.gameObject, this.transform.position + Vector3.up * 20, 0.8f);
        Invoke("cardDest1", 1);
    }
    public void cardDest1()
    {
        cm.UIMove(this.gameObject, this.transform.position+Vector3.right*280, 0.8f);
        Invoke("cardDest2", 1);
    }
    public void cardDest2()
    {
        rc.Lom.Push(gameObject, Play);
    }
    public void OnComplete()
    {
        // Tween callback that reopens card input and calls rc.init when rc.show returns false.
        rc.cardstate=true;
        if(!rc.show())
        {
            rc.init();
        }
    }
    //卡牌显示金光
    public void cardShader(int a)
    {
        // The state is stored before the material check, so it changes even when the glow cannot
        // be shown.
        if(cardState==2|| !GameManager.Enemycs) return;
		cardState=a;
        if (this_ml != lm[0]) return;
		if(cardState==1 || cardState == 4)
		{
			// Card 5 glows orange once the enemy is at or below 20% of max hp (e.g. 20 of 100);
			// every other card glows cyan.
			if(cardID==5&&GameManager.Enemycs.hp <=GameManager.Enemycs.hp_max * 0.2f)
            this_ml.SetColor("_Color",new Color(1,(float)100 / 255,0,1)); 
			else this_ml.SetColor("_Color",new Color(0,(float)191 / 255,(float)191 / 255,1));
			this_ml.SetFloat("_Color_switch",1);
			return;
		}
		if(cardState==0||cardState==3) this_ml.SetFloat("_Color_switch",0);
    }
    //根据卡牌携带的id改变信息
    public void SetId(int id)
    {
        iteminfo = ItemInfo._instance.GetItemInfoById (id);
        if (iteminfo == null)
            return;
        cardname.text = iteminfo.itemname;
        cardtype = iteminfo.itemtype;
        switch (cardtype)
        {
            case 0: cardtype_txt.text = "基础牌";break;
            case 1: cardtype_txt.text = "装备牌";break;
            case 2: cardtype_txt.text = "药水牌";break;
            case 3: cardtype_txt.text = "魔法牌";break;
            case 4: cardtype_txt.text = "状态牌";break;
            case 5: cardtype_txt.text = "反打牌";break;
            case 6: cardtype_txt.text = "功能牌";break;
            case 7: cardtype_txt.text = "攻击牌";break;
            case 8: cardtype_txt.text = "多类牌";break;
            case 9: cardtype_txt.text = "防御牌";break;
        }
        // Enemy cards 1 and 326 take their damage from the enemy's level instead of the table.
        if (!Play && (cardID == 1 || cardID == 326))
        {
            damage = GameManager.Enemycs.lv;
        }
		else
		    damage = iteminfo.itemdamage;
        // itemmoney is stored as a string, and int.Parse throws if it is not numeric.
        money = int.Parse(iteminfo.itemmoney);
        magic=iteminfo.itemmagic;
        magic_old=iteminfo.itemmagic;
        magic_show();
        target = iteminfo.target;
        priority = iteminfo.priority;
        remove = iteminfo.remove;
		// Passing 0 rebuilds the text without changing the count.
		Cardnum(0);
    }
    //是否显示卡牌数
    public void Cardnum(int num=1)
    {
        // The text is built from an orange count, an optional copy mark, and the '|' segments,
        // with "damage" replaced by the current value. For example, "Deal |damage| harm" with
        // damage 3 reads "Deal 3 harm". The remove tags are appended last.
        cardnum += num;
        cardbase.text = "<color=orange>[" + cardnum + "]</color>";
        iteminfo = ItemInfo._instance.GetItemInfoById (cardID);
        if (iteminfo == null) { return; }
        string[] BaseTmp = iteminfo.itembase.Split('|');
		if(copy)cardbase.text += "<color=#BA55D3>(复制)</color>";
        for (int i = 0; i < BaseTmp.Length; i++)
        {
            if (BaseTmp[i] == "damage")
                cardbase.text += damage.ToString();
            else
                cardbase.text += BaseTmp[i];
        }
        
        if (remove == 1)
            cardbase.text += "<color=orange>(消除)</color>";
        else if (remove == 2)
            cardbase.text += "<color=orange>(不可复制)</color>";
        else if (remove == 3)
            cardbase.text += "<color=orange>(消除)</color><color=orange>(不可复制)</color>";
    }
	//是否显示魔法消耗
	public void magic_show()
	{
		// The cost icon shows when the base cost is nonzero or the type is 3; the number is red
		// when raised above base and blue when lowered.
		if(magic_old!=0||cardtype==3)
		{	
            magic_img.SetActive(true);
			if(magic>magic_old)magic_txt.text = "<color=red>" + ((int)magic) + "</color>";
			else if(magic<magic_old)magic_txt.text = "<color=blue>" + ((int)magic) + "</color>";
			else magic_txt.text = "<color=black>" + ((int)magic) + "</color>";
		}
        else magic_img.SetActive(false);
	}
    //鼠标点击卡牌
    public void buttondown()
    {
        if(cardState==4)
		{
			for(int i=0;i<gm.xuanzeCard.Length;i++)
			{
				if(gm.xuanzeCard[i]==this.gameObject)
				{
					gm.xuanzeCard[i]=null;
					gm.xuanzeNum-=1;
					cardShader(3);
					return;
				}
			}
		}
		else if(cardState==3)
		{
			// When every slot is filled, the loop stops at slot 0 and replaces that card, leaving
			// xuanzeNum unchanged; otherwise it takes the first empty slot.
			for(int i=0;i<gm.xuanzeCard.Length;i++)
			{
				if(!gm.xuanzeCard[i])
				{
					gm.xuanzeCard[i]=this.gameObject;
					gm.xuanzeNum+=1;
					cardShader(4);
					return;
				}
				else if(gm.xuanzeNum==gm.xuanzeCard.Length)//替换最先选中的卡
				{
					gm.xuanzeCard[i].GetComponent<Mycard>().cardShader(3);
					gm.xuanzeCard[i]=this.gameObject;
					cardShader(4);
					return;	
				}
			}
		}
        // Selection clicks return above, so this blocks only hidden cards and the fall-through
        // cases.
        if(cardState==0||cardState==3||cardState==4) return;
        if(!Play||!this.enabled||gm.gs==GameManager.GameState.RoundMediation) return;
		
        SoundManager._instance.Play ("按下卡", this.transform.position, "2D");
        // The position and sibling index are saved so buttonup can put the card back; a sibling
        // index of childCount draws it on top.
        v3 = transform.localPosition;
        iTween.Stop(this.gameObject);
        transform.localScale = new Vector2(1.4f,1.4f);
        Player.card_id = cardID;
        for (int i = 0; i < rc.root.childCount; i++)
            if (rc.root.transform.GetChild(i).gameObject == this.gameObject)
            {
                posindex = i;
            }
        transform.SetSiblingIndex(rc.root.childCount);
        Player.cardobj = this.gameObject;
    }
	private int posindex;
    public void buttonup()
    {
        // Only the card that was pressed handles the release.
        if (!this.enabled || this.gameObject != Player.cardobj||gm.gs==GameManager.GameState.RoundMediation) return ;
		if(cardState==0||cardState==2 || (cardState==22)||cardState==3||cardState==4||!Play)
		{
            Player.cardobj = null;
            return ;
		}
        else
        {
            SoundManager._instance.StopplayOne();
            // A card released below local y 10 goes back to its hand slot; anything higher is
            // played.
            if (Player.cardobj != null && Player.cardobj.transform.localPosition.y < 10)
            {
                transform.localScale = new Vector2(1, 1);
                transform.localPosition = v3;
                Player.card_id = 0;
                if (Player.cardobj)
                transform.SetSiblingIndex(posindex);
            }
            else if (Player.cardobj)
            {   
                // State 2 makes Update start Destroy; the card leaves the hand list only when this
                // is its last copy.
                Player.cardobj.GetComponent<Mycard>().cardState=2;
                if (cardnum <= 1)
                {
                    rc.item.Remove(Player.cardobj);
                    rc.mycardnum();
                }
                rc.finishing();
            }
        }
        Player.cardobj = null;
    }
	public void Creat()
	{
		this_ml=GetComponent<Image>().material = lm[1];
		// _Fade rises by half the frame time, so a fade from 0 to 1 takes about two seconds, and
		// cardState stays 0 until then.
		this_ml.SetFloat("_Fade",this_ml.GetFloat("_Fade")+Time.deltaTime/2);
		if(this_ml.GetFloat("_Fade")>=1)
		{
			foreach (var item in GetComponentsInChildren<Transform>())
			{
				if (item.name == "Base_txt")
				item.GetComponent<Text>().material = null;
			}
			GetComponent<Image>().material = lm[0];
				this_ml=GetComponent<Image>().material;
				this_ml.SetFloat("_Color_switch",1);
			cardShader(cardState);
			star=1;
		}
		else 
		{
			cardState=0;
		}
	}
    IEnumerator Destroy()
    {
        SoundManager._instance.Play ("卡牌消失", new Vector3(0, 0, 0), "2D");
        // The base text joins the fade material so that it fades together with the face.
        cardbase.material=this_ml = this.GetComponent<Image>().material = lm[1];
        if(Play)
        {
            // Round mediation blocks both buttondown and buttonup until the round resolves.
            gm.gs=GameManager.GameState.RoundMediation;
            gm.roundMediation(this);
        }
        cardState=22;
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            // Every 0.05 s the fade drops by deltaTime × 5 / speed, with speed clamped to 0.4–0.8.
            // At a speed of 0.5 and a deltaTime of 0.016 that is 0.16 per step, so about six steps
            // reach 0.1.
            if(Play)this_ml.SetFloat("_Fade", this_ml.GetFloat("_Fade")-Time.deltaTime*(5/Mathf.Clamp(gm.cardplayspeed,0.4f,0.8f)));
            else this_ml.SetFloat("_Fade", this_ml.GetFloat("_Fade")-Time.deltaTime*(5/Mathf.Clamp(gm.cardplayspeed,0.4f,0.8f)));
            if (this_ml.GetFloat("_Fade") <= 0.1)
            {
                // An enemy card reduces the enemy's hand count and starts mediation only after its
                // fade ends.
                if (!Play)
                {
                    GameManager.Enemycs.handnum -= 1;
                    rc.item_enemy.Remove(this.gameObject);
                    gm.roundMediation(this);
                    rc.Enemycard_show();
                }
                this_ml.SetFloat("_Fade", 1);
                Cardnum(-1);
				
				// With copies left, the card is restored in place as an idle card with state 0
				// instead of going to the pool.
				if(cardnum<=0)
				{
					rc.Lom.Push(this.gameObject, Play);
				}
				else
				{
					cardbase.material=null;
					this_ml= GetComponent<Image>().material = lm[0];
					cardState=0;
					transform.localScale = new Vector2(1, 1);
				}

                StopCoroutine("Destroy");
            }
        }
    }
    public void enemy_card()
    {
        anim.SetTrigger("Xuanzhuan");
        cm.UIMove(this.gameObject, cm.cardShow_pos.position);
        Invoke("ink", Mathf.Clamp(gm.cardplayspeed, 0.4f, 1.5f));
    }
    public void ink()
    {
        cardState= 2;
    }
}
