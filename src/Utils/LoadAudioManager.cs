/*
 * Wraps one audio resource path; loadAudioClip loads the clip from Resources. A static property
 * picks an asset-bundle base URL by platform.
 */
using UnityEngine;
using System;

namespace utils {
	public class LoadAudioManager {
		
		private String path = null;
		private WWW www = null;
		private AudioClip rst = null;
		
		public LoadAudioManager(String audioPath) {
			this.path = audioPath;
        }

        public static string AssetbundleBaseURL
        {
            get
            {
                if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
                {
                    // Web players read bundles next to the player data, Android from the SD card
                    // path, and every other platform from a remote server.
                    return Application.dataPath + "/assetbundles/";
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    return "file:///mnt/sdcard/assetbundles/";
                }
                else
                {
                    return "http://203.0.113.10/cotk/assetbundles/";
                }
            }
        }

        public String getPath() {
			return path;
		}

        public AudioClip loadAudioClip()
        {
            // Returns null when nothing exists at the path. A resource of another type makes the
            // cast throw.
            return (AudioClip)Resources.Load(path);
        }
	}
}
