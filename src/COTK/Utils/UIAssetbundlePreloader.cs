/*
 * Starts loading the UI asset bundles listed in an XML config bundle, then requests three fixed
 * bundles. The listed bundles are requested only inside the config's callback, after the config
 * has loaded. The three fixed loads are issued right away without waiting for it. None of the
 * callbacks here use the bundle they receive.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using OBRONEX.BundleManager;
using UnityEngine;

namespace COTK.Utils {
	public static class UIAssetbundlePreloader{
		
		private const String CONFIG_PATH = "uiconfig";
		private const string UINODE = "ui";
		private const string UIASSETNAME = "assetName";
		
		public static void LoadUIAssetbundles(){
			OBRONEX.BundleManager
				.AssetBundleLoader
				.getInstance()
				.loadAssetBundle (CONFIG_PATH, 
				                    delegate (AssetBundle bundle) 
				                    {
					// The config bundle's main asset is expected to be a text asset holding XML,
					// whose root has ui child elements.
					UnityEngine.TextAsset ta = (UnityEngine.TextAsset)bundle.mainAsset;
					XmlDocument doc = new XmlDocument ();
					doc.LoadXml (ta.text);
					
					XmlElement rootNode = doc.DocumentElement;
					XmlNodeList uiNodes = rootNode.SelectNodes (UINODE);
					List<string> uinames = new List<string>();
					foreach (XmlNode uiNode in uiNodes) {
						// Elements without an assetName attribute, or with an empty value, start
						// no load.
						if (uiNode.Attributes[UIASSETNAME] != null) {
							var assetName = uiNode.Attributes[UIASSETNAME].Value;
							if(!String.IsNullOrEmpty(assetName))
							OBRONEX.BundleManager
								.AssetBundleLoader
								.getInstance()
								.loadAssetBundle (assetName, 
				                    delegate (AssetBundle ast) {
												
				            }, true);
						}
					}
				}, /* url */ false/* isCache */);
			
			OBRONEX.BundleManager
                .AssetBundleLoader
                .getInstance()
                .loadAssetBundle ("legendMap", 
                                  delegate (AssetBundle bundle) 
							      {
                              },/* url */ true/* isCache */);
			
			OBRONEX.BundleManager
			.AssetBundleLoader
			.getInstance()
			.loadAssetBundle ("RewardBagIconsPrefab", 
                                  delegate (AssetBundle BundleFileUtils) 
			{
			},/* url */ true/* isCache */);
			
			OBRONEX.BundleManager
			.AssetBundleLoader
			.getInstance()
			.loadAssetBundle ("OpenServerPrefab", 
                                  delegate (AssetBundle BundleFileUtils) 
			{
			},/* url */ true/* isCache */);

		}
	}
}
