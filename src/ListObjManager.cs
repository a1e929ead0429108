/*
 * Object pools. A Push method deactivates an active object and keeps it for reuse, or destroys it
 * when the pool is full. The matching Pop reactivates a kept object, or clones a prefab when the
 * pool is empty. list_play and list_enemy share Push and Pop, and liblist and decklist share
 * LibPush and LibPop. Statelist, numtxtlist, effectlist and steorlist each have their own pair.
 * The list pools are capped at maxCount, except effectlist, which is capped at 30; steorlist keeps
 * one object per slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ListObjManager : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// Set in Awake; the last manager to awaken is the one callers reach.
    /// </summary>
    public static ListObjManager _instance;
    /// <summary>
    /// 关卡预制体
    /// </summary>
    public GameObject GoPrefab;
    /// <summary>
    /// 伤害预制体
    /// </summary>
    public GameObject Numtxt;
    /// <summary>
    /// Steor状态显示列表预制体
    /// </summary>
    public GameObject StatePrefab;

    #region 列表
    /// <summary>
    /// 角色对象池
    /// </summary>
    public List<GameObject> list_play = new List<GameObject>();
    /// <summary>
    /// 敌人对象池
    /// </summary>
    public List<GameObject> list_enemy = new List<GameObject>();
    /// <summary>
    /// 卡组对象池
    /// </summary>
    public List<GameObject> decklist = new List<GameObject>();
    /// <summary>
    /// 库存对象池
    /// </summary>
    public List<GameObject> liblist = new List<GameObject>();
    /// <summary>
    /// 状况对象类
    /// </summary>
    public GameObject[] steorlist = new GameObject[6];
    /// <summary>
    /// 伤害对象池
    /// </summary>
    public List<GameObject> numtxtlist = new List<GameObject>();
    /// <summary>
    /// 效果对象集
    /// </summary>
    public List<GameObject> effectlist = new List<GameObject>();
    /// <summary>
    /// 状况对象池
    /// </summary>
    public List<GameObject> Statelist = new List<GameObject>();
    /// <summary>
    /// 最大储存数量
    /// </summary>
    public int maxCount = 100;
    #endregion
    #endregion

    #region 事件
    void Awake()
    {
        // Forces maxCount to 100, replacing any value set in the inspector.
        _instance = this;
        //设置对象池最大缓存数量！可以用不同的值测试下不同上限对游戏流畅度的影响。
        //设置过低会导致对象频繁的创建和销毁，设置过高会导致刚开始果冻到达一定数量之后才开始流畅
        maxCount = 100;
    }
    #endregion

    #region 方法
    /// <summary>
    /// 将对象池推入对象池
    /// </summary>
    /// <param name="go">要推入的对象</param>
    public void Push(GameObject go,bool play)
    {
        // An inactive object is neither pooled nor destroyed, so pushing an already pooled object
        // a second time does nothing.
        if (go.activeSelf)
        {
            //检测游戏对象池中有几个对象，少于最大缓存数量，就推入对象池
            List<GameObject> a;
            // play true selects list_play and false selects list_enemy; Pop uses the same rule.
            if (play)
            {
                a = list_play;
            }
            else
            {
                a = list_enemy;
            }
            // The object is only deactivated, not reparented, so it stays where it was in the
            // hierarchy until it is popped.
            if (a.Count < maxCount)
            {
                //设置为非激活状态
                go.SetActive(false);
                //将对象添加至对象池
                a.Add(go);
            }
            //如果大于对象池中缓存数量，就销毁推入的对象
            else
            {
                // A full pool destroys the object, so callers must not use go after pushing it.
                Destroy(go);
            }
        }

    }


    /// <summary>
    /// 从对象池中弹出对象
    /// </summary>
    /// <returns></returns>
    public GameObject Pop(bool play)
    {
        List<GameObject> a;
        if (play)
        {
            a = list_play;
        }
        else
        {
            a = list_enemy;
        }
        // Takes from the front, so objects come back in the order they were pushed. When the pool
        // is empty, both pools clone GoPrefab whatever play is.
        if (a.Count > 0)
        {
            //弹出第一个对象，并设置为激活状态
            GameObject go = a[0];
            go.SetActive(true);
            //然后移除该对象
            a.RemoveAt(0);
            //返回取出的对象
            return go;
        }
        else
        {
            //如果对象池为空对象，就重新克隆一个对象
            return Instantiate(GoPrefab);
        }
    }

    /// <summary>
    /// 将对象池推入对象池
    /// </summary>
    /// <param name="go">要推入的对象</param>
    public void StatePush(GameObject go)
    {
        if (go.activeSelf)
        {
            //检测游戏对象池中有几个对象，少于最大缓存数量，就推入对象池
            if (Statelist.Count < maxCount)
            {
                //设置为非激活状态
                go.SetActive(false);
                //将对象添加至对象池
                Statelist.Add(go);
            }
            //如果大于对象池中缓存数量，就销毁推入的对象
            else
            {
                Destroy(go);
            }
        }

    }


    /// <summary>
    /// 从对象池中弹出对象
    /// </summary>
    /// <returns></returns>
    public GameObject StatePop()
    {
        if (Statelist.Count > 0)
        {
            //弹出第一个对象，并设置为激活状态
            GameObject go = Statelist[0];
            go.SetActive(true);
            // SetAsLastSibling moves the reused object to the end of its parent's children, so it
            // is placed after its siblings.
            go.transform.SetAsLastSibling();
            //然后移除该对象
            Statelist.RemoveAt(0);
            //返回取出的对象
            return go;
        }
        else
        {
            //如果对象池为空对象，就重新克隆一个对象
            return Instantiate(StatePrefab);
        }
    }


    /// <summary>
    /// 将对象池推入对象池
    /// </summary>
    /// <param name="go">要推入的对象</param>
    public void numtxtPush(GameObject go)
    {
        if (go.activeSelf)
        {
            //检测游戏对象池中有几个对象，少于最大缓存数量，就推入对象池
            if (numtxtlist.Count < maxCount)
            {
                //设置为非激活状态
                go.SetActive(false);
                //将对象添加至对象池
                numtxtlist.Add(go);
            }
            //如果大于对象池中缓存数量，就销毁推入的对象
            else
            {
                Destroy(go);
            }
        }

    }


    /// <summary>
    /// 从对象池中弹出对象
    /// </summary>
    /// <returns></returns>
    public GameObject numtxtPop()
    {
        if (numtxtlist.Count > 0)
        {
            //弹出第一个对象，并设置为激活状态
            GameObject go = numtxtlist[0];
            go.SetActive(true);
            //然后移除该对象
            numtxtlist.RemoveAt(0);
            //返回取出的对象
            return go;
        }
        else
        {
            //如果对象池为空对象，就重新克隆一个对象
            return Instantiate(Numtxt);
        }
    }

    /// <summary>
    /// 将对象池推入对象池
    /// </summary>
    /// <param name="go">要推入的对象</param>
    public void effectPush(GameObject go)
    {
        // This pool caps at 30, independent of maxCount.
        if (go.activeSelf)
        {
            //检测游戏对象池中有几个对象，少于最大缓存数量，就推入对象池
            if (effectlist.Count < 30)
            {
                //设置为非激活状态
                go.SetActive(false);
                //将对象添加至对象池
                effectlist.Add(go);
            }
            //如果大于对象池中缓存数量，就销毁推入的对象
            else
            {
                Destroy(go);
            }
        }

    }


    /// <summary>
    /// 从对象池中弹出对象
    /// </summary>
    /// <returns></returns>
    public GameObject effectPop(GameObject Effect, Vector2 v2)
    {
        //找出同一预制体的对象
        GameObject go = effectlist.Find(c => c.name == Effect.name + "(Clone)");
        // Find matched on Unity's clone name, the prefab name plus (Clone), so only unrenamed
        // instances of that same prefab are reused. For example, prefab Fire matches Fire(Clone).
        // The first match wins.
        if (go != null)
        {
            //放到所求位置并设置为激活状态
            go.transform.position = v2;
            // The position is set before SetActive, so the object reappears already at v2.
            go.SetActive(true);
            //然后移除该对象
            effectlist.Remove(go);
            //返回取出的对象
            return go;
        }
        else
        {
            //如果对象池中没有该预制体的对象，就重新克隆一个对象
            return Instantiate(Effect, v2, Quaternion.identity);
        }
    }

    /// <summary>
    /// 将对象池推入对象池
    /// </summary>
    /// <param name="go">要推入的对象</param>
    public void steorPush(GameObject go,int index)
    {
        // Each index holds at most one object, and index must lie within steorlist (six slots as
        // initialized). A push to a filled slot destroys the newcomer.
        if (go.activeSelf)
        {
            //检测该位置是否已有对象，没有就推入对象池
            if (steorlist[index] == null)
            {
                //设置为非激活状态
                go.SetActive(false);
                //将对象添加至对象池
                steorlist[index] = go;
            }
            //如果该位置已有对象，就销毁推入的对象
            else
            {
                Destroy(go);
            }
        }

    }


    /// <summary>
    /// 从对象池中弹出对象
    /// </summary>
    /// <returns></returns>
    public GameObject steorPop(int index)
    {
        // Reading empties the slot. An empty slot yields a fresh GoPrefab clone, not whatever was
        // stored there before.
        if (steorlist[index] != null)
        {
            //弹出第一个对象，并设置为激活状态
            GameObject go = steorlist[index];
            go.SetActive(true);
            //然后移除该对象
            steorlist[index] = null;
            //返回取出的对象
            return go;
        }
        else
        {
            //如果对象池为空对象，就重新克隆一个对象
            return Instantiate(GoPrefab);
        }
    }

    /// <summary>
    /// 库存卡牌槽推入对象池
    /// </summary>
    /// <param name="go"></param>
    public void LibPush(GameObject go,bool lib)
    {
        if (go.activeSelf)
        {
            List<GameObject> a;
            if (lib)
            {
                a = liblist;
            }
            else
            {
                a = decklist;
            }
            // Both card-slot pools share the maxCount cap.
            if (a.Count < maxCount)
            {
                //设置为非激活状态
                go.SetActive(false);
                //将对象添加至对象池
                a.Add(go);
            }
            //如果大于对象池中缓存数量，就销毁推入的对象
            else
            {
                Destroy(go);
            }
        }
    }

    /// <summary>
    /// 库存卡牌槽推出对象池
    /// </summary>
    /// <returns></returns>
    public GameObject LibPop(bool lib)
    {
        List<GameObject> a;
        if (lib)
        {
            a = liblist;
        }
        else
        {
            a = decklist;
        }
        if (a.Count >0)
        {
            //弹出第一个对象，并设置为激活状态
            GameObject go = a[0];
            go.SetActive(true);
            // Moved to the end of its parent, like popped state entries.
            go.transform.SetAsLastSibling();
            //然后移除该对象
            a.RemoveAt(0);
            //返回取出的对象
            return go;
        }
        else
        {
            //如果对象池为空对象，就重新克隆一个对象
            return Instantiate(GoPrefab);
        }
    }

    /// <summary>
    /// 清除卡组
    /// </summary>
    public void Clear()
    {
        // Only forgets list_play's references. The pooled objects stay inactive in the scene, and
        // the other pools are untouched.
        list_play.Clear();
    }
    #endregion
}
