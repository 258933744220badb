/*
 * Captures the screen to a PNG and shares it as an image to WeChat Moments through ShareSDK, then
 * logs the outcome. ShareCapture is a coroutine, so it has to be run with StartCoroutine to get
 * past its waits.
 */
using System;
using System.IO;
using System.Collections;
using cn.sharesdk.unity3d;
using model;
using COTK;
using UnityEngine;
using utils;

namespace COTK.Utils 
{
public class ShareUtils 
{
		private const string CAPTURE_FILE = "capture.png";
	
		public static IEnumerator ShareCapture()
		{
			string filePath = Application.persistentDataPath + "/" + CAPTURE_FILE;
			// Removes any earlier capture so the poll below cannot mistake a stale file for the
			// new one.
			if (System.IO.File.Exists(filePath)) {
				System.IO.File.Delete(filePath);
			}
			
			Application.CaptureScreenshot(CAPTURE_FILE);
			// The capture is not on disk right away, so this checks every 0.05 seconds until the
			// file appears under persistentDataPath.
			while (!System.IO.File.Exists(filePath)) {
				yield return new WaitForSeconds(0.05f);
			}
			
			Debug.Log("save path: " + filePath);
			
			Hashtable content = new Hashtable();
			content["image"] = filePath;
			content["title"] = TxtConstants.TXT_FIRELINE;
			content["type"] = Convert.ToString(((int)ContentType.TYPE_IMAGE));
			
			ShareSDK.shareContent(PlatformType.WeChatMoments, //分享到朋友圈
			content, new ShareResultEvent(ShareResult));
		}
	
		private static void ShareResult(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
		{
			if (state == ResponseState.Success) {
				Debug.Log("share success");
			}
			
			if (state == ResponseState.Fail) {
				Debug.Log("share failed");
			}
		}	
		
		public static void ShareContent(string content)
		{
		}
	}

}
