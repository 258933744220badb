using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace OBRONEX.BundleManager
{
  /// <summary>
  /// Loads asset bundles by name: the copy AssetBundleManager downloaded into persistentDataPath
  /// first, else the one packed with the game. A loaded bundle stays known by its name until it
  /// is unloaded; on a scene switch every bundle is unloaded except those loaded with isCache and
  /// those passed to SetDontDestroyOnSceneSwitch.
  /// </summary>
  public class AssetBundleLoader : MonoBehaviour
  {
    public const string SUFFIX = ".assetbundle";
    private static GameObject bundleLoader;
    private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    private Dictionary<string, List<AssetBundleLoadDone>> loading = new Dictionary<string, List<AssetBundleLoadDone>>();
    private HashSet<string> cached = new HashSet<string>();
    private HashSet<string> downloaded = new HashSet<string>();
    private List<AssetBundle> keepOnSceneSwitch = new List<AssetBundle>();

    private AssetBundleLoader()
    {

    }

    public static AssetBundleLoader getInstance()
    {
      if (bundleLoader == null)
      {
        bundleLoader = new GameObject("AssetBundleLoader");
        bundleLoader.AddComponent<AssetBundleLoader>().scanAssetBundle();
        DontDestroyOnLoad(bundleLoader);
      }
      return bundleLoader.GetComponent<AssetBundleLoader>();
    }

    /// <summary>
    /// Calls back with the bundle, or with null when no copy of it exists. A bundle already
    /// loaded is handed over at once; requests made while it loads wait for the same load.
    /// </summary>
    public void loadAssetBundle(string name, AssetBundleLoadDone callback, bool isCache = false)
    {
      if (isCache && !cached.Contains(name))
      {
        cached.Add(name);
      }
      AssetBundle bundle;
      if (bundles.TryGetValue(name, out bundle) && bundle != null)
      {
        if (callback != null)
        {
          callback(bundle);
        }
        return;
      }
      bundles.Remove(name);
      List<AssetBundleLoadDone> waiting;
      if (loading.TryGetValue(name, out waiting))
      {
        waiting.Add(callback);
        return;
      }
      waiting = new List<AssetBundleLoadDone>();
      waiting.Add(callback);
      loading.Add(name, waiting);
      StartCoroutine(load(name));
    }

    private IEnumerator load(string name)
    {
      AssetBundle bundle = null;
      if (downloaded.Contains(name))
      {
        bundle = AssetBundle.CreateFromFile(Application.persistentDataPath + BundleFileUtils.FILE_SEPERATOR + name + SUFFIX);
      }
      else
      {
        // The game's own copy on this machine opens at once too, as a downloaded one does (a view asks for its
        // pools' objects as it is made: PopEquipSellMenu.getEquipItem in its opener's onInstantiated).
        bundle = AssetBundle.CreateFromFile(Application.streamingAssetsPath + BundleFileUtils.FILE_SEPERATOR + name + SUFFIX);
      }
      if (bundle == null)
      {
        using (WWW www = new WWW("file://" + Application.streamingAssetsPath + BundleFileUtils.FILE_SEPERATOR + name + SUFFIX))
        {
          yield return www;
          if (www.error == null)
          {
            bundle = www.assetBundle;
          }
          else
          {
            Debug.LogWarning("load assetbundle failed: " + name + " " + www.error);
          }
        }
      }
      List<AssetBundleLoadDone> waiting = loading[name];
      loading.Remove(name);
      if (bundle != null)
      {
        bundles[name] = bundle;
      }
      foreach (AssetBundleLoadDone callback in waiting)
      {
        if (callback != null)
        {
          callback(bundle);
        }
      }
    }

    public void unloadAssetBundle(string name, bool unloadAllLoadedObjects = false)
    {
      AssetBundle bundle;
      if (bundles.TryGetValue(name, out bundle))
      {
        bundles.Remove(name);
        cached.Remove(name);
        if (bundle != null)
        {
          keepOnSceneSwitch.Remove(bundle);
          bundle.Unload(unloadAllLoadedObjects);
        }
      }
    }

    public void UnloadAll(bool unloadAllLoadedObjects)
    {
      foreach (AssetBundle bundle in bundles.Values)
      {
        if (bundle != null)
        {
          bundle.Unload(unloadAllLoadedObjects);
        }
      }
      bundles.Clear();
      cached.Clear();
      keepOnSceneSwitch.Clear();
    }

    /// <summary>
    /// Records which bundles have a downloaded copy in persistentDataPath.
    /// </summary>
    public void scanAssetBundle()
    {
      downloaded.Clear();
      DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath);
      if (!info.Exists)
      {
        return;
      }
      foreach (FileInfo file in info.GetFiles("*" + SUFFIX))
      {
        downloaded.Add(file.Name.Substring(0, file.Name.Length - SUFFIX.Length));
      }
    }

    public void SetDontDestroyOnSceneSwitch(AssetBundle bundle)
    {
      if (bundle != null && !keepOnSceneSwitch.Contains(bundle))
      {
        keepOnSceneSwitch.Add(bundle);
      }
    }

    void OnLevelWasLoaded(int level)
    {
      List<string> names = new List<string>(bundles.Keys);
      foreach (string name in names)
      {
        AssetBundle bundle = bundles[name];
        if (!cached.Contains(name) && !keepOnSceneSwitch.Contains(bundle))
        {
          bundles.Remove(name);
          if (bundle != null)
          {
            bundle.Unload(false);
          }
        }
      }
    }
  }
}
