/*
 * Reassigns a shared UIFont to this object and, when includeChildren is set, to its children,
 * either from Start or from an earlier direct init call such as ComponentCache makes. isInited
 * limits this to once per component. The font prefab is instantiated only once into a static
 * object kept across scene loads, so every component reuses the first one loaded.
 */
using System;
using UnityEngine;
using utils;

namespace ui
{
    /// <summary>
    /// 挂在到界面根节点上，这样就不需要每个组件都添加了
    /// </summary>
    public class UIFontLoader : MonoBehaviour
    {
        private const string PREFIX = "prefabs/menuControl/";
        public string fontName = "normalFont";
        //是否需要改变子节点
        public bool includeChildren = true;
        protected bool isInited = false;
        private static GameObject fontObj;
        void Start()
        {
            if (!isInited)
            {
                init();
            }
        }
        public void init()
        {
            if (isInited)
            {
                return;
            }
            isInited = true;
            long startTime = System.DateTime.Now.Ticks;
            if (fontObj == null)
            {
                // With the default fontName the path is prefabs/menuControl/normalFont.
                fontObj = GameObject.Instantiate(Resources.Load(PREFIX + fontName)) as GameObject;
                GameObject.DontDestroyOnLoad(fontObj);
            }

            UIFont uif = fontObj.GetComponent<UIFont>();
            NGUItools.reassignFont(this.gameObject, uif, includeChildren);
            fontObj.SetActive(false);
        }

    }

}
