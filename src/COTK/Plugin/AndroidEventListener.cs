/*
 * Receives ChameleonSDK events through one lazily created listener, which GetInstance registers
 * with ChameleonSDK.init on first use. Login results go to the OnLogin delegate, which SDK.Login
 * and TokenLogin replace on each call. A successful account switch first runs the logout path,
 * then stores the new token in VarHolder.UserToken. Logout calls UIDataManager.LogOut only when a
 * gamer is loaded, discarding its exceptions. A destroy event with code 0 quits the application.
 */
using System;
using COTK.Game;
using CYMEZO.Game;
using CYMEZO.Models;
using CYMEZO.UIData;
using model;
using chameleon;
using UnityEngine;

namespace COTK.Plugin
{

    public class AndroidEventListener : ChameleonSDK.EventListener
    {
        public Action<string> OnLogin;

        private static AndroidEventListener INSTANCE;


        #region EventListener methods

        private AndroidEventListener()
        {

        }


        public override void onDestroyed(int code)
        {
            if (code == 0)
            {
                Application.Quit();
            }
        }

        public static AndroidEventListener GetInstance()
        {
            if (INSTANCE == null)
            {
                INSTANCE = new AndroidEventListener();
                ChameleonSDK.init(INSTANCE);
            }
            return INSTANCE;
        }

        public override void onLogin(String loginInfo)
        {
            Debug.Log("receive login event");
            // With no delegate set, a login event is only logged.
            if (OnLogin != null)
            {
                OnLogin(loginInfo);
            }
        }

        /**
         * 切换账户完成
         * 返回切换账户的结果
         * @param code
         * 			成功: 切换账户成功
         * 			失败: 切换账户失败
         * 			取消: 取消切换账户
         * @param loginInfo
         * 			成功:	返回切换账户的用户的会话ID
         * 			失败: 失败原因
         * 			取消： "cancel"
         */
        public override void onSwitchAccount(int code, String loginInfo)
        {
            if (code == 0)
            {
                //// 退出当前账户  因为当前账户需要退入登陆页面上去
                this.onLogout();
                VarHolder.UserToken = loginInfo;
            }
        }

        //退出游戏	
        public override void onLogout()
        {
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
        #endregion
    }
}
