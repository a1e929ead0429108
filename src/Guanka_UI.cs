/*
 * Keeps the labels fb, fb_1 and fb_2 showing FbList at the index Fb and at its two neighbours.
 * Gkup moves Fb by an offset, switches which Gk_cos container is active, and clears the Lock
 * animator bool on children that Gklock marks false. Gk_reward and Gk_rewards are serializable so
 * that Gk_Reward can be written into a save and merged back by ItemInfo.SetGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Guanka_UI : MonoBehaviour
{

    [Serializable]
    public struct Gk_reward
    {
        public int id;
        public List<Gk_rewards> Gk_rewards; 
    }

    [Serializable]
    public struct Gk_rewards
    {
        public int cardid;
        public int num;
        public int probability;
    }


    #region 变量
    /// <summary>
    /// 关卡名称
    /// </summary>
    public Text fb;
    public Text fb_1;
    public Text fb_2;
    public GameObject fb2_img;
    public List<string> FbList;
    public List<bool> Fblock;

    public List<GameObject> Gk_cos;
    public List<Gk_lock> Gklock;
    public List<Gk_compler> Gkcompler;
    public List<Gk_reward> Gk_Reward;
    /// <summary>
    /// 集合，关卡的id号
    /// </summary>
    public int Fb;
    /// <summary>
    /// 预制体
    /// </summary>
    public GameObject Gk;
    /// <summary>
    /// 按钮父对象
    /// </summary>
    public Transform Count;

    /// <summary>
    /// 关卡管理
    /// </summary>
    public FubenManage fm;
    #endregion

    #region 方法
    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        Fb_show();
    }

    private void Fb_show()
    {
        fb.text = FbList[Fb];
        if (Fb>=1)
        {
            fb_1.text = FbList[Fb - 1];
        }
        else
        {
            fb_1.text = "";
        }
        if (Fb < FbList.Count-1)
        {
            fb_2.text = FbList[Fb + 1];
            // fb2_img fades over one second, to opaque when Fblock is true for the next entry and
            // to transparent otherwise.
            if (Fblock[Fb+1])
            {
                iTween.ColorTo(fb2_img, new Color(1, 1, 1, 1), 1f);
            }
            else
            {
                iTween.ColorTo(fb2_img, new Color(1, 1, 1, 0), 1f);
            }
        }
        else
        {
            fb_2.text = "";
        }
    }

    /// <summary>
    /// 切换关卡ui
    /// </summary>
    public void Gkup(int i)
    {
        // The bounds and the lock are checked on the target before anything changes. For example,
        // Fb 0 with i -1 gives -1 and returns at once. Fblock needs as many entries as FbList.
        if (Fb + i < 0 || Fb + i > FbList.Count - 1 || Fblock[Fb + i]) return;
        fm.Show_null();
        if (i!=0)
        {
            Gk_cos[Fb].gameObject.SetActive(false);
        }
        
        Fb = Fb + i;
        if (Fb > FbList.Count-1|| Fb<0)
        {
            Fb = Fb - i;
        }
        Gk_cos[Fb].gameObject.SetActive(true);
        // Gklock[Fb].Gklock is indexed by child position, so it needs one entry per child. A false
        // entry clears that child's Lock bool and a true entry leaves its Animator unchanged.
        for (int i1 = 0; i1 < Gk_cos[Fb].transform.childCount; i1++)
        {
            if (!Gklock[Fb].Gklock[i1])
            {
                Gk_cos[Fb].transform.GetChild(i1).GetComponent<Animator>().SetBool("Lock",false);
            }
        }

        Fb_show();
    }
    #endregion
}
