/*
 * Lazily builds one shared icon info panel from a Resources prefab, parents it under the object
 * tagged UIROOT, and hands the same instance out each time; GetEquipInfoObj shows it and
 * PoolEquipInfoObj hides it without destroying it.
 */
using UnityEngine;

namespace ui
{
    public class IconInfoComCache
    {
        private static IconInfoComCache _INSTANCE;
        private static readonly string EquipInfoPath = "GUI/IconFrame/IconFrameInfoPanel";
        private static readonly string UIROOT = "UIROOT";
        private GameObject equipInfoObj;
        private GameObject uiRoot;
        private bool inUse;
        
        
        public static IconInfoComCache GetInstance()
        {
            if (_INSTANCE == null)
            {
                _INSTANCE = new IconInfoComCache();
            }
            return _INSTANCE;
        }
        public void Prepare()
        {
            
        }
        public GameObject GetEquipInfoObj()
        {
            // The panel is created only on the first call or after it has been destroyed; later
            // calls just reactivate the existing one, so all callers share a single panel.
            if(equipInfoObj==null)
            {
                equipInfoObj =GameObject.Instantiate(Resources.Load(EquipInfoPath)) as GameObject;
                equipInfoObj.name="IconInfoFrame";
                var info = equipInfoObj.GetComponent<UIIconFrameInfo>();
                info.Init();
                if (uiRoot == null)
                {
                    uiRoot = GameObject.FindWithTag(UIROOT);
                }
                equipInfoObj.transform.parent = uiRoot.transform;
                equipInfoObj.transform.localPosition = Vector3.zero;
                equipInfoObj.transform.localScale = Vector3.one;
            }
            equipInfoObj.SetActive(true);
            inUse = true;
            return equipInfoObj;
        }
        public void PoolEquipInfoObj()
        {
            // Needs an earlier GetEquipInfoObj call, since equipInfoObj is null before that.
            equipInfoObj.SetActive(false);
        }
    }
}
