/*
 * Finds a transform by exact name anywhere in a hierarchy, searching depth first, and holds two
 * fixed transform names.
 */
using UnityEngine;

namespace utils
{
    public class FindTransformByName
    {
        public const string HERO3DMODELNAME = "hero3dModelRoot";
        public const string HEAD_BONE = "Bip01 HeadNub";
        
        public FindTransformByName()
        {
        }
        
        public static Transform findChild(Transform parent, string name)
        {
            if(parent == null)
            {
                return null;
            }
            
            // The starting transform is compared first, so searching for the root's own name
            // returns the root.
            if(parent != null && parent.name != null && name != null && parent.name.Equals(name))
            {
                return parent;
            }
            
            Transform targetObj = null;
            // Each child is compared by name, then its whole subtree is searched before the next
            // sibling, so the first match in depth-first order wins. A null name never matches and
            // yields null.
            for(int idx = 0; idx < parent.childCount; idx ++)
            {
                if(parent.GetChild(idx).name.Equals(name))
                {
                    return parent.GetChild(idx);
                }
                else
                {
                    if(parent.GetChild(idx).childCount > 0)
                    {
                        targetObj = findChild(parent.GetChild(idx), name);
                        
                        if(targetObj != null)
                        {
                            break;
                        }
                    }
                }
            }
            return targetObj;
        }
    }
}
