/*
 * Holds a click callback and an enable flag for a hero slot. OnClick passes this component itself
 * to the callback whatever the flag says, and isEnable lets callers read the flag.
 */
using UnityEngine;

namespace view.GUI.hero
{
    public class ArenaHeroComponent : UIComponent
    {

        private OnEvent onClick = null;

        public UIAtlas[] atlasPrefabs;
        private bool enable = false;

        public int headSize;
        public GameObject headImg;


        public void setOnClick(OnEvent onClick)
        {
            this.onClick = onClick;
        }

        public void setActive(bool active)
        {
            transform.gameObject.SetActive(active);
        }

        public void setEnable(bool enable)
        {
            this.enable = enable;
        }


        public void OnClick()
        {
            if (onClick != null)
            {
                onClick(this);
            }
        }

        public bool isEnable()
        {
            return enable;
        }
    }
}
