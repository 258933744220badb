/*
 * Android account and payment hooks that reach the Unity player's current Android activity through
 * Java interop; login calls a Java method named login on that activity.
 */
using UnityEngine;

#region Android
namespace COTK.Controllers.payImpl
{
    /// <summary>
    /// Android login, called on the current activity of the Unity player through Java interop.
    /// </summary>
    public class AndroidIPayAccount : IAccount
    {
        private UnityEngine.GameObject obj;

        public AndroidIPayAccount(GameObject obj)
        {
            this.obj = obj;
        }

        public void login()
        {
            // The static currentActivity field of UnityPlayer holds the running activity, so this
            // interop works only when running on Android.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            jo.Call("login");

        }
    }

    //91支付
    public class AndroidNDPayment : IPayInterface
    {


        #region IPayment 成员

        public void pay(int amount)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        #endregion
    }

}
#endregion
