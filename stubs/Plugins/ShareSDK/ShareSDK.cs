// Stand-in for the ShareSDK plugin (cn.sharesdk.unity3d): nothing is shared; every share answers as one
// the user cancelled.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        WeChatMoments
    }

    public enum ContentType
    {
        TYPE_IMAGE
    }

    public enum ResponseState
    {
        Success,
        Fail,
        Cancel
    }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public static class ShareSDK
    {
        public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            Debug.Log("[ShareSDK] share to " + type + " cancelled");
            if (resultHandler != null)
            {
                resultHandler(ResponseState.Cancel, type, null, null, true);
            }
        }
    }
}
