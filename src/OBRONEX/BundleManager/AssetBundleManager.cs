/*
 * Keeps downloaded asset bundles in the data folder in step with a server. checkUpdate starts
 * checkMD5, which fetches an XML manifest holding a version and a digest. If the server version is
 * above VERSION_CODE and the local files are incomplete or the stored digest differs, it fetches a
 * bundle holding the full file list and compares it with localList. It then deletes stale files,
 * saves the new list and digest, and downloads the changed files one at a time. If the server
 * version is not newer, every downloaded bundle and record is removed. The caller's callback hears
 * the check result at once, and later download failures go through pendingResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace OBRONEX.BundleManager
{
  public class AssetBundleManager : MonoBehaviour
  {

    private AssetBundleManager()
    {

    }
    private static readonly long TIME_OUT = 50000000;
    private const string CHECKFILE_PATH = "VersionNum/updateMD5.xml";
    /// <summary>
    /// Relative server folder, appended to the base URL, for each bundle file.
    /// </summary>
    private const string ASSETFILE_PATH = "library/com.dorrano.coo/cache/";
    private const string ASSETLISTFILE_PATH = "VersionNum/VersionMD5.assetbundle";
    private const string VERTION_LIST = "VersionMD5";
    private const string ROOT = "Files";
    private const string FILE = "File";
    private const string VERATTR = "VER";
    private const string ATTR_FILENAME = "FileName";
    private const string ATTR_MD5 = "MD5";
    private static GameObject bundleManager;
    /// <summary>
    /// Maps file name to MD5 for every file in the saved asset list that is also on disk.
    /// checkLocalFileComplete fills it, and it is never cleared.
    /// </summary>
    private Dictionary<string, string> localList = new Dictionary<string, string>();
    /// <summary>
    /// Kept so the download coroutines, which run on after checkMD5 has finished, can still report
    /// failure to the caller.
    /// </summary>
    private CheckUpdateResult pendingResult;
    /// <summary>
    /// Creates one hidden GameObject that survives scene loads, then looks up its component on each
    /// call.
    /// </summary>
    public static AssetBundleManager getInstance()
    {
      if (bundleManager == null)
      {
        bundleManager = new GameObject();

        bundleManager.AddComponent<AssetBundleManager>();
        DontDestroyOnLoad(bundleManager);
      }
      return bundleManager.GetComponent<AssetBundleManager>();
    }
    public void checkUpdate(UpdatePrograss progress, string url, CheckUpdateResult updateResult)
    {
      StartCoroutine(checkMD5(progress, url, updateResult));
    }
    /*
     * Check MD5 code for each .assetbundle
     */
    private IEnumerator checkMD5(UpdatePrograss progress, string url, CheckUpdateResult updateResult, int waitTime = 10)
    {
      Debug.Log("check MD5 code : " + UnityEngine.Random.Range(0, 10000));
      // Adding "?t=" and the current ticks makes each URL unique, so no cached copy of the
      // manifest is returned.
      var versionUrl = url + CHECKFILE_PATH + "?t=" + DateTime.Now.Ticks;
      var startTime = DateTime.Now.Ticks;
      // Clears Unity's cache of downloaded bundles before the check.
      Caching.CleanCache();
      using (WWW www = new WWW(versionUrl))
      {
        // Polls every 0.1 s for up to waitTime seconds; a DateTime tick is 100 ns, so the default
        // of 10 s is 10 × 10,000,000 ticks.
        while (!www.isDone && (DateTime.Now.Ticks - startTime) < waitTime * 10000000)
        {
          yield return new WaitForSeconds(0.1f);
        }
        // An error and a timeout both report FAILURE and end the check.
        if (www.error != null || !www.isDone)
        {
          if (updateResult != null)
          {
            updateResult(CheckResult.FAILURE);
          }
          yield break;
        }
        var txt = www.text;

        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(txt);
        // The manifest has a "Files" root with "File" children.
        XmlNodeList list = doc.SelectSingleNode(ROOT).SelectNodes(FILE);
        var MD5String = string.Empty;
        var version = string.Empty;
        // With several File nodes, the last node's MD5 wins, and so does the last VER attribute
        // present.
        foreach (XmlNode node in list)
        {
          MD5String = node.Attributes[ATTR_MD5].Value;
          if (node.Attributes[VERATTR] != null)
          {
            version = node.Attributes[VERATTR].Value;
          }
        }
        var verID = 0;
        if (!string.IsNullOrEmpty(version))
        {
          // With no VER attribute, verID stays 0, so the check below treats the server as not
          // newer.
          verID = Int32.Parse(version);
        }
        var needUpdate = false;
        // loadFile gives null when no digest has been stored yet, which forces an update below.
        var localMD5 = BundleFileUtils.loadFile(BundleFileUtils.UPDATEMD5_FILE);
        Debug.Log(localMD5 + " " + MD5String + " " + verID + " " + Version.VERSION_CODE);
        // For example, a server version of 12 against VERSION_CODE 11 goes on to the file check;
        // if all files exist and the digests match, nothing downloads.
        if (verID > Version.VERSION_CODE)
        {
          // checkLocalFileComplete is tested first, so it always runs and fills localList before
          // downLoadAssetList compares against it.
          if (!checkLocalFileComplete() || localMD5 == null || localMD5.Equals(MD5String) == false)
          {
            needUpdate = true;
            pendingResult = updateResult;
            Caching.CleanCache();
            StartCoroutine(downLoadAssetList(progress, url, () =>
            {
              // The digest is written only once the new list arrives, so if the list download
              // fails, the old digest stays and the next check tries again.
              BundleFileUtils.writeFile(BundleFileUtils.UPDATEMD5_FILE, MD5String);
            }));
          }
        }
        // The server is not newer, so all downloaded bundles and both record files are deleted.
        if (verID <= Version.VERSION_CODE)
        {
          BundleFileUtils.DeleteAllAssetbundle(".assetbundle");
          BundleFileUtils.deleteFile(BundleFileUtils.ASSETLIST_FILE);
          BundleFileUtils.deleteFile(BundleFileUtils.UPDATEMD5_FILE);
        }
        if (updateResult != null)
        {
          Debug.Log("NeedUpdate: " + needUpdate);
          // This reports as soon as the check ends; NEED_UPDATED means downloads are still running
          // in the background.
          updateResult(needUpdate ? CheckResult.NEED_UPDATED : CheckResult.UPDATED);
        }
        doc = null;
      }
    }

    /// <summary>
    /// Reads the saved asset list and adds each listed file that exists on disk to localList. It
    /// returns false if any listed file is missing, and true when no list is saved.
    /// </summary>
    private bool checkLocalFileComplete()
    {
      Dictionary<string, string> dataList = new Dictionary<string, string>();
      var txt = BundleFileUtils.loadFile(BundleFileUtils.ASSETLIST_FILE);
      bool totalFileExisted = true;
      if (txt == null)
      {
        txt = string.Empty;
      }
      else
      {
        loadDownloadList(txt, dataList);
      }
      foreach (var key in dataList.Keys)
      {
        if (BundleFileUtils.checkFileExist(key))
        {
          if (!localList.ContainsKey(key))
          {
            localList.Add(key, dataList[key]);
          }
        }
        else
        {
          totalFileExisted = false;
        }
      }
      return totalFileExisted;
    }
    /*
     * Download the asset list file
     */
    private IEnumerator downLoadAssetList(UpdatePrograss progress, string url, Action saveMD5)
    {
      var listUrl = url + ASSETLISTFILE_PATH + "?t=" + DateTime.Now.Ticks;
      using (WWW www = new WWW(listUrl))
      {
        // Suspends until the request completes.
        yield return www; //Wait to Finish.

        if (www.error != null)
        {
          Debug.LogError("WWW download:" + www.error);
          if (pendingResult != null)
          {
            pendingResult(CheckResult.FAILURE);
          }
          yield break;
        }
        //Store Asset List and MD5
        var asset = www.assetBundle.Load(VERTION_LIST) as TextAsset;
        // The bundle's text uses the same Files/File XML that loadDownloadList parses.
        var MD5String = asset.text;
        Dictionary<string, string> latestFileMD5 = new Dictionary<string, string>();
        loadDownloadList(MD5String, latestFileMD5);
        List<string> fileToUpdate = new List<string>();
        List<string> fileToRemove = new List<string>();
        // Files that are no longer listed are deleted before the new list is saved.
        checkDownloadList(latestFileMD5, localList, fileToUpdate, fileToRemove);
        deleteUnuseFile(fileToRemove);
        BundleFileUtils.writeFile(BundleFileUtils.ASSETLIST_FILE, MD5String);
        saveMD5();
        int currentTotalToFinish = fileToUpdate.Count;
        Debug.Log("CountAssetList :" + currentTotalToFinish);
        Debug.Log("DownloadAssetList :" + MD5String);
        // With nothing to download, progress(0, 0, 0) tells the caller it is done; with no
        // progress callback, the download coroutine starts on an empty list and ends at once.
        if (progress != null && currentTotalToFinish == 0)
        {
          progress(0f, 0, 0);
        }
        else
        {
          StartCoroutine(
               downloadAssetBundle(url, fileToUpdate, currentTotalToFinish, progress)
          );
        }
      }
    }

    private void deleteUnuseFile(List<string> removelist)
    {
      foreach (var filepath in removelist)
      {
        BundleFileUtils.deleteFile(filepath);
      }
    }

    /// <summary>
    /// First marks every local file for removal. Then each server file that is new or has a
    /// different MD5 goes to the update list, and each unchanged file is unmarked. For example,
    /// local {a:1, b:2} against server {a:1, c:3} gives update [c] and remove [b]. A changed file,
    /// as in local {a:1} against server {a:2}, lands in both lists, so it is deleted before it
    /// downloads again.
    /// </summary>
    private void checkDownloadList(Dictionary<string, string> latestFileMD5, Dictionary<string, string> locallist,
      List<string> fileToUpdate, List<string> fileToRemove)
    {
      foreach (var key in locallist.Keys)
      {
        fileToRemove.Add(key);
      }
			foreach(var key in latestFileMD5.Keys) {
				if (! locallist.ContainsKey(key) || 
            (locallist.ContainsKey(key) && ! locallist[key].Equals(latestFileMD5[key])))
        {
          fileToUpdate.Add(key);
        }
        else
        {
          fileToRemove.Remove(key);
        }
			}
    }

    /// <summary>
    /// Turning off XmlResolver stops the parser from fetching external DTDs or entities.
    /// Dictionary.Add throws if a FileName appears twice.
    /// </summary>
    private void loadDownloadList(string txt, Dictionary<string, string> dataList)
    {
      XmlDocument doc = new XmlDocument();
      doc.XmlResolver = null;
      doc.LoadXml(txt);
      XmlNodeList list = doc.SelectSingleNode(ROOT).SelectNodes(FILE);

      foreach (XmlNode node in list)
      {
        string fileName = node.Attributes[ATTR_FILENAME].Value;
        string md5 = node.Attributes[ATTR_MD5].Value;
        dataList.Add(fileName, md5);
      }
      doc = null;
    }
    /*
     * Download the assetbundle list
     */
    private IEnumerator downloadAssetBundle(string url, List<string> datalist, int currentTotalToFinish, UpdatePrograss progress)
    {
      int currentFinished = 0;
      float currentPercent = 0;

      foreach (string data in datalist)
      {
        string dataurl = url + ASSETFILE_PATH + data;
        using (WWW www = new WWW(dataurl + "?t=" + DateTime.Now.Ticks))
        {
          // Reports the current file's progress every 0.1 s until it finishes or errors.
          while (!www.isDone && www.error == null)
          {
            if (progress != null)
            {
              currentPercent = www.progress;
              progress(currentPercent, currentFinished, currentTotalToFinish);
            }
            yield return new WaitForSeconds(0.1f);
          }

          // The first failed file stops all the files after it, and pendingResult gets FAILURE.
          if (www.error != null)
          {
            Debug.LogError("WWW download:" + www.error + " filepath:" + dataurl);
            if (pendingResult != null)
            {
              pendingResult(CheckResult.FAILURE);
            }
            yield break;
          }
          currentPercent = www.progress;
          if (progress != null)
          {
            progress(currentPercent, currentFinished, currentTotalToFinish);
          }
          yield return new WaitForSeconds(0.1f);

          Debug.Log("size :" + www.size);
          Debug.Log("PrograssUpdateMD5 :" + currentPercent);
          Debug.Log("finishedUpdateMD5 :" + currentFinished);

          // The bytes go to the same relative name as in the list; ResolvePath throws for a name
          // that would land outside the data folder.
          BundleFileUtils.writeFileByByte(data, www.bytes); //data是带有后缀名的
          currentFinished++;
          //This code is not correct but is enough for client to know the price of progress.
          if (currentFinished >= currentTotalToFinish && progress != null)
          {
            progress(currentPercent, currentFinished, currentTotalToFinish);
          }
        }
      }
    }
  }
}
