/*
 * Searches upward through a transform's ancestors for the nearest one that carries a given
 * MonoBehaviour type.
 */
using UnityEngine;

namespace utils
{
    public class FindTopComponent
    {
        public FindTopComponent()
        {
            
        }
        
        public static T findParent<T>(Transform root) where T : MonoBehaviour
        {
            // The start transform itself is never checked, and reaching the hierarchy root without
            // a match returns null.
            if(root.parent != null)
            {
                T t = root.parent.GetComponent<T>();
                // Casting to UnityEngine.Object uses Unity's overloaded null check, so a destroyed
                // component counts as missing and the search continues upward.
                if((UnityEngine.Object)t != null)
                {
                    return t;
                }
                else
                {
                    return findParent<T>(root.parent);
                }
            }
            else
            {
                return null;
            }
        }
    }
}
