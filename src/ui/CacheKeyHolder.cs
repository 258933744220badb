/*
 * Tags a cached UI object with its key. Destroying one while playing in the editor logs an error
 * naming the object, because cached objects are meant to stay alive.
 */
using UnityEngine;

namespace ui
{
    public class CacheKeyHolder : MonoBehaviour
    {

        public KeyPair key;

        public CacheKeyHolder()
        {
        }

        void OnDestroy()
        {
            if (Application.isPlaying && Application.isEditor)
            {
                Debug.LogError("cached object should not be destory!" + gameObject.name);
            }
        }
    }
}
