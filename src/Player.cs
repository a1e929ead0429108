/*
 * Tracks a card-battle player's health, mana, armor, experience and level, plus the status effects
 * that change how hits, heals and mana changes land. Each effect is stored twice: State holds its
 * id and accumulated value, and Stateprefabe_obj holds the pooled UI object whose Player_State
 * shows it. Stateperfab_creat either stacks onto an existing entry or appends to both lists
 * together, so the same index refers to the same effect in each. Hp_update, Hpupdate and Mp_update
 * walk the player's and the enemy's effects to adjust a value, then show a floating number and a
 * colored flash. Unless they return early, they finish with Stateshow, which clamps values,
 * applies level-ups and refreshes the text, while Update eases the bars toward the current values
 * each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Forindexs;
using Random = UnityEngine.Random;
public class Player : MonoBehaviour
{ 
    public List<int> MowangList = new List<int>(0); //第一个int 脚本名id，第二个int 魔王牌id
    /// <summary>
    /// Start_state reads this list at index playerid-1, so entry 0 belongs to character 1.
    /// </summary>
    [System.Serializable]
    public struct Play_start //角色初期值结构体
    { 
        public int hpmax_start;
        public int mpmax_start;
    };
    /// <summary>
    /// Stateshow reads this list at index id-1 on every level-up, so it needs one entry per
    /// character id.
    /// </summary>
    [System.Serializable]
    public struct Play_up//角色升级初期值结构体
    { 
        public int hp_up;
        public int mp_up;
    };

    public int id;
    public float hp;
    /// <summary>
    /// Displayed health that Update moves gradually toward hp; only this value drives the bar fill.
    /// </summary>
    public float hp_old;
    public float hp_max;
    /// <summary>
    /// Base maximum health before the percentage bonus of state 3021 in Hpup; level-ups raise this
    /// value, not hp_max.
    /// </summary>
    public float hpold_max;
    /// <summary>
    /// Absorbs physical hits in Hp_update; it is changed through state 901 in Stateperfab_creat,
    /// both when it grows and when it is used up.
    /// </summary>
    public float armor;
    public float mp;
    public float mp_old;
    public float mp_max;
    public float mpold_max;
    /// <summary>
    /// Experience; whenever it reaches ex_max, Stateshow spends it on level-ups.
    /// </summary>
    public float ex;
    public float ex_max;
    public int Lv;
    public int speed;
    public float money;
    /// <summary>
    /// Added to incoming damage only for physical hits; state 420 raises it. Damage is negative, so
    /// a positive value makes the hit smaller.
    /// </summary>
    public float Wbreaks;
    /// <summary>
    /// Added to every incoming hit; state 2008 raises it.
    /// </summary>
    public float breaks;
    /// <summary>
    /// Added to mana loss in Mp_update; state 418 raises it.
    /// </summary>
    public float mp_breaks;
    public float delnum;
    public int card_num;//抽卡数量
    public int mycard; //我的卡牌数量
    public int mycard_num; //每回合增加卡牌数量

    public int mycardstart_num;
    public List<Play_start> pls; //角色初期值结构体列表
    public List<Play_up> pu; //角色升级初期值结构体列表

    /// <summary>
    /// Kept index-aligned with Stateprefabe_obj, because Stateperfab_creat appends to both at the
    /// same moment.
    /// </summary>
    public List<State_num> State; //状态效果
    /// <summary>
    /// Ids that Statecreat turns into effects at game start, each with value 1; Start_state fills
    /// it from the chosen character.
    /// </summary>
    public List<int> State_Start; //状态效果
    public List<GameObject> Stateprefabe_obj; //状态预制体
    public Text hp_txt;
    public Text mp_txt; 
    public Text ex_txt;
    public Text Lv_txt;
    public Image playHphealthBar;
    public Image playMphealthBar;
    public Image playExhealthBar;
    public Image GetHit_img; //回血掉血图片，闪白红绿
    public int DeckNumup; //套牌上限
    public int DeckNumdown; //套牌下限
    public Transform State_tr; //状态父物体
    public Transform txtcos; //伤害数值生成位置
    public Enemy Enemycs; //敌方脚本
    public GridLayoutGroup StateGg; //状态网格父物体
    private RotateCard rc; //旋转卡牌脚本
    private GameManager gm; //游戏管理脚本
    private ForIndex fi; //查找脚本
    private Player_State ps; //临时角色效果储存
    static public int card_id;
    static public GameObject cardobj;
    /// <summary>
    /// Caches the RotateCard and GameManager on this same GameObject. State is replaced with an
    /// empty list here, so any entries set in the inspector are dropped.
    /// </summary>
    private void Awake()
    {
        rc = GetComponent<RotateCard>();
        gm = GetComponent<GameManager>();
        State = new List<State_num>();
        fi = new ForIndex();
    }
    ListObjManager lom; //物体池脚本
    // Start is called before the first frame update
    void Start()
    {
        // Taken in Start rather than Awake, so the pool singleton has had its own Awake by now;
        // new effects in Stateperfab_creat depend on it.
        lom = ListObjManager._instance;
        hpold_max = hp_max; //最大血量初始化
        Stateshow(); //状态显示
    }
    // Update is called once per frame
    void Update()
    {
        // Lerp by Time.deltaTime closes only a fraction of the gap each frame. For example, hp_old
        // 100, hp 50 and a frame of 0.02 s give 99, so the bar slides down over many frames.
        if (hp_old != hp)
        {
           hp_old=Mathf.Lerp(hp_old,hp,Time.deltaTime);//血量slider变化
            playHphealthBar.fillAmount = hp_old/hp_max;
        }
        if (mp_old != mp)
        {
            mp_old = Mathf.Lerp(mp_old, mp, Time.deltaTime);//魔力slider变化
            playMphealthBar.fillAmount = mp_old / mp_max;
        }
        if (GetHit_img.gameObject.activeInHierarchy == true) //回血掉血图片渐变过程
        {
            // The flash fades toward transparent every frame, and the image is hidden only once
            // alpha reaches exactly 0.
            GetHit_img.color = Color.Lerp(GetHit_img.color, Color.clear, Time.deltaTime);
            if (GetHit_img.color.a == 0)
            {
                GetHit_img.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 状态预制体生成
    /// </summary>
    /// <param name="stateid">状态id</param>
    /// <param name="num">状态数值</param>
    /// <param name="roundnum">倒计时存活周期</param>
    /// <param name="destroy_roundnum">剩余存活周期</param>
    public void Stateperfab_creat(int stateid, int num, int roundnum = 0, int destroy_roundnum = 0)
    {
        // Becomes true when a stackable effect with this id already exists, which skips creating a
        // new object.
        bool open = false;
        // These four ids change a stat field on every call, before the list is searched, whether
        // the effect is new or stacking.
        if (stateid == 901)
        {
            armor += num;
        }
        if (stateid == 2008)
        {
            breaks += num;
        }
        if (stateid == 418)
        {
            mp_breaks = mp_breaks + num;
        }
        if (stateid == 420)
        {
            Wbreaks += num;
        }
        // Only ids in this case list stack onto an existing entry. Any other id that is already
        // present leaves open false and gets a further, separate entry and object below.
        for (int i = 0; i < State.Count; i++)//遍历本地列表
        {
            if (stateid == State[i].id)//如果需要的效果以存在
            {
                switch (stateid)//这些特定的数值，存在后页会加相应数值，并执行相应脚本
                {
                    case 209:
                    case 317:
                    case 401:
                    case 402:
                    case 403:
                    case 404:
                    case 414:
                    case 418:
                    case 419:
                    case 420:
                    case 901:
                    case 2008:
                    case 3020:
                    case 3021:
                    case 3022:
                    case 3023:
                    case 3024:
                    case 3025:
                        open = true;
                        // A value of 0 only confirms that the effect exists and changes nothing.
                        if (num != 0)//如果加值不为0
                        {
                            State[fi.Forindex(State, stateid)].num += num;//库存加值
                            Stateprefabe_obj[i].GetComponent<Player_State>().Num(num);//调用数值脚本
                        }
                        break;
                }
            }
        }
        if (open == false)//如果效果不存在
        {
            // New effect: take a pooled object, wire its references, start it, set its sprite and
            // value, then append the object and a matching State_num entry so both lists stay
            // aligned.
            GameObject obj = lom.StatePop();//取出一个状态图片
            obj.transform.SetParent(State_tr, false);//设置子物体
            Player_State ps = obj.GetComponent<Player_State>();//预制体存储脚本克隆
            ps.gm = gm;//游戏管理脚本克隆
            ps.em = Enemycs;//击败敌人脚本克隆
            ps.id = stateid;//预制体id记录
            ps.pl = this;//脚本克隆
            ps.Star(stateid); //调用预制体启动函数
            ps.destroy_roundnum = destroy_roundnum;//记录预制体的剩余存活周期
            ps.roundnum = roundnum;//记录预制体倒计时存活周期
            ps.Coroutine_open(true);//是否开启协程
            cardimg(ps, stateid);//图片切换
            ps.Num(num);//效果数值赋值
            Stateprefabe_obj.Add(obj);
            State_num s = new State_num();//记录新增状态
            // A new State_num starts at 0, so the stored value equals num.
            s.num = s.num + num;//数值加
            s.id = stateid;//赋值id
            State.Add(s); 
        }
    }
    /// <summary>
    /// 图片切换
    /// </summary>
    /// <param name="ps">效果预制体存储脚本对象</param>
    /// <param name="cardID">状态id</param>
    public void cardimg(Player_State ps, int cardID) //图片切换
    {
        // Linear search through rc.cardimg by id, where the first match wins. With no match,
        // element 0 is used, so the array must not be empty.
        for (int i = 0; i < rc.cardimg.Length; i++)
        {
            if (rc.cardimg[i].id == cardID)
            {
                ps.image.sprite = rc.cardimg[i].CardFaceArtwork;    //我是图片
                return;
            }
        }
        ps.image.sprite = rc.cardimg[0].CardFaceArtwork;    //我是图片//没找到相对应的就赋值默认图片
    }
    /// <summary>
    /// 玩家扣血
    /// </summary>
    /// <param name="damage">扣血数值打分，但值</param>
    /// <param name="physical">物理还是魔法</param>
    /// <param name="player">玩家是否有魔抗buff</param>
    public void Hp_update(float damage,bool player,bool physical=true)
    {
        // A negative value is a hit and any other value, including 0, goes through the heal path
        // and shows as "+0" when zero.
        GetHit_img.gameObject.SetActive(true);//出现扣血掉血图片
        if (damage<0)//扣血流程
        {
            // First pass over the player's own effects. 112 dodges when Random.Range(0,10) returns
            // 0 (1 in 10), 320 dodges at 1 in 2, 414 adds its value and 2015 doubles the damage. A
            // dodge returns before the sound, the number and Stateshow. List order matters: -10
            // with 414 at 3 and then 2015 gives -14, while the reverse order gives -17.
            for (int i=0;i< State.Count;i++)//闪避
            {
                int statid = State[i].id;
                switch (statid)
                {
                    case 112:
                        if (Random.Range(0, 10) == 0)//数值范围十分之一
                        {
                            GameObject dodgeobj = rc.Lom.numtxtPop();//生成伤害数值
                            dodgeobj.transform.SetParent(txtcos, false);//设置位置
                            dodgeobj.GetComponent<TextObj>().play = true;//设置动画播放
                            dodgeobj.GetComponent<TextObj>().Show("闪避", "brown");//设置数值和颜色。
                            return;//伤害为0
                        }
                        break;
                    case 320:
                        if (Random.Range(0, 2) == 0)//数值范围二分之一
                        {
                            GameObject dodgeobj = Instantiate(ItemInfo._instance.Num_txt);//生成预制体

                            dodgeobj.transform.SetParent(txtcos, false);//设置位置
                            dodgeobj.GetComponent<TextObj>().play = true;//设置动画播放
                            dodgeobj.GetComponent<TextObj>().Show("闪避", "brown");
                            return;
                        }
                        break;
                    case 414:
                        damage += State[i].num;//按照内部数值消减伤害
                        break;
                    // Gives effect 112 a second 1-in-10 roll whenever 2004 is also present.
                    case 2004:
                        for (int j = 0; j < State.Count; j++)
                        {
                            int stateid = State[j].id;
                            if (stateid == 112)
                            {
                                if (Random.Range(0, 10) == 0)
                                {
                                    GameObject dodgeobj = Instantiate(ItemInfo._instance.Num_txt);//生成预制体

                                    dodgeobj.transform.SetParent(txtcos, false);
                                    dodgeobj.GetComponent<TextObj>().play = true;//设置动画播放
                                    dodgeobj.GetComponent<TextObj>().Show("闪避", "brown");
                                    return;
                                }
                            }
                        }
                        break;
                    case 2015:
                        damage = damage * 2;//双倍伤害
                        break;
                }
            }
            // Enemy effects that reshape the hit. 141 subtracts 1, which makes the hit larger. 143
            // doubles physical hits. When player is false, 3019 multiplies by the enemy's stored
            // value and 2010 passes half the damage to the enemy's Hp_update.
            for (int i=0;i<Enemycs.State.Count;i++) //检测敌人buff
            {
                int stateId = Enemycs.State[i].id;
                switch (stateId)
                {
                    case 141:
                        damage = damage-1;//获取伤害-1
                        break;
                    case 2010:
                        if (player==false)//魔法反魔伤害生成
                        {
                            Enemycs.Hp_update(damage / 2, true);
                        }
                        break;
                    case 143:
                        if (physical==true)//双倍物理伤害
                        {
                            damage = damage * 2;
                        }
                        break;
                    case 3019:
                        if (player == false)
                        {
                            damage = damage * Enemycs.State[i].num;
                        }
                        break;
                }
            }
            // Second pass over the enemy's effects, using the damage as modified so far. 2023
            // passes it to the enemy. 121, 140 and 145 add it to the counter of the enemy's effect
            // object at the same index i, which depends on the enemy's two lists being aligned.
            // 144 turns the hit non-physical, so Wbreaks and armor are skipped.
            for (int i=0;i<Enemycs.State.Count;i++)//检测敌人buff
            {
                int stateId = Enemycs.State[i].id;
                switch (stateId)
                {
                    case 2023:
                        Enemycs.Hp_update(damage, false);//反击伤害生成
                        break;
                    case 121:
                        if (player == false)//疯狂伤害增加
                        {
                            if (Enemycs != null)
                            {
                                Enemycs.Stateprefabe_obj[i].GetComponent<Player_State>().damagecount_enemy += damage;//敌方物体池
                            }
                        }
                        break;
                    case 140:
                        if (player == false)//死亡8委屈伤害监测
                        {
                            if (Enemycs != null)
                            {
                                Enemycs.Stateprefabe_obj[i].GetComponent<Player_State>().damagecount_enemy += damage;//敌方物体池
                            }
                        }
                        break;
                    case 144:
                        physical = false; //抵挡物理伤害
                        break;
                    case 145:
                        if (player == false)
                        {
                            if (Enemycs != null)
                            {
                                Enemycs.Stateprefabe_obj[i].GetComponent<Player_State>().damagecount_enemy += damage;//敌方物体池
                            }
                        }
                        break;
                }
            }
            // After the reductions the result is clamped to at most 0, so a reduction can't turn a
            // hit into a heal. For example, -5 with breaks 8 gives 3, which becomes 0.
            if (physical==true)
            {
                damage = damage + Wbreaks;//物理伤害减免
            }
            damage = damage + breaks;//伤害减免
            if (damage > 0) //伤害出现正数时归零
            {
                damage = 0;
            }
            // State 312 cancels the hit completely, after every other adjustment.
            for (int i = 0; i < State.Count; i++)
            {
                int stateId = State[i].id;
                if (stateId == 312)
                {
                    damage = 0; //完全闪避
                }
            }
            // Reflection only runs for a hit that is still nonzero. 134 returns the full damage
            // and 135 returns 20% cast to int, which truncates toward zero (-7 gives -1.4, which
            // becomes -1). Both require a physical hit with player false. Under 2004 they are
            // checked again without the player condition, so they can trigger twice.
            if (damage < 0) //真正开始扣血
            {
                for (int i = 0; i < State.Count; i++)
                {
                    int stateId = State[i].id;
                  switch (stateId)
                        {
                        case 134: //荆棘
                        if (physical == true && player == false)
                        {
                                Enemycs.Hp_update(damage, true, false);
                        }
                        break;
                        case 135://蔷薇
                        if (physical == true && player == false)
                            {
                                Enemycs.Hp_update((int)(damage * 0.2f), true, false);
                            }
                            break;
                        case 2004:
                            for (int j = 0; j < State.Count; j++)
                            {
                                int stateid2 = State[j].id; //选择的id
                                switch (stateid2)
                                {
                                    case 134:
                                        if (physical == true)//如果物攻
                                        {
                                            Enemycs.Hp_update(damage, true, false);//敌方扣血
                                        }
                                        break;
                                    case 135:
                                        if (physical == true)//如果物攻               
                                        {
                                            Enemycs.Hp_update((int)(damage * 0.2f), true, false);//敌方扣血
                                        }
                                        break;
                                }
                            }
                            break;
                            default:
                                break;
                        }
                }
                // With armor, a physical hit goes through state 901, which adds the negative
                // damage to armor, and any overflow comes off hp. For example, armor 5 and a hit
                // of -8 leave armor at -3, so hp loses 3 and armor is set to 0. A non-physical hit
                // skips armor.
                if (armor > 0)
                {
                    if (physical == true)//物理状态和护盾外状态
                    {
                        Stateperfab_creat(901, (int)damage);//护盾扣血
                        if (armor < 0)
                        {
                            float s = 0 - armor;
                            hp = hp - s;
                            armor = 0;//护盾消失
                        }
                    }
                    else if (physical == false)
                    {
                        hp = hp + damage;//魔法伤害无视护盾
                    }
                }
                else
                {
                    // With no armor, state 2014 grants armor equal to the size of the hit, but the
                    // break only ends the search, so hp still takes the full hit.
                    for (int i = 0; i < State.Count; i++)
                    {
                        if (State[i].id == 2014)//魔法转护盾扣血
                        {
                            Stateperfab_creat(901,(int)Mathf.Abs(damage));//护盾扣血
                            break; //优先判断护盾
                        }
                    }
                    hp = hp + damage;
                }
                // Called after every hit that got past the zero checks, before the flash and the
                // number are shown.
                gm.EnemyOver();//寄包了就胜利
            }
            // The red flash only runs when the hit landed and no armor is left. If an iTween is
            // already running on the image, its color is set directly instead of starting another
            // tween.
            if ((damage < 0) && (armor<=0))//受击红光闪烁,护盾监测
            {
                if (GetHit_img.gameObject.GetComponent<iTween>())
                {
                    GetHit_img.color = new Color(1, 0, 0, 1);//不透明
                }
                else
                {
                    iTween.ColorTo(GetHit_img.gameObject, new Color(1,0,0,1), 0.5f);//透明
                }
            }
            // The sound and the number also play when the hit was reduced to 0, so the number then
            // reads 0.
            SoundManager._instance.Play("jkz", new Vector3(0, 0, 0));//受伤音效
            GameObject dodgeobj2 = rc.Lom.numtxtPop();//伤害数字生成
            dodgeobj2.transform.SetParent(txtcos, false);//父物体
            dodgeobj2.GetComponent<TextObj>().play = true;//执行动画
            dodgeobj2.GetComponent<TextObj>().Show(damage.ToString(), "red");//显示伤害数值
        }
        else//治疗流程
        {
            // Stage state 4003 blocks healing with a text popup and returns before Stateshow.
            for (int i = 0; i < gm.fbs.Gk_State.Count; i++)
            {
                if (gm.fbs.Gk_State[i] == 4003) //禁疗状态
                {
                    GameObject forbidobj = Instantiate(ItemInfo._instance.Num_txt);//生成预制体

                    forbidobj.transform.SetParent(txtcos, false);//设置位置
                    forbidobj.GetComponent<TextObj>().play = true;//设置动画播放
                    forbidobj.GetComponent<TextObj>().Show("禁疗", "brown");
                    return;//禁止治疗
                }
            }
            // 126 blocks healing silently. 142 turns any overflow above hp_max into armor, and
            // Stateshow later clamps hp; for example, hp 90, max 100 and a heal of 20 give 10
            // armor. 2019 doubles the heal, so if it comes before 142 in the list, the overflow is
            // computed on the doubled amount. Under 2004, 126 and 142 are checked again.
            for (int i = 0; i < State.Count; i++)
            {
                int stateId = State[i].id;
                switch (stateId)
                {
                    case 126://禁止回血
                        return;//禁止治疗
                    case 142:
                        if (hp + damage > hp_max)//禁止超核回血
                        {
                            Stateperfab_creat(901, (int)(hp + damage - hp_max));
                        }
                        break;
                    case 2019://血量增加
                        damage = damage * 2;
                        State_show(2019);
                        break;
                    case 2004:
                        for (int j = 0; j < State.Count; j++)
                        {
                            int stateId2 = State[j].id;
                            switch (stateId2)
                            {
                                case 126://禁止回血
                                    return;//禁止治疗
                                case 142:
                                    if (hp + damage > hp_max)//禁止超核回血
                                    {
                                        Stateperfab_creat(901, (int)(hp + damage - hp_max));
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
            hp = hp + damage;
            SoundManager._instance.Play("回血1", new Vector3(0, 0, 0));//回血音效               
            if (GetHit_img.gameObject.GetComponent<iTween>())
            {
                GetHit_img.color = new Color(0, 1, 0, 1);
            }
            else
            {
                iTween.ColorTo(GetHit_img.gameObject, new Color(0, 1, 0, 1), 0.5f);
            }
            GameObject dodgeobj = rc.Lom.numtxtPop();
            dodgeobj.transform.SetParent(txtcos, false);
            dodgeobj.GetComponent<TextObj>().play = true;
            dodgeobj.GetComponent<TextObj>().Show("+" + damage.ToString(), "green");
        }
        Stateshow();
    }
    /// <summary>
    /// 玩家回复生命值
    /// </summary>
    /// <param name="damage"></param>
    public void Hpupdate(float damage)
    {
        for (int i = 0; i < State.Count; i++)
        {
            int stateId = State[i].id;
            switch (stateId)
            {
                case 142:
                    if (hp + damage > hp_max)
                    {
                        Stateperfab_creat(901, (int)(hp + damage - hp_max));//转化为护盾
                    }
                    break;
                case 2019:
                    damage = damage * 2;//指数回复
                    State_show(2019);
                    break;
            }
        }
        hp = hp + damage;
        SoundManager._instance.Play("回血1", new Vector3(0, 0, 0));
        if (GetHit_img.gameObject.GetComponent<iTween>())
        {
            GetHit_img.color = new Color(0, 1, 0, 1);
        }
        else
        {
            iTween.ColorTo(GetHit_img.gameObject, new Color(0, 1, 0, 1), 0.5f);
        }
        GameObject dodgeobj = rc.Lom.numtxtPop();//生成数值
        dodgeobj.transform.SetParent(txtcos, false);
        dodgeobj.GetComponent<TextObj>().play = true;//动画播放
        dodgeobj.GetComponent<TextObj>().Show("+" + damage.ToString(), "green");
        Stateshow();
    }
    /// <summary>
    /// 魔法值更新
    /// </summary>
    /// <param name="damage">数值</param>
    public void Mp_update(float damage)
    {
        // A positive value is a gain and any other value goes through the loss path.
        if (damage > 0)
        {
            mp = mp + damage;
            // Effects 116 and 117 count mana gained. The shared ps field is overwritten by this
            // loop.
            for (int i = 0; i < Stateprefabe_obj.Count; i++)
            {
                ps = Stateprefabe_obj[i].GetComponent<Player_State>();
                if (ps.id == 116 || ps.id == 117)
                {
                    ps.mpcount_play += damage;//魔法计数器
                }
            }
            SoundManager._instance.Play("回血1", new Vector3(0, 0, 0));
            if (GetHit_img.gameObject.GetComponent<iTween>())
            {
                GetHit_img.color = new Color(0, 0, 1, 1);
            }
            else
            {
                iTween.ColorTo(GetHit_img.gameObject, new Color(0, 0, 1, 1), 0.5f);//效果图片
            }
            GameObject dodgeobj = rc.Lom.numtxtPop();//生成伤害数值
            dodgeobj.transform.SetParent(txtcos, false);
            dodgeobj.GetComponent<TextObj>().play = true;
            dodgeobj.GetComponent<TextObj>().Show("+" + damage.ToString(), "blue");
        }
        else
        {
            // mp_breaks shrinks the loss, and the clamp keeps it from turning into a gain; for
            // example, -4 with mp_breaks 6 becomes 0.
            damage = damage + mp_breaks;//法力破裂数值
            if (damage > 0) //出现正数
            {
                damage = 0;//归零
            }
            for (int i = 0; i < Stateprefabe_obj.Count; i++)//计数器
            {
                ps = Stateprefabe_obj[i].GetComponent<Player_State>();
                if (ps.id == 117)
                {
                    // After clamping, damage is zero or less; the counter grows by the mana actually
                    // lost, at most the current mp.
                    ps.mpminuscount_play = ps.mpminuscount_play - Mathf.Clamp(damage, -mp, 0);//魔法消减计数器
                }
            }
            mp = mp + damage;
        }
        Stateshow();
    }
    /// <summary>
    /// 状态更新
    /// </summary>
    public void Stateshow()
    {
        // Stateshow runs after every change, so this keeps hp and mp inside 0 to their maximums,
        // for example after an overheal.
        hp = Mathf.Clamp(hp, 0, hp_max);//设置min，max
        mp = Mathf.Clamp(mp, 0, mp_max);
        // Each level costs the current ex_max, which then doubles and is capped at Lv*Lv*10. For
        // example, ex 25, ex_max 10 and Lv 1 give Lv 2, ex 15 and ex_max 20 (the cap is 40), and
        // the loop stops because 15 < 20.
        while (ex >= ex_max)//动态循环
        {
            Lv=Lv+1;
            ex -= ex_max;//剩余经验
            ex_max = ex_max * 2;//升级所需经验*2
            ex_max = Mathf.Clamp(ex_max, 0, Lv*Lv*10);//限制经验上限
            // Needs id to be at least 1 (set by Start_state). Only the base maximums rise here,
            // and hp_max and mp_max change only when Hpup recomputes them.
            hpold_max= hpold_max+pu[id-1].hp_up;//升级加血限制
            mpold_max=mpold_max+pu[id-1].mp_up;//升级加蓝限制
            // Odd levels and levels 2, 4, 8 and 10 each add one speed. Other even levels, such as
            // 6 and 12, add nothing.
            if (Lv%2==1)
            {
                mycardstart_num++;//抽数量增加
                speed++;   //攻速增加
            }
            else if (Lv==2|| Lv==4|| Lv==8|| Lv==10)
            {
                mycard_num++;//初始牌量增加
                speed++;   //攻速增加
            }
        }

        // The shown values are truncated to whole numbers, not rounded.
        hp_txt.text = ((int)hp).ToString() + "/" + ((int)hp_max).ToString();//生命显示
        mp_txt.text = ((int)mp).ToString() + "/" + ((int)mp_max).ToString();//魔力显示
    }
    public void Hpup1() //角色最大值回复前摇0.1s
    {
        // Invoke looks the method up by name string, so renaming Hpup breaks this call silently.
        Invoke("Hpup", 0.1f);
    }
    public void Hpup()//角色最大值回复
    {
        // Rebuilds each maximum from its base value and percentage. For example, hpold_max 200
        // with a 3021 value of 25 gives 250. A maximum with no matching effect is left as it is,
        // and Stateshow then clamps hp and mp to the new limits.
        for (int i = 0; i < State.Count; i++)
        {
            if (State[i].id == 3021)
            {
                hp_max = hpold_max * (1+State[i].num / 100f); //血量核值更新
            }
            else if (State[i].id == 3022)
            {
                mp_max = mpold_max * (1+State[i].num / 100f);//魔力核值更新
            }
        }
        Stateshow();
    }
    public void State_show(int id)//状态图片及数值动画呈现
    {
        // Plays the animation on every effect object with this id, including duplicate entries.
        for (int i = 0; i < Stateprefabe_obj.Count; i++)
        {
            Player_State state = Stateprefabe_obj[i].GetComponent<Player_State>();
            if (state.id == id)
            {
                state.Animshow();
            }
        }
    }
    /// <summary>
    /// 游戏开始状态效果生成
    /// </summary>
    public void Statecreat ()
    {
        // Each start id is created with value 1, through Statecreat1 so that the special ids get
        // their round counts.
        for (int i=0;i< State_Start.Count;i++)
        {
            Statecreat1(State_Start[i],1); //状态效果生成
        }
    }
    /// <summary>
    /// 特殊回合的状态生成
    /// </summary>
    /// <param name="stateid">状态id</param>
    /// <param name="num">状态数值</param>
    public void Statecreat1(int stateid,int num=1) //状态效果生成
    {
        // 2022 and 3007 to 3009 are given round counts of 1, 4, 3 and 2. Every other id gets 0,
        // and destroy_roundnum is always 0.
        switch (stateid)
        {
            case 2022: //法力运转在本回合结束时，如果角色不拥有这张牌，获得这张牌
                Stateperfab_creat(stateid, num,1, 0);
                break;
            case 3007:  //所有状态计数器加1   马拉巴乌斯
                Stateperfab_creat(stateid, num, 4, 0);
                break;
            case 3008:  //所有状态计数器加1   贝亚特丽斯
                Stateperfab_creat(stateid, num, 3, 0);
                break;
            case 3009:  //所有状态计数器加1   阿沃隆
                Stateperfab_creat(stateid, num, 2,0);
                break;
            default:
                Stateperfab_creat(stateid, num, 0);
                break;
        }

    }
    /// <summary>
    /// 角色选择时
    /// </summary>
    /// <param name="playerid">角色选择id</param>
    public void Start_state(int playerid)
    {
        // Runs only while id is not yet set, so a character can be chosen once. playerid must be
        // from 1 to pls.Count, and ids outside 1 to 9 get stats but no start effects.
        if (id<=0)
        {
            State_Start.Clear();
            id = playerid;
            hp_max = hpold_max = pls[playerid-1].hpmax_start;
            mp_max = mpold_max = pls[playerid - 1].mpmax_start;
            switch (playerid)
            {
                case 1:
                    State_Start.Add(2001);
                    State_Start.Add(2002);
                    break;
                case 2:
                    State_Start.Add(2004);
                    State_Start.Add(2005);
                    State_Start.Add(2006);
                    break;
                case 3:
                    State_Start.Add(2007);
                    State_Start.Add(2009);
                    break;
                case 4:
                    State_Start.Add(2010);
                    State_Start.Add(2011);
                    State_Start.Add(2012);
                    break;
                case 5:
                    State_Start.Add(2013);
                    State_Start.Add(2014);
                    State_Start.Add(2015);
                    break;
                case 6:
                    State_Start.Add(2016);
                    State_Start.Add(2017);
                    State_Start.Add(2018);
                    break;
                case 7:
                    State_Start.Add(2021);
                    State_Start.Add(2020);
                    State_Start.Add(2019);
                    break;
                case 8:
                    State_Start.Add(2022);
                    State_Start.Add(2023);
                    break;
                case 9:
                    State_Start.Add(2024);
                    State_Start.Add(2025);
                    break;
                default:
                    break;
            }
        }
    }
}
/// <summary>
/// 自定义状态数值结构体
/// </summary>
[System.Serializable]//调试模式下在面板显示
public class State_num
{
    /// <summary>
    /// Matches the id used by Stateperfab_creat and Hp_update. Because State_num is a class,
    /// State[i].num += changes the stored entry in place.
    /// </summary>
    public int id;
    /// <summary>
    /// Running total of every value added or removed for this effect.
    /// </summary>
    public int num;
}
