// Stand-in for the Umeng analytics plugin (Umeng.Analytics, Umeng.GA): each call is logged, nothing is sent.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        /// <summary>
        /// The app key is ignored and never logged in this stub; Umeng's SDK uses it to tie the
        /// reported data to the game's app.
        /// </summary>
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("[Umeng] start, channel " + channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Debug.Log("[Umeng] log enabled " + value);
        }
    }

    public static class GA
    {
        /// <summary>
        /// This stub's enum holds only Unknown; Umeng's also has Male and Female.
        /// </summary>
        public enum Gender
        {
            Unknown
        }

        public enum PaySource
        {
            Source9
        }

        public static void SetUserInfo(string userId, Gender gender, int age, string platform)
        {
            Debug.Log(string.Format("[Umeng] user {0} {1} age {2} on {3}", userId, gender, age, platform));
        }

        public static void SetUserLevel(string level)
        {
            Debug.Log("[Umeng] user level " + level);
        }

        public static void Pay(double cash, PaySource source, double coin)
        {
            Debug.Log(string.Format("[Umeng] pay {0} from {1} for {2} coin", cash, source, coin));
        }

        public static void Use(string item, int amount, double price)
        {
            Debug.Log(string.Format("[Umeng] use {0} x{1} at {2}", item, amount, price));
        }

        public static void StartLevel(string level)
        {
            Debug.Log("[Umeng] start level " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("[Umeng] finish level " + level);
        }

        public static void FailLevel(string level)
        {
            Debug.Log("[Umeng] fail level " + level);
        }
    }
}
