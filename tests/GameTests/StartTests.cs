/*
 * Checks that a launched game loads its item and plot tables, pages the tips scroller, hides the
 * story panel after a wait, and reaches stage select with no logged errors. A second ItemInfo on
 * an inactive object then gets edited copies of the text and is activated, and its tables are
 * compared with the first.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TablesLoadTipsPageAndStoryHides()
    {
        Assert.Equal("攻击", info.GetItemInfoById(1).itemname);
        Assert.Equal(5, info.GetItemInfoById(2).itemdamage);
        var tips = GameObject.Find("提示滚动").GetComponent<MyScrollRectHelper>();
        Assert.Equal(3, tips.pageCount);
        // After 5.1 seconds the tips scroller shows page index 1.
        Host.Wait(5.1f);
        Assert.Equal(1, tips.pageIndex);
        Assert.True(GameObject.Find("背景故事"));
        Host.Wait(3f);
        Assert.False(GameObject.Find("背景故事"));
        Host.Click("新游戏");
        Host.Click("角色1");
        Host.Click("选择关卡");
        Assert.Equal("幽暗森林", GameObject.Find("副本名").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("熔岩洞窟", GameObject.Find("下一副本名").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Empty(Debug.errors);

        // Tables saved with a trailing newline, a blank line or a header line still load whole.
        var tables = new GameObject("表");
        // Staying inactive lets both texts be set before activation runs the component's startup.
        tables.SetActive(false);
        var again = tables.AddComponent<ItemInfo>();
        again.itemInfoText = new TextAsset(info.itemInfoText.text + "\n");
        again.itemInfo_enemyText = new TextAsset("id,content\n" + info.itemInfo_enemyText.text + "\n\n");
        tables.SetActive(true);
        Assert.Equal(info.IteminfoDict.Count, again.IteminfoDict.Count);
        Assert.Equal(info.GetplotInfoById(2).icontent, again.GetplotInfoById(2).icontent);
    }
}
