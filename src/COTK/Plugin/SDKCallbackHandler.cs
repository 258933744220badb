/*
 * Keeps one persistent GameObject named SDKCallback carrying this component, created on the first
 * GetInstance call and kept across scene loads. Its public handlers take one string each. Some
 * store values in VarHolder, and others run the update and login callbacks that SDK.CheckUpdate
 * and SDK.Login register through the setters.
 */
using System;
using UnityEngine;
using CYMEZO.Game;
using COTK.Game;

namespace COTK.Plugin
{
    public class SDKCallbackHandler : MonoBehaviour
    {

        private static GameObject INSTANCE;

        private Action _checkOver;

        private Action<string> _loginCallback;


        private Action<string> _quickLoginCallback;

        public void SetDontShowLoginMark(string param)
        {
            VarHolder.ShowLoginWindow = false;
        }

        public void SetSDK(string SDK)
        {
            VarHolder.SDK = SDK;
        }

        public void SetUserID(string userID)
        {
            VarHolder.UserID = userID;
        }

        public void SetUserName(string userName)
        {

        }

        public static SDKCallbackHandler GetInstance()
        {


            // Unity's overloaded null check also treats a destroyed object as null, so a lost
            // instance is replaced by a fresh one.
            if (INSTANCE == null)
            {
                INSTANCE = new GameObject();

                if (null == INSTANCE.GetComponent<SDKCallbackHandler>())
                {
                    INSTANCE.AddComponent<SDKCallbackHandler>();
                }
                INSTANCE.name = "SDKCallback";
                GameObject.DontDestroyOnLoad(INSTANCE);
            }

            return INSTANCE.GetComponent<SDKCallbackHandler>();
        }


        /// <summary>
        /// Each call replaces the stored callback, so only the most recent login request receives
        /// the token.
        /// </summary>
        public void SetLoginCallback(Action<string> loginCallback)
        {
            _loginCallback = loginCallback;
        }

        public void SetCheckUpdateOver(Action onCheckOver)
        {
            _checkOver = onCheckOver;
        }

        // 成功登陆后返回的字符串
        public void loginCallback(string token)
        {
            if (_loginCallback != null)
            {
                _loginCallback(token);
            }
        }

        // 创建用户成功后 返回的字符创
        public void quickLogCallBack(string token)
        {
            if (_loginCallback != null)
            {
                _loginCallback(token);
            }
        }

        //退出游戏	
        public void logOutCallBack(string guid)
        {
            // Logout is forwarded only when a gamer is loaded, and any exception from it is
            // discarded so the handler returns normally.
            if (LocalCache.Gamer != null)
            {
                try
                {
                    CYMEZO.UIData.UIDataManager.getInstance().LogOut();
                }
                catch (Exception)
                {
                }
            }
        }

        // 检查更新
        public void OnCheckUpdateOver(string p)
        {
            Debug.Log("check update over callback");
            // If no callback was stored, the message is only logged.
            if (_checkOver != null)
            {
                _checkOver();
            }
        }


    }
}
