/*
 * Converts dialog definitions from the language table into serialized dialog task files. On Start
 * it loads the language bundle and reloads the language cache. It then writes one ".bytes" file
 * for every language tag that starts with "dialog".
 */
using UnityEngine;
using COTK.Models;
using DrasaNia.Framework;
using OBRONEX.BundleManager;
using System.Collections.Generic;

namespace COTK.IntroSystem
{
    public class DialogTaskMaker : MonoBehaviour
    {
        static readonly string LANGUAGE = "zh-CN";
        static readonly string INTRO_CONFIG = "introconfig";

        /// <summary>
        /// A dialog tag's text has the form "prefix|count". Lines are then read from keys
        /// "prefix-1" through "prefix-count"; for example, "intro|2" reads "intro-1" and "intro-2".
        /// Each line has the form "type|head|text".
        /// </summary>
        private void ParseDialogTasks()
        {
            Debug.Log("parse dialog tasks");
            List<TagText> keySet = LanguageCache.GetKeySet();
            foreach (var tagText in keySet)
            {
                try {
                    if (tagText.Tag.StartsWith("dialog"))
                    {
                        DialogTaskList list = new DialogTaskList();
                        string text = tagText.Text;
                        string[] datas = text.Split('|');
                        string regex = datas[0];
                        int count = int.Parse(datas[1]);
                        for (int i = 1; i <= count; i++)
                        {
                            string data = LanguageCache.Get(string.Format("{0}-{1}", regex, i.ToString()));
                            string[] detail = data.Split('|');
                            // The first field is parsed as an integer and cast to DialogType.
                            DialogType type = (DialogType)int.Parse(detail[0]);
                            string headPath = string.Format("offHead_{0}", detail[1]);
                            // Escaped "\n" sequences in the text become real line breaks.
                            DialogTask item = new DialogTask(type, detail[2].Replace("\\n", "\n"), headPath);
                            list.tasks.Add(item);
                        }

                        byte[] bytes = SerializationHelper.Serialize(list);
                        // The output file is named after the tag, not after the prefix.
                        BundleFileUtils.writeFileByByte(tagText.Tag + ".bytes", bytes);
                    }
                }
                catch (System.Exception)
                {
                    Debug.Log(tagText.Tag);
                }
            }
        }

        public void Start()
        {
            // The bundle and the asset inside it are both named by LANGUAGE.
            AssetBundleLoader.getInstance().loadAssetBundle(LANGUAGE, (bundle) =>
            {
                TextAsset asset = (TextAsset)bundle.Load(LANGUAGE);
                byte[] langauges = Helpers.TextAssetHelper.Object2ByteArray(asset);
                // The cache is reloaded before parsing, because ParseDialogTasks reads only from
                // LanguageCache.
                LanguageCache.Reload(langauges);
                ParseDialogTasks();
            }, false);
        }
    }
}
