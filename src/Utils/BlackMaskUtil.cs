/*
 * Covers the UI with a black mask that leaves a hole around one button, to highlight it.
 * SetClickButtonBeforeBlack instantiates the mask prefab under the object tagged UIROOT, shifts
 * the button in z relative to the mask and sizes the hole to the button's widgets. It then
 * registers a click handler that runs the caller's action, destroys the mask and moves the button
 * back. The optional particle highlight is parented to the mask, so it is destroyed along with it.
 */
using System;
using UnityEngine;
using model;
using CYMEZO.Game;
using COTK.Helpers;

namespace utils
{
    /// <summary>
    /// mask everthing for highlight an button on ui
    /// </summary>
    public class BlackMaskUtil
    {
        private static readonly string UIROOT = "UIROOT";
        private static readonly string BLACK_SHIELD_PATH = "prefabs/UIBlackMask";
        private static readonly string HILIGHT_PARTICLES = "FX/yuanquan";

        /**
         * disable ray cast for ewerything except button
         * create ball on button
         * 
         * if click black area, call onButtonClicked, erase Shield
         */
        public static void SetClickButtonBeforeBlack(Transform button, Action onButtonClicked, bool isCircle = false, bool showHighlight = true)
        {
            var buttonWidgets = button.GetComponentsInChildren<UIWidget>();
            // The button needs at least one UIWidget under it; otherwise the method only logs, and
            // no mask appears.
            if (buttonWidgets.Length > 0)
            {
                var ROOT = GameObject.FindWithTag(UIROOT);
                var shldGo = UnityEngine.Object.Instantiate(Resources.Load(BLACK_SHIELD_PATH)) as GameObject;
                
                shldGo.transform.parent = ROOT.transform;
                shldGo.transform.localScale = Vector3.one;
                var sheild = shldGo.GetComponent<UIBlackMask>();
                var MaskRoot = sheild.maskRoot;
                if (isCircle)
                {
                    sheild.maskRect.SetActive(false);
                    sheild.maskCircle.SetActive(true);
                }
                else
                {
                    sheild.maskRect.SetActive(true);
                    sheild.maskCircle.SetActive(false);
                }
                var oldPos = button.transform.position;
                var newPos = oldPos;
                // Places the button one unit below the mask root's z. oldPos is kept so the click
                // handler can put the button back.
                newPos.z = MaskRoot.transform.position.z - 1;
                button.transform.position = newPos;
                var worldCorners = new UnityEngine.Vector3[4];
                for (int i = 0; i < 4; i++)
                {
                    worldCorners[i] = buttonWidgets[0].worldCorners[i];
                }
                // Widens corner 0 (bottom-left) to the smallest x and y and corner 2 (top-right)
                // to the largest over all widgets, giving their joint bounding box. z stays that
                // of the first widget.
                foreach (var w in buttonWidgets)
                {
                    worldCorners[0] = new Vector3(w.worldCorners[0].x < worldCorners[0].x ? w.worldCorners[0].x : worldCorners[0].x,
                             w.worldCorners[0].y < worldCorners[0].y ? w.worldCorners[0].y : worldCorners[0].y, worldCorners[0].z);
                    worldCorners[2] = new Vector3(w.worldCorners[2].x > worldCorners[2].x ? w.worldCorners[2].x : worldCorners[2].x,
                             w.worldCorners[2].y > worldCorners[2].y ? w.worldCorners[2].y : worldCorners[2].y, worldCorners[2].z);
                }
                var center = (worldCorners[0] + worldCorners[2]) / 2f;
                center.z = MaskRoot.transform.position.z;
                MaskRoot.transform.position = center;
                // Scales by box size divided by 0.32, relative to the prefab's current scale. For
                // example, a 0.64 by 0.32 box doubles x and keeps y.
                MaskRoot.transform.localScale = new Vector3(MaskRoot.transform.localScale.x * (worldCorners[2].x - worldCorners[0].x) / 0.32f,
                    MaskRoot.transform.localScale.y * (worldCorners[2].y - worldCorners[0].y) / 0.32f, 1);
                // onButtonClicked runs before the teardown, so at that moment the mask still
                // exists and the button is still at its shifted position.
                sheild.SetOnClick(()=>
                {
                    if (onButtonClicked != null)
                    {
                        onButtonClicked();
                    }
                    UnityEngine.Object.Destroy(shldGo);
                    button.transform.position = oldPos;
                });
                if (showHighlight)
                {
                    var go = UnityEngine.Object.Instantiate(Resources.Load(HILIGHT_PARTICLES)) as GameObject;
                    go.transform.position = center;
                    go.transform.parent = shldGo.transform;
                    go.transform.ReAssignMaterial();
                }
            }
            else
            {
                Debug.LogError("no widget");
            }
        }
    }
}
