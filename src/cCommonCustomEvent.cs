/*
 * Analytics string constants grouped by destination. The cToast classes supply category, event
 * name and first parameter for Toast GameAnalytics.traceEvent, and cSingularCustomEvent names go
 * only to Singular. cCommonCustomEvent names go to Facebook and Singular, and all but FIRST_HOME
 * also go to Toast as a parameter. Several values double as PlayerPrefs keys for once-only flags
 * or counters; cFacebookCustomEvent has no members.
 */
using UnityEngine;

public class cCommonCustomEvent
{
    /// <summary>
    /// Each value here is also a PlayerPrefs flag key, so changing one makes its event send again
    /// on devices that already sent it.
    /// </summary>
    public static readonly string FIRST_IN_LOBBY = "1st_InLobby";
    public static readonly string FIRST_PLAY = "1st_Play";
    public static readonly string FIRST_RESTART = "1st_Restart";
    public static readonly string FIRST_HOME = "1st_Home";
}

public class cToastCustomEventCategoty
{
    public static readonly string GAME_PLAY = "Game_Play";
}

public class cToastCustomEventName
{
    /// <summary>
    /// NU_PLAY doubles as the PlayerPrefs key for the stored play counter, so renaming it restarts
    /// that count.
    /// </summary>
    public static readonly string FIRST_PLAY = "First_Play";
    public static readonly string PLAY_TOTAL = "Play_Total";
    public static readonly string NU_PLAY = "NU_Play";
    public static readonly string STAGE = "Stage";
    public static readonly string PLAY_CHA = "Play_Cha";
    public static readonly string USE = "Use";
    public static readonly string GET = "Get";
    public static readonly string VIRAL = "Viral";
}

public class cToastCustomEventParam_1
{
    /// <summary>
    /// FIRST_APP_START is also the PlayerPrefs flag key for the first-launch event.
    /// </summary>
    public static readonly string FIRST_APP_START = "1st_App Start";
    public static readonly string PLAY = "Play";
    public static readonly string RESTART = "Restart";
    /// <summary>
    /// Filled with the play count, e.g. count 3 gives "Play_3st"; the same text goes to all three
    /// services.
    /// </summary>
    public static readonly string PLAY_NU = "Play_{0}st";
    public static readonly string PLAY_STAGE = "Play_Stage";
    public static readonly string PLAY_BEST_STAGE = "Play_Best_Stage";
    public static readonly string VIRAL_BEST_STAGE = "Viral_Best_Stage";
    /// <summary>
    /// Filled with the selected character ID, e.g. ID 2 gives "Character_2".
    /// </summary>
    public static readonly string CHARACTER = "Character_{0}";
    public static readonly string CHARACTER_PURCHASE = "Character_Purchase";
    public static readonly string GAME_PLAY = "Gameplay";
    public static readonly string ADS_1 = "Ads_1";
    public static readonly string FREE_REWARD = "FreeReward";
    public static readonly string RATE_US = "Rate Us";
    public static readonly string RATE_US_2 = "Rate Us_2";
    public static readonly string FACEBOOK = "Facebook";
    public static readonly string RANKING = "Ranking";
    public static readonly string YOUTUBE = "Youtube";
    public static readonly string SHARE_1 = "Share_1";
    public static readonly string SHARE_2 = "Share_2";
}

public class cFacebookCustomEvent
{
}

public class cSingularCustomEvent
{
    /// <summary>
    /// FIRST_STEP is also the PlayerPrefs key that limits its event to one send per device.
    /// </summary>
    public static readonly string FIRST_STEP = "Firststep";
    public static readonly string REWARD_AD_1_START = "Reward_AD1";
    public static readonly string REWARD_AD_1_FINISH = "Reward_AD1_Finish";
}
