/*
 * Shows Unity Ads rewarded videos and a banner, and pays out a reward chosen by a state code once
 * a video finishes. ShowRewardedVideo stores the code in state before showing, so
 * OnUnityAdsDidFinish can grant the matching reward: a task unlock, extra money, extra experience,
 * a full heal that resumes the round, or the doubled results panel. Start initializes the service
 * and starts a coroutine that waits for the banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper : MonoBehaviour
{
    public static UnityAdsHelper _instance;
    /// <summary>
    /// Passed to Advertisement.Initialize in Start, with test mode off.
    /// </summary>
    public string androidGameID = "YOUR_UNITY_ADS_GAME_ID";
    public string myPlacementId = "rewardedVideo";
    public int state;//状态码
    public Player player;
    public GameManager gm;
    public CanvasManager cm;
    private void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        Advertisement.Initialize(androidGameID, false);
        StartCoroutine(ShowBannerWhenReady());
    }
    public void ShowRewardedVideo(int id)
    {
        // Stored first, so the finish callback knows which reward to pay.
        state = id;
        if (Advertisement.IsReady(myPlacementId))
        {
            //条用回调
            ShowOptions a = new ShowOptions();
            a.resultCallback = OnUnityAdsDidFinish;//更改调用方式
            Advertisement.Show(myPlacementId,a);
        }
        else
        {
            Xinxi_ui._instance.TextShow("广告未加载成功，请检查网络并等待一会儿");
            // For code 0, the selected task in player.id is cleared when no video can be shown.
            if (id == 0) player.id = 0;
        }
    }

    public void OnUnityAdsDidFinish(ShowResult showResult)
    {
        if (showResult==ShowResult.Finished)
        {
            //状态码配置执行不同程序
            switch (state)
            {
                //一条龙解锁按键功能
                case 0:
                    // player.id is a 1-based task number, so id 3 unlocks Renwulock[2].
                    gm.Renwulock[player.id - 1] = true;//解锁后续按键并且清除上关按键
                    player.id = 0;
                    break;
                //关卡结算获得金币翻倍
                case 1:
                    player.money += 500;
                    break;
                //关卡结算获得经验翻倍
                case 2:
                    // Adds the larger of Lv times 8 and a fifth of ex_max: Lv 10 with ex_max 300
                    // gives max(80, 60) = 80.
                    player.ex += Mathf.Max(player.Lv * 8, player.ex_max / 5);
                    player.Stateshow();
                    break;
                case 3:
                    //10层的卡，看广告，直接回满血
                    player.hp = player.hp_max;
                    player.mp = player.mp_max;
                    // Moves the settlement panel off to the right and restarts the round with the
                    // refilled player.
                    cm.UIMove(gm.Settlementobj, cm.RightTo_UI.position);
                    gm.roundAwake();
                    break;
                //double奖励放到下面，掉落卡牌需要比较复杂！
                case 4:
                    // Grants the doubled money, experience and cards through Settlement.Showtwo.
                    gm.Settlementobj.GetComponent<Settlement>().Showtwo();
                    break;
            }
            Xinxi_ui._instance.TextShow("感谢观看！您的观看就是对作者最大的支持！作者在此谢过！");
        }
        else if(showResult==ShowResult.Skipped)
        {
            Xinxi_ui._instance.TextShow("广告被跳过");
        }
        else if(showResult==ShowResult.Failed)
        {
            Debug.LogWarning("The ad did not finish due to an error.");
        }
        // Code 0 clears player.id whatever the result, so a skipped or failed video leaves no task
        // selected.
        if (state == 0) player.id = 0;
    }
    IEnumerator ShowBannerWhenReady()
    {
        // Polls every half second until the banner placement is ready, then shows it once.
        while (!Advertisement.IsReady("Banner"))
        {
            yield return new WaitForSeconds(0.5f);
        }
        Advertisement.Banner.Show("Banner");
    }

    public void OnUnityAdsDidError(string message)
    {
        
    }

    public void OnUnityAdsDidStart(string placementId)
    {
        
    }
}
