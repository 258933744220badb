/*
 * Stores and retrieves named strings in Unity's PlayerPrefs, treating each key as a small local
 * file; the constants are key names.
 */
using UnityEngine;

namespace utils
{
    //用于一些本地文件的读写操作。
    public class PersistFileUtils
    {
        //登录记录，保存用户最近登录的账号
        //密码
        //自动登录
        public const string LOGIN_FILE = "LoginRecord";
        //游戏设定，包含音量，保存字体等
        public const string SETTING_FILE = "SettingRecord";

        //新手必要记录。
        //是否是应该进行新手教程
        public const string FRESHMAN = "FreshMan";
        //是否进行了步兵的选择
        public const string SOLDIERSELECT = "soldierSelect";
        //是否进行了英雄的选择
        public const string HEROSELECT = "heroSelect";
        //是否已经进行过训练
        public const string TRAINED = "trained";

		public const string TRAINSTEP = "trainStep";//记录新手引导走到的步数

        public const string DEFAULTUSER = "defaultUser";
        public const string USERLIST = "userList";
        public const string FASTLOGIN = "fastLogin";
        /// <summary>
        /// Save is called straight away so the value reaches disk without waiting for the
        /// application to quit; the key, not the content, is logged.
        /// </summary>
        public static void writeFile(string path, string content)
        {
            PlayerPrefs.SetString(path, content);
            Debug.Log(path);
            PlayerPrefs.Save();

        }

        public static string loadFile(string path)
        {
            // HasKey separates a missing key, reported as null, from a key that holds an empty
            // string.
            if (PlayerPrefs.HasKey(path))
            {
                return PlayerPrefs.GetString(path);
            }
            return null;
        }

        public static void deleteFile(string path)
        {
            PlayerPrefs.DeleteKey(path);
            PlayerPrefs.Save();
        }






    }



}
