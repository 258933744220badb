/*
 * Shared helper types for model building. ModelData maps part names to asset paths and holds
 * per-part arguments. Two ScriptableObject containers hold plain object or string arrays.
 * BundleAssetWraper follows one named asset bundle through OBRONEX.BundleManager.AssetBundleLoader
 * and asks for it again after it is unloaded. WraperManager keeps one wraper per bundle name in a
 * static dictionary and starts the load on the first request.
 */
using UnityEngine;
using System.Collections.Generic;

namespace modelFactory
{
    public class ModelData
    {
        public Dictionary<string, string> partNames;
        public Dictionary<string, object> args;

        public ModelData()
        {
            partNames = new Dictionary<string, string>();
            args = new Dictionary<string, object>();
        }

        /// <summary>
        /// Returns null both for an absent key and for a key stored with a null value, so callers
        /// cannot tell the two apart.
        /// </summary>
        public object getArg(string partName)
        {
            if (args.ContainsKey(partName))
                return args[partName];
            return null;
        }

        /// <summary>
        /// Inserts or overwrites, so the last value set for a part wins.
        /// </summary>
        public void setArg(string partName, object arg)
        {
            if (!args.ContainsKey(partName))
            {
                args.Add(partName, arg);
            }
            else { args[partName] = arg; }
        }

        public void setPart(string partName, string partPath)
        {
            if (partNames.ContainsKey(partName))
            {
                partNames[partName] = partPath;
            }
            else
            {
                partNames.Add(partName, partPath);
            }
        }


        /// <summary>
        /// Returns null for unknown part names rather than throwing.
        /// </summary>
        public string getPartPath(string partName)
        {
            if (!partNames.ContainsKey(partName))
                return null;
            return partNames[partName];
        }
    }

    public class ObjectContainer : ScriptableObject
    {
        public Object[] container;
    }

    public class StringHolder : ScriptableObject
    {
        public string[] content;
    }

    public class BundleAssetWraper
    {
        AssetBundle asset;
        private string _assetName;

        public string assetName
        {
            get { return _assetName; }
            set { _assetName = value; }
        }
        private bool _unLoad;
        private bool loaded;

        public BundleAssetWraper()
        {
            _unLoad = false;
        }

        /// <summary>
        /// Only marks the wraper unloaded; the next getAsset call asks the loader for the bundle
        /// again.
        /// </summary>
        public void unLoad(bool unLoadLoaded = true)
        {
            OBRONEX.BundleManager.AssetBundleLoader.getInstance().unloadAssetBundle(_assetName, unLoadLoaded);
            _unLoad = true;
        }

        public void load(AssetBundle asset)
        {
            this.asset = asset;
            loaded = true;
        }

        /// <summary>
        /// Returns whatever asset load last stored, which stays unset until the loader calls load
        /// back.
        /// </summary>
        public AssetBundle getAsset()
        {
            if (_unLoad)
            {
                OBRONEX.BundleManager.AssetBundleLoader.getInstance().loadAssetBundle(_assetName, load, false);
                _unLoad = false;
            }
            // A loaded bundle whose reference now compares equal to null, as a destroyed Unity
            // object does, is flagged unloaded so the next call reloads it.
            if (loaded && asset == null)
            {
                _unLoad = true;
                loaded = false;
            }
            return asset;
        }
    }

    public class WraperManager
    {
        public WraperManager()
        {
        }
        /// <summary>
        /// Static, so it is shared by every WraperManager instance, and no entry is removed here.
        /// </summary>
        private static Dictionary<string, BundleAssetWraper> wrapers = new Dictionary<string, BundleAssetWraper>();
        public static BundleAssetWraper getWraper(string name)
        {
            // The first request creates the wraper and starts its load, and returns it before its
            // asset is necessarily available.
            if (!wrapers.ContainsKey(name))
            {
                BundleAssetWraper wraper = new BundleAssetWraper();
                wraper.assetName = name;
                OBRONEX.BundleManager.AssetBundleLoader.getInstance().loadAssetBundle(name, wraper.load, false);
                wrapers.Add(name, wraper);
                return wraper;
            }
            return wrapers[name];
        }
    }
}
