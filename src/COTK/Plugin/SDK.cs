#define USE_CHAMELEON

using UnityEngine;
using COTK.Game;
using COTK.Plugin;
using CYMEZO.Game;
using chameleon;


namespace COTK.Plugin
{
    public static class SDK
    {

        private static AndroidJavaClass unityPlayer;

        private static AndroidJavaObject mainActivity;

        /// <summary>
        /// 检查更新
        /// </summary>
        /// <param name="onUpdateOver"></param>
        public static void CheckUpdate(System.Action onUpdateOver)
        {
            SDKCallbackHandler.GetInstance().SetCheckUpdateOver(onUpdateOver);
            Debug.Log("check udpate");
            if (mainActivity != null)
            {
                Debug.Log("main activity is not null");
                mainActivity.Call("checkUpdate");
            }
            AppDelegate.RestoreSignal();
        }

        /// <summary>
        /// 初始化SDK
        /// </summary>
        public static void InitSDK()
        {
            unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mainActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");            

#if USE_CHAMELEON
            ChameleonSDK.createAndShowToolBar(ChameleonSDK.ToolbarPosition.TOP_RIGHT);
#endif
            AppDelegate.RestoreSignal();
        }

        /// <summary>
        /// 使用SDK登陆
        /// </summary>
        public static void Login(System.Action<string> loginCallback)
        {
            SDKCallbackHandler.GetInstance().SetLoginCallback(loginCallback);
            VarHolder.Logined = false;
            AndroidEventListener.GetInstance().OnLogin = (msg) => {
                VarHolder.Logined = true;
                loginCallback(msg);
            };

#if USE_CHAMELEON
            ChameleonSDK.login();
#endif

            AppDelegate.RestoreSignal();
        }


        public static void TokenLogin(System.Action<string> loginCallback)
        {
            SDKCallbackHandler.GetInstance().SetLoginCallback(loginCallback);
            AndroidEventListener.GetInstance().OnLogin = (msg) =>
            {
                VarHolder.Logined = true;
                loginCallback(msg);
            };

#if USE_CHAMELEON
            ChameleonSDK.login();
#endif

            AppDelegate.RestoreSignal();
        }

        /// <summary>
        /// 说退出登陆
        /// </summary>
        public static void Logout()
        {
            VarHolder.ShowLoginWindow = true;

#if USE_CHAMELEON
            ChameleonSDK.logout();
#endif

            AppDelegate.RestoreSignal();
        }

        /// <summary>
        /// 启动支付
        /// </summary>
        /// <param name="payInfo">
        /// 商品充值数量
        /// </param>
        /// <param name="onPayOver">
        /// 回调参数，正确支付时返回ture，
        /// </param>
        public static void StartPay(int rmbIndex, string dealseq, string serverID, string subject, string payInfo, System.Action<bool> onPayOver)
        {
            int money = CYMEZO.Game.Calculation.Instance().GetPayAmount(rmbIndex) ;
            Debug.Log(string.Format("{0}-{1}-{2}-{3}" , money.ToString(),dealseq , serverID , subject));
            
#if USE_CHAMELEON
            Debug.Log( "pay : "+(money * 100));
            ChameleonSDK.charge(dealseq, ChameleonSDK.getUid(), LocalCache.Gamer.Name,serverID, "RMB", payInfo, 10, money * 100, false);
#endif
            AppDelegate.RestoreSignal();
        }

        /// <summary>
        /// 显示切换账户界面
        /// </summary>
        public static void SetUpUser()
        {
#if USE_CHAMELEON
            ChameleonSDK.switchAccount();
#endif
        }

        /// <summary>
        /// 游戏打开玩家社区
        /// </summary>
        public static void OpenWiki()
        {
        }
    }
}
