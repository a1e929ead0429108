/*
 * Pages a horizontal scroll view one content child at a time; call ListPageValueInit after the
 * children change, because BtnRightGo steps and wraps using the count it stores.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 横向翻页：每个content子物体为一页
/// </summary>
public class MyScrollRectHelper : MonoBehaviour
{
    #region 变量
    public ScrollRect sr;
    public int pageCount;
    public int pageIndex;
    #endregion

    #region 方法
    /// <summary>
    /// 根据子物体计算页数，回到第一页
    /// </summary>
    public void ListPageValueInit()
    {
        pageCount = sr.content.childCount;
        pageIndex = 0;
        sr.horizontalNormalizedPosition = 0;
    }

    /// <summary>
    /// 下一页，最后一页之后回到第一页
    /// </summary>
    public void BtnRightGo()
    {
        if (pageCount <= 1) return;
        pageIndex = (pageIndex + 1) % pageCount;
        // With 3 pages, index 1 maps to 0.5 and index 2 maps to 1.
        sr.horizontalNormalizedPosition = (float)pageIndex / (pageCount - 1);
    }
    #endregion
}
