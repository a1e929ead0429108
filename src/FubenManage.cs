/*
 * Keeps the level picked on the level screen: Choose shows its name and enemy level and reveals
 * the start button, Show_null clears both, and StartGame starts a battle only while a level is
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡选择：显示选中的关卡，开始战斗
/// </summary>
public class FubenManage : MonoBehaviour
{
    #region 变量
    public GameManager gm;
    public Fuben_Button fbs;//选中的关卡
    public Text text;
    public GameObject startbtn;
    #endregion

    #region 方法
    public void Choose(Fuben_Button fb)
    {
        fbs = fb;
        text.text = fb.name + " Lv." + fb.enemy.lv;
        startbtn.SetActive(true);
    }

    public void Show_null()
    {
        fbs = null;
        text.text = "";
        startbtn.SetActive(false);
    }

    public void StartGame()
    {
        if (fbs) gm.GameStart(fbs);
    }
    #endregion
}
