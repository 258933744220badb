using UnityEngine;

namespace COTK.Controllers
{
    /// <summary>
    /// Sits on a floating battle label prefab. Init readies a pooled copy: the label is shown
    /// fully opaque at its prefab scale.
    /// </summary>
    public class LabelMotionController : MonoBehaviour
    {
        protected UILabel label;

        public void Init()
        {
            transform.localScale = Vector3.one;
            label = GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.alpha = 1f;
            }
        }
    }
}
