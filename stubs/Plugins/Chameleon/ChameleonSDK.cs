// Stand-in for the Chameleon sign-in and pay SDK plugin (chameleon.ChameleonSDK): no sign-in service,
// the user id and token come from a setting, and nothing is ever paid.
using System;
using UnityEngine;

namespace chameleon
{
    public static class ChameleonSDK
    {
        /// <summary>
        /// Receives the SDK's events, as the device's SDK would call them back.
        /// </summary>
        public abstract class EventListener
        {
            public abstract void onLogin(string loginInfo);

            public abstract void onLogout();

            public abstract void onSwitchAccount(int code, string loginInfo);

            public abstract void onDestroyed(int code);
        }

        public enum ToolbarPosition
        {
            TOP_RIGHT
        }

        // Result code the listener treats as done.
        private const int CODE_SUCCESS = 0;

        // Name of the game object native code sends its string callbacks to.
        private const string CALLBACK_OBJECT = "SDKCallback";

        private static EventListener listener;

        private static string userId;

        private static string token;

        private static string channelName;

        /// <summary>
        /// The signed-in user's id: what was set, else the GAME_USER_ID environment variable, else "player1".
        /// </summary>
        public static string UserId
        {
            get
            {
                if (!string.IsNullOrEmpty(userId))
                {
                    return userId;
                }
                string env = Environment.GetEnvironmentVariable("GAME_USER_ID");
                return string.IsNullOrEmpty(env) ? "player1" : env;
            }
            set { userId = value; }
        }

        /// <summary>
        /// The signed-in user's session token: what was set, else the GAME_USER_TOKEN environment variable,
        /// else "token-" and the user id.
        /// </summary>
        public static string Token
        {
            get
            {
                if (!string.IsNullOrEmpty(token))
                {
                    return token;
                }
                string env = Environment.GetEnvironmentVariable("GAME_USER_TOKEN");
                return string.IsNullOrEmpty(env) ? "token-" + UserId : env;
            }
            set { token = value; }
        }

        /// <summary>
        /// The account the player picks on the SDK's switch-account screen; none keeps the signed-in one.
        /// </summary>
        public static string SwitchUserId { get; set; }

        /// <summary>
        /// The channel the game was published in: what was set, else "local".
        /// </summary>
        public static string ChannelName
        {
            get { return string.IsNullOrEmpty(channelName) ? "local" : channelName; }
            set { channelName = value; }
        }

        public static void init(EventListener eventListener)
        {
            listener = eventListener;
            Debug.Log("[ChameleonSDK] init");
        }

        /// <summary>
        /// Signs the configured user in: the user id goes to the game's callback object, then the
        /// listener receives the session token.
        /// </summary>
        public static void login()
        {
            Debug.Log("[ChameleonSDK] login " + UserId);
            sendToGame("SetUserID", UserId);
            if (listener != null)
            {
                listener.onLogin(Token);
            }
        }

        public static void logout()
        {
            Debug.Log("[ChameleonSDK] logout " + UserId);
            if (listener != null)
            {
                listener.onLogout();
            }
        }

        public static bool isSupportSwitchAccount()
        {
            return true;
        }

        /// <summary>
        /// Switches to the account picked on the switch-account screen (SwitchUserId), else to the configured
        /// user again.
        /// </summary>
        public static void switchAccount()
        {
            if (!string.IsNullOrEmpty(SwitchUserId))
            {
                UserId = SwitchUserId;
            }
            Debug.Log("[ChameleonSDK] switch account to " + UserId);
            sendToGame("SetUserID", UserId);
            if (listener != null)
            {
                listener.onSwitchAccount(CODE_SUCCESS, Token);
            }
        }

        /// <summary>
        /// The server's answer to the sign-in check; there is no sign-in service to hand it to.
        /// </summary>
        public static void onLoginRsp(string info)
        {
            Debug.Log("[ChameleonSDK] login response: " + info);
        }

        public static string getUid()
        {
            return UserId;
        }

        public static string getPayToken()
        {
            return Token;
        }

        public static string getChannelName()
        {
            return ChannelName;
        }

        public static void submitPlayerInfo(string roleId, string roleName, string roleLevel, int zoneId, string zoneName)
        {
            Debug.Log(string.Format("[ChameleonSDK] player info: {0} {1} level {2} zone {3} {4}", roleId, roleName, roleLevel, zoneId, zoneName));
        }

        public static void antiAddiction()
        {
            Debug.Log("[ChameleonSDK] anti-addiction check");
        }

        public static void createAndShowToolBar(ToolbarPosition position)
        {
            Debug.Log("[ChameleonSDK] toolbar at " + position);
        }

        /// <summary>
        /// Leaving the game: the listener is told it may quit.
        /// </summary>
        public static void destroy()
        {
            Debug.Log("[ChameleonSDK] destroy");
            if (listener != null)
            {
                listener.onDestroyed(CODE_SUCCESS);
            }
        }

        /// <summary>
        /// No pay is taken here: the order is logged and left unpaid, so the server never credits it.
        /// </summary>
        public static void charge(string orderId, string uid, string userName, string serverId, string currencyName, string payInfo, int rate, int realPayMoney, bool allowUserChange)
        {
            Debug.Log(string.Format("[ChameleonSDK] charge not paid: order {0} uid {1} {2} fen", orderId, uid, realPayMoney));
        }

        private static void sendToGame(string method, string arg)
        {
            GameObject callback = GameObject.Find(CALLBACK_OBJECT);
            if (callback == null)
            {
                Debug.LogWarning("[ChameleonSDK] no " + CALLBACK_OBJECT + " object for " + method);
                return;
            }
            callback.SendMessage(method, arg);
        }
    }
}
