/*
 * Adds one Tipstext clone per Tips entry under cos, last entry first, then calls
 * mr.ListPageValueInit. While enabled, it calls mr.BtnRightGo every five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Middle_Xinxi : MonoBehaviour
{
    #region 变量
    #region 卡片造型

    #endregion

    public List<string> Tips;
    public GameObject Tipstext;
    public MyScrollRectHelper mr;
    public Transform cos;

    #endregion
    #region 事件
    private void Start()
    {
        for (int i = Tips.Count-1; i >=0; i--)
        {
            GameObject A = Instantiate(Tipstext);
            A.GetComponent<Text>().text = Tips[i];
            A.transform.SetParent(cos,false);
        }
        mr.ListPageValueInit();
    }

    void OnEnable()
    {
        // The first step comes five seconds after enabling, so Start has already filled the list.
        StartCoroutine(ForplayTips());
    }
    #endregion
    #region 方法
    IEnumerator ForplayTips()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);
            mr.BtnRightGo();
        }
    }
    #endregion
}
