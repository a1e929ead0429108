/*
 * Switches screens, slides UI with iTween and plays the button sound. ButtonUp activates only the
 * screen at index i in UIList, so an index outside the list hides them all. DangMove(1) empties
 * the save list's old entries and slides it to Dang_pos; any other value slides it off to
 * RightTo_UI and opens screen 1. DeckshowClose hands every card in the remaining-deck panel back
 * to the pool and resets cindex on the RotateCard that shares this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理：界面切换、UI移动和按键音效
/// </summary>
public class CanvasManager : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// 所有界面，ButtonUp按下标切换
    /// </summary>
    public List<GameObject> UIList;
    /// <summary>
    /// 抽卡起点，落点，新卡落点，敌人出牌展示位置
    /// </summary>
    public Transform card1_pos, card2_pos, card_pos, cardShow_pos;
    /// <summary>
    /// 屏幕外
    /// </summary>
    public Transform RightTo_UI;
    /// <summary>
    /// 提示框
    /// </summary>
    public GameObject Xinxi_UI;
    /// <summary>
    /// 剩余牌组显示父物体
    /// </summary>
    public Transform Deckshowcos;
    /// <summary>
    /// 存档列表和它的显示位置
    /// </summary>
    public GameObject Dang_UI;
    public Transform Dang_pos;
    #endregion

    #region 方法
    public void UIMove(GameObject obj, Vector3 pos, float time = 0.5f)
    {
        iTween.MoveTo(obj, pos, time);
    }

    public void UIMoveI(GameObject obj, Hashtable args)
    {
        iTween.MoveTo(obj, args);
    }

    public void ButtonSoundPlay(string name)
    {
        SoundManager._instance.Play(name, transform.position, "2D");
    }

    /// <summary>
    /// 显示第i个界面，其余关闭
    /// </summary>
    public void ButtonUp(int i)
    {
        for (int j = 0; j < UIList.Count; j++)
        {
            UIList[j].SetActive(j == i);
        }
        ButtonSoundPlay("按键1");
    }

    /// <summary>
    /// 1:存档列表移入（清空旧的存档项）,2:读档后移出并进入主界面
    /// </summary>
    public void DangMove(int i)
    {
        if (i == 1)
        {
            Transform cos = ItemInfo._instance.dang_cos;
            // Destroy only takes effect at the end of the frame, so childCount stays fixed during
            // this loop and every child is reached by index.
            for (int j = 0; j < cos.childCount; j++)
            {
                Destroy(cos.GetChild(j).gameObject);
            }
            UIMove(Dang_UI, Dang_pos.position);
        }
        else
        {
            UIMove(Dang_UI, RightTo_UI.position);
            // Screen 1 is the main screen in the UIList order that GameScene builds.
            ButtonUp(1);
        }
    }

    /// <summary>
    /// 关闭剩余牌组显示：卡牌回到对象池，下次打开重新列出
    /// </summary>
    public void DeckshowClose()
    {
        for (int j = 0; j < Deckshowcos.childCount; j++)
        {
            ListObjManager._instance.LibPush(Deckshowcos.GetChild(j).gameObject, false);
        }
        GetComponent<RotateCard>().cindex = 0;
    }
    #endregion
}
