/*
 * Reads, writes and deletes files named by a relative path under Unity's persistent data folder.
 * ResolvePath turns each path into a full path and refuses any that falls outside that folder.
 * Failed loads return null.
 */
using UnityEngine;
using System.IO;
using System;

namespace OBRONEX.BundleManager
{
  public class BundleFileUtils
  {
    public const string UPDATEMD5_FILE = "updateMD5";
    public const string ASSETLIST_FILE = "assetList";
    public const string FILE_SEPERATOR = "/";
    /// <summary>
    /// Rejects paths that resolve outside the data folder; for example, "../x" throws
    /// ArgumentException, while "a/b" passes. Because the prefix ends with a separator, a sibling
    /// folder whose name merely starts with the base folder's name does not match.
    /// </summary>
    private static string ResolvePath(string path)
    {
      string baseDir = Path.GetFullPath(Application.persistentDataPath);
      string fullPath = Path.GetFullPath(Application.persistentDataPath + FILE_SEPERATOR + path);
      string prefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
      if (!fullPath.StartsWith(prefix, StringComparison.Ordinal))
      {
        throw new ArgumentException("Path is outside the data folder: " + path);
      }
      return fullPath;
    }

    /// <summary>
    /// Both branches call CreateText, which creates the file or overwrites it; WriteLine adds a
    /// newline at the end.
    /// </summary>
    public static void writeFile(string path, string content)
    {
      StreamWriter wt;
      FileInfo info = new FileInfo(ResolvePath(path));
      if (!info.Exists)
      {
        wt = info.CreateText();
      }
      else
      {
        wt = info.CreateText();
      }
      wt.WriteLine(content);
      wt.Close();
      wt.Dispose();
    }

    /// <summary>
    /// Lines are joined with no separator, so the newline that writeFile adds is dropped and a
    /// single line reads back unchanged. Any failure to open, including a refused path, returns
    /// null.
    /// </summary>
    public static string loadFile(string path)
    {
      StreamReader sr = null;
      try
      {
        sr = File.OpenText(ResolvePath(path));
      }
      catch (Exception)
      {
        return null;
      }
      string line = String.Empty;
      string md5string = String.Empty;
      while ((line = sr.ReadLine()) != null)
      {
        md5string += line;
      }
      sr.Close();
      sr.Dispose();
      return md5string;
    }

    public static void writeFileByByte(string path, byte[] bytes)
    {
      File.WriteAllBytes(ResolvePath(path), bytes);
    }

    public static byte[] loadFileByByte(string path)
    {
      byte[] bytes = null;
      try
      {
        bytes = File.ReadAllBytes(ResolvePath(path));
      }
      catch (Exception)
      {
        return null;
      }
      return bytes;

    }
    /// <summary>
    /// A refused path gives false here, not an exception.
    /// </summary>
    public static bool checkFileExist(string path)
    {
      string fullPath;
      try
      {
        fullPath = ResolvePath(path);
      }
      catch (ArgumentException)
      {
        return false;
      }
      return File.Exists(fullPath);
    }

    public static void deleteFile(string path)
    {
      if (checkFileExist(path))
      {
        File.Delete(ResolvePath(path));
      }
    }

    /// <summary>
    /// Deletes top-level files whose names end with the suffix, without going through ResolvePath;
    /// subfolders are left alone.
    /// </summary>
    public static void DeleteAllAssetbundle(string suffix)
    {
      DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath);
      FileInfo[] files = info.GetFiles();
      foreach(FileInfo file in files)
      {
        if(file.Name.EndsWith(suffix))
        {
          file.Delete();
        }
      }
    }
  }

}
