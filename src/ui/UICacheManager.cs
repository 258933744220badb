/*
 * Preloads UI windows and two component pools as a scene loading step. Update waits for UIManager
 * to finish loading, then loads the XML config bundle on the first run, or restarts the window
 * chain from the parsed list on later runs. onConfigLoaded collects distinct window names and
 * requests each; onLoadOver then steps count through the list and, once it reaches the end,
 * prepares the hero head and equip item pools, whose two callbacks together set isFinish.
 */
using System.Collections.Generic;
using OBRONEX.BundleManager;
using UnityEngine;
using System.Xml;
using CYMEZO.Scene;

namespace ui
{
    public class UICacheManager : ISceneLoader
    {
        public const string UICONFIG = "uiconfig";//所有界面资源节点
        public const string UINODE = "ui";//单个资源节点
        public const string UINAME = "uiname";//资源名

        static UICacheManager INSTANCE;//界面预加载单例
        public readonly string configPath;//界面预加载配置文件资源名
        /// <summary>
        /// 界面字段信息
        /// </summary>
        List<string> cacheUIList;
        /// <summary>
        /// Number of windows in the current pass; reset to 0 when the pool phase begins, which
        /// makes isStart false.
        /// </summary>
        private int totalcount;
        /// <summary>
        /// Index of the next window onLoadOver requests, also reported as progress.
        /// </summary>
        private int count;
        bool isLoaded; //配置文件和组件是否都加载
        bool isFinish; //界面预加载是否结束
        bool isStartLoad;//是否开始加载，需要再判断场景资源是否加载后才能开始加载组件，否则可能出现白图

        bool headCacheOver;
        bool itemCacheOver;
        OnEvent cacheOver;

        public UICacheManager(string configPath= "uiCacheconfig")
        {
            this.configPath = configPath;
            cacheUIList = new List<string>();
            count = 0;
            totalcount = 0;
            isLoaded = false;
            isFinish = false;
            isStartLoad = false;
        }

        public void registCacheOver(OnEvent cacheOver)
        {
            this.cacheOver = cacheOver;
        }
        /// <summary>
        /// 读取配置文件，保存界面字段
        /// </summary>
        /// <param name="bundle"></param>
        private void onConfigLoaded(AssetBundle bundle)
        {
            // Set before parsing, so a later run skips the config bundle and reuses cacheUIList.
            isLoaded = true;
            TextAsset text = (TextAsset)bundle.mainAsset;
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the XML document from fetching external resources.
            doc.XmlResolver = null;
            doc.LoadXml(text.text);
            XmlElement root = doc.DocumentElement;
            var nodeList = root.SelectNodes(UINODE);
            foreach (XmlNode node in nodeList)
            {
                string windowname = node.Attributes[UINAME].Value;
                // Duplicate names are listed once, and names from an earlier run are kept.
                if (!cacheUIList.Contains(windowname))
                {
                    cacheUIList.Add(windowname);
                }
            }
            count = 0;
            totalcount = cacheUIList.Count;
            int i = 0;
            foreach (string item in cacheUIList)
            {
                i++;
                UIManager.getInstance().cacheUI(item, null, onLoadOver, i);
            }
            doc = null;
        }
        /// <summary>
        /// 加载其他所有界面，并加载无法自加载的组件
        /// </summary>
        /// <param name="window"></param>
        private void onLoadOver(GameObject window)
        {
            
            // Each call while count is below totalcount requests the next window and advances
            // count; with three windows, calls at count 0, 1 and 2 request them in order and the
            // fourth call starts the pool phase.
            if (count < totalcount)
            {
                string name = cacheUIList[count];
                count++;
                UIManager.getInstance().cacheUI(name, null, onLoadOver, 1);
            }
            else if (count >= totalcount)
            {
                totalcount = 0;
                
                
                // The two callbacks may finish in either order; whichever runs second sees both
                // flags and marks the preload finished.
                ComponentCache.GetInstance().Prepare<HeroHeadComponent>("heroList", "headitem0", () =>
                {
                    headCacheOver = true;
                    if (headCacheOver && itemCacheOver)
                    {
                        isLoaded = true;
                        isFinish = true;
                    }
                });
                ComponentCache.GetInstance().Prepare<EquipItemComponent>("equipList", "equipItem", () =>
                {
                    itemCacheOver = true;
                    if (headCacheOver && itemCacheOver)
                    {
                        isLoaded = true;
                        isFinish = true;
                    }
                });
            }
        }

        /// <summary>
        /// 开始加载
        /// </summary>
        public void Start()
        {
            // Clearing the flags makes the next Update start loading again.
            isStartLoad = false;
            isFinish = false;
            headCacheOver = false;
            itemCacheOver = false;
        }

        public void Update()
        {
            if (UIManager.getInstance().isLoaded && !isStartLoad)
            {
                // isStartLoad is set in the same step, so loading starts once until Start clears
                // it.
                if (!isLoaded)
                    AssetBundleLoader.getInstance().loadAssetBundle(configPath, onConfigLoaded);
                else
                {
                    // Later runs restart the chain directly; onLoadOver ignores its window
                    // argument.
                    count = 0;
                    totalcount = cacheUIList.Count;
                    onLoadOver(null);
                }
                isStartLoad = true;

            }
        }

        public int currentProgress()
        {
            return count;
        }

        public int totalProgress()
        {
            return totalcount;
        }

        /// <summary>
        /// 加载进度
        /// </summary>
        /// <returns></returns>
        public bool isDone()
        {
            // cacheOver fires on every call made after loading finishes, not only the first.
            if(isFinish&&cacheOver!=null)
            {
                cacheOver(null); 
            }
            return isFinish;
        }

        public bool isStart()
        {
            return totalcount > 0;
        }
    }
}
