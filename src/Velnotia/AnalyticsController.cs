/*
 * Static wrappers that send GameAnalytics design events for completed levels, interstitial views
 * and social link clicks. Only registerLevel adds a value, the level number.
 */
using GameAnalyticsSDK;

namespace Velnotia
{
    class AnalyticsController
    {
        public AnalyticsController()
        {
        }
        public static void registerLevel(int level)
        {
            GameAnalytics.NewDesignEvent("LevelDone", level);
        }
        public static void registerPlayInterestial()
        {
            GameAnalytics.NewDesignEvent("WatchInterestial");
        }
        public static void registerTwitterLink()
        {
            GameAnalytics.NewDesignEvent("GotoTwitter");
        }
        public static void registerFacebookLink()
        {
            GameAnalytics.NewDesignEvent("GotoFacebook");
        }
    }
}
