/*
 * Holds app-wide feature switches, a result-window delay, ad placement and unit identifiers, and
 * external page addresses as static readonly fields. Other scripts read them through the class
 * name, so no instance is needed. Although the class derives from MonoBehaviour, none of its
 * members use a component or scene object, and every value is fixed once the type is initialised.
 */
using UnityEngine;

public class AppConst : MonoBehaviour
{
    /// <summary>
    /// These are static readonly rather than const, so they are not compiled into callers as
    /// literals and could instead be assigned in a static constructor.
    /// </summary>
    public static readonly bool HideSpecialResult = false;//是否需要隐藏部分结算

    public static readonly bool HideLike = false;//隐藏点赞弹窗打开

    public static readonly bool HideStore = true;//隐藏评分
    public static readonly bool HideAppraise = true;//隐藏弹出评价窗口
    public static readonly bool HideQrCode = true;//隐藏二维码
    /// <summary>
    /// Stored as a float so a fractional delay such as 1.5 can be set without changing the field's
    /// type.
    /// </summary>
    public static readonly float ResultTitleTime = 2;//打完关卡检测答题正确后弹出通关窗口时间间隔

    /// <summary>
    /// The two placement names sit beside the other ad identifiers, so all ad settings can be
    /// edited together.
    /// </summary>
    public static readonly string UnityRewardPlaceId = "rewardedVideo";
    public static readonly string UnityInterPlaceId = "video";
    /// <summary>
    /// PAUSE
    /// </summary>

    public static readonly string KeyCoDelayPause = "DelayPause";
    #region URL
    public static readonly string LikeUrl = "https://store.example/a/like.htm";
    public static readonly string MoreGameUrl = "https://store.example/cp/more.html";
    public static readonly string CheatUrl = "https://store.example/a/cheat.htm";
    public static readonly string LateUrl = "https://store.example/a/late.htm";
    #endregion
    /// <summary>
    /// Unity广告ID
    /// </summary>
    public static readonly string UnityAdId = "YOUR_UNITY_GAME_ID";

    /// <summary>
    /// AdMob -ID系列
    /// </summary>
    public static readonly string AdMobID = "YOUR_ADMOB_APP_ID";
    //          BannerMed
    public static readonly string AdMobBannerMedID = "YOUR_ADMOB_BANNER_MED_UNIT_ID";
    //          BannerDown
    public static readonly string AdMobBannerDownID = "YOUR_ADMOB_BANNER_DOWN_UNIT_ID";

    //          RewardInter 奖励插屏
    public static readonly string AdMobRewardID = "YOUR_ADMOB_REWARD_UNIT_ID";
    //          RewardVideo 奖励视频
    public static readonly string AdMobInterID = "YOUR_ADMOB_INTER_UNIT_ID";

    /// <summary>
    /// 字节穿山甲 -ID系列
    /// </summary>
    public static readonly string ByteDanceAppID = "YOUR_PANGLE_APP_ID";
    //          插屏广告位ID
    public static readonly string ByteDanceDownID = "YOUR_PANGLE_DOWN_SLOT_ID";
    //          横幅ID
    public static readonly string ByteDanceMedID = "YOUR_PANGLE_MED_SLOT_ID";
    //          视频ID
    public static readonly string ByteDanceRewardVideoID = "YOUR_PANGLE_REWARD_VIDEO_SLOT_ID";
    //          插屏
    public static readonly string ByteDanceInterID = "YOUR_PANGLE_INTER_SLOT_ID";
    //          开屏
    public static readonly string ByteDanceSplashID = "YOUR_PANGLE_SPLASH_SLOT_ID";
}
