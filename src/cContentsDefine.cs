/*
 * Constants for the store pages, social channels, privacy policy and the Google Play best-level
 * leaderboard ID. APP_REVIEW and APP_MARKET hold the same store link.
 */
using UnityEngine;

public class cContentsDefine
{
    public const string APP_REVIEW = "https://play.google.com/store/apps/details?id=com.example.runner";
    public const string APP_MARKET = "https://play.google.com/store/apps/details?id=com.example.runner";
    public const string FACEBOOK = "https://www.facebook.com/examplestudio/";
    public const string YOUTUBE = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID";
    public const string PRIVACY_POLICY = "http://www.toast.com/terms/agreement.nhn?type=WEB&lang=en&termsType=examplestudio_privacy";

    public const string GOOGLE_LEADERBOARD_ID_BEST_LEVEL = "YOUR_LEADERBOARD_ID";
}
