/*
 * Loads the card table and the plot table from text assets into dictionaries on Awake, and exposes
 * itself through _instance. It also saves and loads binary game files. CreateSaveGo gathers state
 * from the Player, RotateCard, Steor, GameManager and Guanka_UI objects into a Save. SaveByBin and
 * LoadByBin write and read it with BinaryFormatter, under persistentDataPath on Android or
 * dataPath/Resources elsewhere. SetGame pushes a loaded Save back onto those objects. Load_show
 * reads only a save's role id and level, which Wenjianjia uses to list slots and
 * Renwuxuanzewancheng uses to find an existing save for a role.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Linq;
using UnityEngine.SceneManagement;

/**
  * FUNC:Global storage data
  */
public class ItemInfo : MonoBehaviour
{
    #region 变量定义  
    /// <summary>
    /// Assigned in Awake, so it is null until then. Another ItemInfo that awakens later would
    /// replace it.
    /// </summary>
    public static ItemInfo _instance;
    /// <summary>
    /// 读取卡片信息
    /// </summary>
    public TextAsset itemInfoText;
    ///<summary>
    ///读取剧情信息
    ///</summary>
    public TextAsset itemInfo_enemyText;
    ///<summary>
    ///存储音量的音频源对象
    ///</summary>
    public AudioSource ase;
    ///<summary>
    ///存储音量的滑动条
    ///</summary>
    public Slider sld;
    ///<summary>
    ///存储音量的大小
    ///</summary>
    public float Sound_intensity;
    private Forindexs.ForIndex fi;

    public RotateCard rc;
    public CanvasManager cm;
    public GameManager gm;
    public Player pl;
    public Steor steor;
    public Guanka_UI gu;
    public GameObject Xinxi_ui;
    public GameObject Num_txt;
    public GameObject dang;
    public Transform dang_cos;
    /// <summary>
    /// 卡片字典
    /// </summary>
    public Dictionary<int, Items> IteminfoDict = new Dictionary<int, Items>();
    /// <summary>
    /// 情节字典
    /// </summary>
    private Dictionary<int, plot> infoDict_plot = new Dictionary<int, plot>();
    /// <summary>
    /// 获取档位内容
    /// </summary>
    private string fullPath;
    /// <summary>
    /// The file name SaveByBin writes to. When it is null or empty, the name falls back to Bybin
    /// plus pl.id plus .txt. Renwuxuanzewancheng and LoadByBin point it at an existing file, so the
    /// next save overwrites that file.
    /// </summary>
    private string dangfull;
    private string dangname;
    private string danglv;
    #endregion

    #region 事件   
    /// <summary>
    /// Awake runs before any Start in the scene, so both dictionaries are filled before other
    /// components' Start code looks up cards or plot lines.
    /// </summary>
    void Awake()
    {
        //创建Instance内存
        _instance = this;
        //初始化卡片
        InitItemInfoDict();
        //初始化剧情
        Initplot();
        //初始化循环
        fi = new Forindexs.ForIndex();
    }
    void Start()
    {
    }
    #endregion

    #region 方法
    /// <summary>
    /// 更新武器等级
    /// </summary>
    /// <param name="i"></param>
    public void Dicupdate(int i)
    {
        // An upgrade is allowed only while card i's itemdamage is below pl.Lv. The cost is
        // itemdamage times 50, clamped to 0..2000: itemdamage 3 costs 150, and 40 or more costs
        // 2000. Money is taken first and handed back if the result is negative, so a failed
        // upgrade leaves money as it was. On success, entries 1 and 326 both go up by one.
        if (IteminfoDict[i].itemdamage < pl.Lv)
        {
            pl.money -= (Mathf.Clamp(IteminfoDict[i].itemdamage * 50, 0, 2000));
            if (pl.money >= 0)
            {
                IteminfoDict[1].itemdamage++;
                IteminfoDict[326].itemdamage++;
            }
            else
            {
                pl.money += (Mathf.Clamp(IteminfoDict[i].itemdamage * 50, 0, 2000));
                Xinxi_ui.SetActive(true); Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "金币不足";
            }
        }
        else
        {
            Xinxi_ui.SetActive(true); Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "你的等级不足";
        }
    }

    /// <summary>
    /// 音量大小
    /// </summary>
    /// <param name="i"></param>
    public void SoundNum(int i)
    {
        // Mode 0 pulls the slider value into the audio source and into Sound_intensity, as
        // CreateSaveGo does before saving. Any other mode pushes Sound_intensity out to the source
        // and the slider, as SetGame does after loading.
        if (i==0)
        {
            Sound_intensity = ase.volume = sld.value;
        }
        else
        {
            ase.volume = sld.value = Sound_intensity;
        }
    }

    /// <summary>
    /// 获取卡片从字典中获取卡片，通过索引
    /// </summary>
    /// <param name="id">卡片id</param>
    /// <returns>返回卡片数组信息</returns>
    public Items GetItemInfoById(int id)
    {
        // TryGetValue leaves v null for an unknown id, so callers get null rather than an
        // exception.
        Items v = null;
        IteminfoDict.TryGetValue(id, out v);
        return v;
    }

    /// <summary>
    /// 获取剧情信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public plot GetplotInfoById(int id)
    {
        plot v = null;
        infoDict_plot.TryGetValue(id, out v);
        return v;
    }
    /// <summary>
    /// 初始化卡片信息
    /// </summary>
    void InitItemInfoDict()
    {
        string[] itemLines = itemInfoText.text.Split('\n');
        foreach (string itemStr in itemLines)
        {
            // The header is skipped by comparing text, so any later line identical to the first
            // line is skipped too. Lines starting with * and blank lines are also skipped.
            if (itemStr == itemLines[0])
                continue;
            else if (itemStr.StartsWith("*"))
                continue;
            else if (itemStr.Trim() == "")
                continue;
            string[] items = itemStr.Split(',');
            Items item = new Items();
            // The id is parsed outside the try, so a non-numeric id throws out of this method, and
            // out of Awake when called from there.
            item.id = int.Parse(items[0]);
            // A short row, an unparsable field or a repeated id throws inside the try. The row is
            // then dropped and only its id is logged.
            try
            {
                item.itemname = items[1];

                item.itemtype = int.Parse(items[2]);

                item.itemdamage = float.Parse(items[3]);

                item.itembase = items[4];

                item.itemmoney =items[5];

                item.itemmagic = float.Parse(items[6]);

                item.target = int.Parse(items[7]);

                item.num = int.Parse(items[8]);

                item.priority = int.Parse(items[9]);

                item.remove = int.Parse(items[10]);
                IteminfoDict.Add(item.id, item);
            }
            catch
            {
                Debug.Log(item.id);
            }
        }
    }

    /// <summary>
    /// 初始化剧情
    /// </summary>
    private void Initplot()
    {
        // Each line is id,content. Lines whose first field is not an integer, such as a header or
        // a blank line, are skipped. The content is only the second field, so text after a second
        // comma is dropped. A numeric line with no comma, or a repeated id, throws.
        string[] plotLines = itemInfo_enemyText.text.Split('\n');
        foreach (string plotStr in plotLines)
        {
            string[] plots = plotStr.Split(',');
            plot plot = new plot();
            if (!int.TryParse(plots[0], out plot.id)) continue;
            plot.icontent = plots[1];
            infoDict_plot.Add(plot.id, plot);
        }
    }

    /// <summary>
    /// 存档内容
    /// </summary>
    /// <returns></returns>
    private Save CreateSaveGo()
    {
        Save sa = new Save
        {
            cardspeed = rc.gm.cardplayspeed,
            librarys = rc.librarys,
            playXinxi = rc.playXinxi,

            Gk_reward = gu.Gk_Reward,
            pugong_damage = IteminfoDict[1].itemdamage,
            cardDeck1 = rc.cardDeck1,
            cardDeck2 = rc.cardDeck2,
            cardDeck3 = rc.cardDeck3,
            cardDeck4 = rc.cardDeck4,
            goods_id=steor.goods_id,
            money = pl.money,
            delnum = pl.delnum,
            hp_max = pl.hpold_max,
            mp_max = pl.mpold_max,
            State_start = pl.State_Start,
            playid=pl.id,
            Lv = pl.Lv,
            ex = pl.ex,
            ex_max = pl.ex_max,
            speed = pl.speed,
            mycard_num = pl.mycard_num,
            mycardstart_num = pl.mycardstart_num,
            Gklock = gu.Gklock,
            Fblock=gu.Fblock,
            Gkcompler = gu.Gkcompler,
            DeckNumup=pl.DeckNumup,
            DeckNumdown=pl.DeckNumdown,
            layer25_num=gm.layer25_num,
            layer26_num = gm.layer26_num,
            layer25_play=gm.layer25_play,
            layer26_play=gm.layer26_play,
            layer26_state = gm.layer26_state,
            layer26_Playstate = gm.layer26_Playstate,
            layer26_deck = gm.layer26_deck,
            layer26_Comdeck = gm.layer26_Comdeck,
            layer26_item1=gm.layer26_item,
        };
        // SoundNum(0) first copies the slider into Sound_intensity, so the save holds the volume
        // the slider shows now.
        SoundNum(0);
        sa.Sound_intensity = Sound_intensity;
        sa.Renwulock = gm.Renwulock;
        return sa;
    }

    /// <summary>
    /// Looks for an existing save for playerid, then runs pl.Start_state(playerid) and takes one of
    /// three outcomes. A locked role with no save asks through rc.SelectBoxShow with code 3. An
    /// unlocked role with no save clears dangfull, writes a fresh save and calls cm.ButtonUp(1). A
    /// role that already has a save asks with code 4.
    /// </summary>
    public void Renwuxuanzewancheng(int playerid)
    {
        //读取文件夹地址
        if (Application.platform == RuntimePlatform.Android)
            fullPath = Application.persistentDataPath;
        else
            fullPath = Application.dataPath + "/Resources";
        // When the folder does not exist, nothing happens at all, including Start_state and the
        // prompts.
        if (System.IO.Directory.Exists(fullPath))
        {
            DirectoryInfo dir = new DirectoryInfo(fullPath);
            FileInfo[] files = dir.GetFiles("*", SearchOption.TopDirectoryOnly);
            bool up = false;
            for (int i = 0; i < files.Length; i++)
            {
                string nameStr = files[i].Name;
                if (nameStr.EndsWith(".txt"))
                {
                    // Every .txt file is fully deserialized by Load_show only to compare its role
                    // id. If several files match, the last one scanned ends up in dangfull.
                    if (playerid == Load_show(files[i].Name))
                    {
                        up = true;
                        dangfull = files[i].Name;
                    }
                }
            }
            pl.Start_state(playerid);
            // Renwulock is indexed from zero while role ids start at 1, so role 1 reads entry 0
            // and playerid must be at least 1.
            if (!gm.Renwulock[playerid-1] && !up)
            {
                rc.SelectBoxShow(3, "该角色还未解锁，只需观看一次广告即可解锁，确认解锁么？");
            }
            else if(!up)
            {
                dangfull = "";
                SaveGame();
                cm.ButtonUp(1);
            }
            else
            {
                rc.SelectBoxShow(4, "已存在该职业的存档！确定要覆盖么？");
            }
        }
    }

    /// <summary>
    /// 保存存档
    /// </summary>
    public void SaveGame()
    {
        // Any exception from gathering or writing the save is caught here and shown in Xinxi_ui
        // with its message, so callers never see it.
        try
        {
            SaveByBin();            
        }
        catch (Exception e)
        {
            Xinxi_ui.SetActive(true); Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "存档时出错:" + e.Message;
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// 读取存档
    /// </summary>
    public void LoadGame()
    {
        // The file name comes from the Dang component on the object the EventSystem has selected,
        // so this runs from a click on a slot built by Wenjianjia. With nothing selected, a is
        // null and the next line throws.
        GameObject a = EventSystem.current.currentSelectedGameObject;
        string name = a.GetComponent<Dang>().dangname;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!File.Exists(Application.persistentDataPath + "/"+name))
            {
                Xinxi_ui.SetActive(true); Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "未发现存档！";
                return;
            }
            else
            {
                LoadByBin(name);
                cm.DangMove(2);
            }

        }
        else
        {
            if (!File.Exists(Application.dataPath + "/Resources/"+ name))
            {
                Xinxi_ui.SetActive(true); Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "未发现存档！";
                return;
            }
            else
            {
                LoadByBin(name);
                cm.DangMove(2);
            }
        }
        // After loading, each library entry's num is subtracted from the card's num in the freshly
        // rebuilt IteminfoDict. For example, a table num of 3 and a library num of 2 leave 1.
        // Every cardid in rc.librarys must exist in the dictionary.
        for (int i = 0; i < rc.librarys.Count; i++)
        {
            IteminfoDict[rc.librarys[i].cardid].num = IteminfoDict[rc.librarys[i].cardid].num - rc.librarys[i].num;
        }
    }

    /// <summary>
    /// Counts the copies of id in cardDeck, then subtracts the num of the rc.librarys entry at the
    /// index that fi.Forindex_libraryes gives for id, and returns the surplus. Three copies against
    /// a library num of 2 give 1. Zero or less means nothing to remove.
    /// </summary>
    private int DeckRemove(List<int> cardDeck,int id)
    {
        int a = 0;
        for (int j = 0; j < cardDeck.Count; j++)
        {
            if (cardDeck[j] == id)
            {
                a = a + 1;
            }
        }
        a = a - rc.librarys[fi.Forindex_libraryes(rc.librarys, id)].num;
        return a;
    }
    /// <summary>
    /// 设置游戏内容！存档
    /// </summary>
    /// <param name="save"></param>
    /// <param name="loadGameScene"></param>
    private void SetGame(Save save,bool loadGameScene = false)
    {
        //加载该职业的牌
        rc.librarys = save.librarys;
        // rc.librarys is replaced just above, before any deck is trimmed, because DeckRemove
        // measures each deck against it. A null deck in the save leaves the current deck in place.
        // All four decks are handled the same way.
        if (save.cardDeck1 != null)
        {
            rc.cardDeck1 = save.cardDeck1;
            for (int i = 0; i < rc.cardDeck1.Count; i++)
            {
                int a = DeckRemove(rc.cardDeck1, rc.cardDeck1[i]);
                // Each pass removes the first remaining copy of id, so a surplus of 2 takes two
                // copies out. Removals shift later items left, and i then continues with whatever
                // sits at the next index.
                for (int j = a, id = rc.cardDeck1[i]; j > 0; j--)
                {
                    rc.cardDeck1.Remove(id);

                }
            }
        }
        if (save.cardDeck2 != null)
        {
            rc.cardDeck2 = save.cardDeck2;
            for (int i = 0; i < rc.cardDeck2.Count; i++)
            {
                int a = DeckRemove(rc.cardDeck2, rc.cardDeck2[i]);
                for (int j = a, id = rc.cardDeck2[i]; j > 0; j--)
                {
                    rc.cardDeck2.Remove(id);

                }
            }
        }
        if (save.cardDeck3 != null)
        {
            rc.cardDeck3 = save.cardDeck3;
            for (int i = 0; i < rc.cardDeck3.Count; i++)
            {
                int a = DeckRemove(rc.cardDeck3, rc.cardDeck3[i]);
                for (int j = a, id = rc.cardDeck3[i]; j > 0; j--)
                {
                    rc.cardDeck3.Remove(id);

                }
            }
        }
        if (save.cardDeck4 != null)
        {
            rc.cardDeck4 = save.cardDeck4;
            for (int i = 0; i < rc.cardDeck4.Count; i++)
            {
                int a = DeckRemove(rc.cardDeck4, rc.cardDeck4[i]);
                for (int j = a, id = rc.cardDeck4[i]; j > 0; j--)
                {
                    rc.cardDeck4.Remove(id);

                }
            }
        }

        pl.money = save.money;
        // Copies only the indices both lists have, so a shorter or null Renwulock in the save
        // leaves the remaining roles as they are.
        for (int i = 0; i < gm.Renwulock.Count; i++)
        {
            if (save.Renwulock!= null && i < save.Renwulock.Count) gm.Renwulock[i] = save.Renwulock[i];
        }
        // With loadGameScene true, only money, Renwulock, rewards, card speed and volume are
        // applied. The current player stats, locks and steor.goods_id are kept. LoadByBin always
        // passes false.
        if (!loadGameScene)
        {
            IteminfoDict[1].itemdamage = save.pugong_damage;
            IteminfoDict[326].itemdamage = save.pugong_damage;

            pl.DeckNumup = save.DeckNumup;
            pl.DeckNumdown = save.DeckNumdown;
            // A null list in the save becomes an empty list here, and null layer arrays below
            // become four-slot int arrays, rather than staying null.
            if (save.playXinxi == null)
                rc.playXinxi = new List<RotateCard.PlayDeck>();
            else
            {
                rc.playXinxi = save.playXinxi;
            }
            pl.id = save.playid;
            pl.delnum = save.delnum;
            pl.hpold_max = save.hp_max;
            pl.mpold_max = save.mp_max;
            pl.State_Start = save.State_start;
            pl.Lv = save.Lv;
            pl.ex = save.ex;
            // pl.Lv is set just above, so the cap uses the loaded level: Lv 3 caps ex_max at 90,
            // and Lv 0 forces it to 0.
            pl.ex_max= Mathf.Clamp(save.ex_max, 0, pl.Lv * pl.Lv * 10);
            pl.speed = (int)save.speed;//通关设置速率！！！
            pl.mycard_num = save.mycard_num;
            gm.layer25_num = save.layer25_num;
            gm.layer26_num = save.layer26_num;
            if (save.layer26_deck != null)
            {
                gm.layer26_deck = save.layer26_deck;
            }
            if (save.layer26_Comdeck != null)
            {
                gm.layer26_Comdeck = save.layer26_Comdeck;
            }
            if (save.layer26_item1 != null)
            {
                gm.layer26_item = save.layer26_item1;
            }
            if (save.layer25_play == null)
                gm.layer25_play = new int[4];
            else
            {
                gm.layer25_play = save.layer25_play;
            }
            if (save.layer26_play == null)
                gm.layer26_play = new int[4];
            else
            {
                gm.layer26_play = save.layer26_play;
            }
            if (save.layer26_state == null)
            {
                gm.layer26_state = new List<State_num>();
            }
            else
            {
                gm.layer26_state = save.layer26_state;
            }
            if (save.layer26_Playstate == null)
            {
                gm.layer26_Playstate = new List<GameManager.LayerState>();
            }
            else
            {
                gm.layer26_Playstate = save.layer26_Playstate;
            }

            // Gklock, Fblock and Gkcompler are copied over the shorter of the two lengths. The
            // scene's lists keep their size, and extra entries on either side are ignored. The
            // saved lists must not be null.
            if (gu.Gklock.Count > save.Gklock.Count)
            {
                for (int i = 0; i < save.Gklock.Count; i++)
                {
                    gu.Gklock[i] = save.Gklock[i];
                }
            }
            else
            {
                for (int i = 0; i < gu.Gklock.Count; i++)
                {
                    gu.Gklock[i] = save.Gklock[i];
                }
            }
            if (gu.Fblock.Count > save.Fblock.Count)
            {
                for (int i = 0; i < save.Fblock.Count; i++)
                {
                    gu.Fblock[i] = save.Fblock[i];
                }
            }
            else
            {
                for (int i = 0; i < gu.Fblock.Count; i++)
                {
                    gu.Fblock[i] = save.Fblock[i];
                }
            }
            if (gu.Gkcompler.Count > save.Gkcompler.Count)
            {
                for (int i = 0; i < save.Gkcompler.Count; i++)
                {
                    gu.Gkcompler[i] = save.Gkcompler[i];
                }
            }
            else
            {
                for (int i = 0; i < gu.Gkcompler.Count; i++)
                {
                    gu.Gkcompler[i] = save.Gkcompler[i];
                }
            }
            steor.goods_id = save.goods_id;
        }
        // Rewards are merged outside the loadGameScene check, so both modes apply them. When the
        // scene has more entries than the save, each saved reward is matched by cardid. Because
        // Gk_rewards is a struct, the found copy is edited and written back at FindIndex's
        // position. On no match, FirstOrDefault gives a struct with cardid 0, so cardid 0 counts
        // as absent.
        if (gu.Gk_Reward.Count > save.Gk_reward.Count)
        {
            for (int i = 0; i < save.Gk_reward.Count; i++)
            {
                for (int j = 0; j < save.Gk_reward[i].Gk_rewards.Count; j++)
                {
                    Guanka_UI.Gk_rewards a = gu.Gk_Reward[i].Gk_rewards.Where(c => save.Gk_reward[i].Gk_rewards[j].cardid== c.cardid).FirstOrDefault();
                    if (a.cardid !=0)
                    {
                        a.num = save.Gk_reward[i].Gk_rewards[j].num;
                        gu.Gk_Reward[i].Gk_rewards[gu.Gk_Reward[i].Gk_rewards.FindIndex(c => c.cardid == a.cardid)] = a;
                    }
                }
            }
        }
        else
        {
            // Otherwise matching is by position. save.Gk_reward[i] needs at least as many rewards
            // as the scene's entry i, and only num is taken from it.
            for (int i = 0; i < gu.Gk_Reward.Count; i++)
            {
                for (int j = 0; j < gu.Gk_Reward[i].Gk_rewards.Count; j++)
                {
                    Guanka_UI.Gk_rewards a = gu.Gk_Reward[i].Gk_rewards[j];
                    if (a.cardid != 0)
                    {
                        a.num = save.Gk_reward[i].Gk_rewards[j].num;
                        gu.Gk_Reward[i].Gk_rewards[j] = a;
                    }
                }
            }
        }
        // The speed slider shows half the stored value, so cardspeed 3 puts it at 1.5.
        rc.gm.cardplayspeed = save.cardspeed;
        rc.gm.sld.value = save.cardspeed / 2f;
        Sound_intensity = save.Sound_intensity;
        SoundNum(1);
    }

    /// <summary>
    /// Maps playid 1 to 9 to a name string in dangname and leaves dangname unchanged for any other
    /// id. danglv always takes the saved level, and playid is returned for Load_show.
    /// </summary>
    private int SetDangInfo(Save save)
    { 
        switch (save.playid)
        {
            case 1:
                dangname = "探险家";
                break;
            case 2:
                dangname = "武器大师";
                break;
            case 3:
                dangname = "苦行僧";
                break;
            case 4:
                dangname = "吸血鬼";
                break;
            case 5:
                dangname = "勇者";
                break;
            case 6:
                dangname = "魔法师";
                break;
            case 7:
                dangname = "死亡亵渎者";
                break;
            case 8:
                dangname = "神之子";
                break;
            case 9:
                dangname = "逆神者";
                break;
        }
        int id = save.playid;
        danglv = save.Lv.ToString();
        return id;
    }

    private void SaveByBin()
    {

        // With no chosen file, the name becomes Bybin plus pl.id plus .txt, so id 2 writes
        // Bybin2.txt. File.Create replaces any existing file of that name.
        if (dangfull == null ||dangfull == "")
        {
            dangfull = "Bybin"+pl.id+".txt";
        }
        Save sa = CreateSaveGo();
        // BinaryFormatter needs Save and everything it holds to be serializable; otherwise
        // Serialize throws and SaveGame reports the error.
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        if (Application.platform == RuntimePlatform.Android)
        {
            file = File.Create(Application.persistentDataPath + "/" + dangfull);
        }
        else
        {
            file = File.Create(Application.dataPath + "/Resources/" + dangfull);
        }
        bf.Serialize(file, sa);
        file.Close();
    }

    private void LoadByBin(string name)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        if (Application.platform == RuntimePlatform.Android)
        {
            file = File.Open(Application.persistentDataPath + "/" + name, FileMode.Open);
        }
        else
        {
            file = File.Open(Application.dataPath+ "/Resources/" + name, FileMode.Open);
        }
        try
        {
            Save save = (Save)bf.Deserialize(file);
            // The card table is rebuilt from the text asset before SetGame. The counts LoadGame
            // subtracts afterwards therefore start from table values, and damage upgrades come
            // back only through pugong_damage.
            IteminfoDict.Clear();
            InitItemInfoDict();
            SetGame(save, false);
            // dangfull changes only after SetGame succeeds, so later saves overwrite the file just
            // loaded.
            dangfull = name;
        }
        catch (Exception e)
        {
            Xinxi_ui.SetActive(true); Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "读档时出错:" + e.Message;
        }
        file.Close();
    }

    private int Load_show(string name)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        if (Application.platform == RuntimePlatform.Android)
        {
            file = File.Open(Application.persistentDataPath + "/" + name, FileMode.Open);
        }
        else
        {
            file = File.Open(Application.dataPath + "/Resources/" + name, FileMode.Open);
        }
        // Stays 0 when deserializing fails, after the error has been shown in Xinxi_ui.
        int id = 0;
        try
        {
            Save save = (Save)bf.Deserialize(file);
            id=SetDangInfo(save);
        }
        catch (Exception e)
        {
            Xinxi_ui.SetActive(true); Xinxi_ui.GetComponent<Xinxi_ui>().text.text = "读档时出错:" + e.Message;
        }
        file.Close();
        return id;
    }

    /// <summary>
    /// Adds one slot per top-level .txt file in the save folder. Each slot is a clone of dang under
    /// dang_cos. Load_show fills dangname and danglv for its labels, and the file name is stored on
    /// its Dang component for LoadGame to open.
    /// </summary>
    public void Wenjianjia()
    {
        //读取文件夹地址
        if (Application.platform == RuntimePlatform.Android)
            fullPath = Application.persistentDataPath;
        else
            fullPath = Application.dataPath + "/Resources";
        if (System.IO.Directory.Exists(fullPath))
        {
            DirectoryInfo dir = new DirectoryInfo(fullPath);
            FileInfo[] files = dir.GetFiles("*", SearchOption.TopDirectoryOnly);
            for (int i = 0; i < files.Length; i++)
            {
                string nameStr = files[i].Name;
                if (nameStr.EndsWith(".txt"))
                {
                    GameObject go = Instantiate(dang);
                    go.SetActive(true);
                    go.transform.SetParent(dang_cos, false);
                    Load_show(files[i].Name);
                    Dang dang1 = go.GetComponent<Dang>();
                    dang1.nametxt.text = dangname;
                    dang1.lvtxt.text = "Lv."+danglv;
                    dang1.dangname = files[i].Name;
                }
            }
        }
        //读取存档并显示，
    }
    #endregion
}

#region 数据模型
/// <summary>
/// 卡牌数据模型
/// </summary>
public class Items
{
    public int id;
    ///<summary>
    ///卡名
    ///</summary>
    public string itemname;
    ///<summary>
    ///卡牌类型
    /// 0=武器，1=道具，2=护盾，3=法术，4=攻击
    ///</summary>
    public int itemtype;
    ///<summary>
    ///伤害
    ///</summary>
    public float itemdamage;
    ///<summary>
    /// 消耗或增加基础属性
    /// 0=血量max，1=魔力max,2=+-血，3=+-魔力，4=抚摸，5=感化，6=砍，7=投弹，8=灼烧，9=击打，10=冥想，11=点燃，12=武器力，13=魔法力，14=药膏，15=抓伤，16=超光速，17剂量制剂，18=毒池，
    ///19持续伤害，20=直接伤害
    ///</summary>
    public string itembase;
    /// <summary>
    /// 价格（整数文本）
    /// </summary>
    public string itemmoney;
    /// <summary>
    /// 魔力消耗
    /// </summary>
    public float itemmagic;
    /// <summary>
    /// 卡牌作用于谁
    /// 0=主人，1=敌人，2=卡牌
    /// </summary>
    public int target;
    /// <summary>
    /// 卡牌数量
    /// </summary>
    public int num;
    /// <summary>
    /// 优先权
    /// </summary>
    public int priority;
    /// <summary>
    /// 删除延迟
    /// </summary>
    public int remove;
}
/// <summary>
/// One plot-table line. Initplot sets only id and icontent, so name stays null.
/// </summary>
public class plot
{
    public int id;
    public string name;
    public string icontent;
}
#endregion

#region 数据结构
[System.Serializable]
public class Gk_enemy
{
    public List<GameObject> EnemysList;
}
#endregion
