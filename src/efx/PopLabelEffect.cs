/*
 * Takes a pooled label prefab chosen by style, sets its text, colour and optional depth, and
 * registers itself with the EfxManager from the constructor. Each frame, onEffect re-places the
 * label over root plus shiftPos, raised by up to RISE_DIS. After TOTAL_TIME, or once the label or
 * root is gone, it asks the manager for removal. onDestoryed then returns the label to the pool
 * and fires onOver, guarded by overred.
 */
using System;
using UnityEngine;
using model;
using utils;

namespace efx
{
    /// <summary>
    /// A label that pops up over root (shifted by shiftPos), rises for a second and is then
    /// returned to the pool. The prefab follows the style; onOver runs once when it ends.
    /// </summary>
    public class PopLabelEffect : IGameEfx
    {
        public enum POP_STYLE
        {
            NUM,        //普通数字
            CRIT,       //暴击数字
            SKILL,      //技能伤害数字
            STATUS,     //状态文字
            ATTR_RISE   //属性提升文字
        }

        private const float TOTAL_TIME = 1f;
        private const float RISE_DIS = 0.3f;

        private Transform root;
        private Vector3 shiftPos;
        private Transform label;
        private string prefab;
        private Action onOver;
        private float startTime;

        //播放结束
        public bool overred;

        public PopLabelEffect(POP_STYLE style, string content, Transform root, Vector3 shiftPos, global::Models.DepthRecorder recorder, Action onOver, Color color)
            : this(style, content, root, shiftPos, recorder, onOver, color, -1, null)
        {
        }

        /// <summary>
        /// A layer of -1 keeps the prefab's layer; a null parent puts the label beside root.
        /// </summary>
        public PopLabelEffect(POP_STYLE style, string content, Transform root, Vector3 shiftPos, global::Models.DepthRecorder recorder, Action onOver, Color color, int layer, Transform parent)
        {
            this.root = root;
            this.shiftPos = shiftPos;
            this.onOver = onOver;
            prefab = GetPrefab(style);
            label = TransformUtil.getInstance().loadTransform(prefab);
            // On this early return the effect is never added to the EfxManager, and overred is
            // already true, so onDestoryed would not call onOver either.
            if (label == null || root == null)
            {
                overred = true;
                return;
            }

            // Without an explicit parent the label becomes a sibling of root, sharing root's
            // parent space.
            label.parent = (parent != null) ? parent : root.parent;
            if (layer >= 0)
            {
                label.gameObject.layer = layer;
            }

            UILabel uiLabel = label.GetComponentInChildren<UILabel>();
            if (uiLabel != null)
            {
                uiLabel.text = content;
                uiLabel.color = color;
                if (recorder != null)
                {
                    // Taking the depth from the recorder lets the label draw above other widgets
                    // that share it.
                    uiLabel.depth = recorder.depth;
                }
            }

            startTime = Time.time;
            // Placing the label now, at percent 0, puts it at root.position + shiftPos before the
            // first onEffect tick.
            UpdatePos();
            GameManager.getInstance().getEfxManager().addEffect(this);
        }

        /// <summary>
        /// NUM, and any value not listed here, falls back to NUM_RISE_PATH.
        /// </summary>
        private static string GetPrefab(POP_STYLE style)
        {
            switch (style)
            {
                case POP_STYLE.CRIT:
                    return ColorContentRiseEffect.CRITNUM_RISE_PATH;
                case POP_STYLE.SKILL:
                    return ColorContentRiseEffect.SKILL_NUM_RISE;
                case POP_STYLE.STATUS:
                    return ColorContentRiseEffect.CONTENT_RISE_PATH;
                case POP_STYLE.ATTR_RISE:
                    return ColorContentRiseEffect.ATTR_CONTENT_RISE;
                default:
                    return ColorContentRiseEffect.NUM_RISE_PATH;
            }
        }

        /// <summary>
        /// Puts the label back over root, raised by the part of its lifetime already played.
        /// </summary>
        public void UpdatePos()
        {
            if (label == null || root == null)
            {
                return;
            }
            // For example, 0.5 s after start percent is 0.5, so the label sits 0.15 above its
            // base. The clamp holds it at 0.3 from 1 s on.
            float percent = Mathf.Clamp01((Time.time - startTime) / TOTAL_TIME);
            label.position = root.position + shiftPos + new Vector3(0, percent * RISE_DIS, 0);
        }

        public void DestroyLabel()
        {
            if (label != null)
            {
                // The label is pooled under the same prefab path it was loaded from, so it is
                // reused for that style.
                TransformUtil.getInstance().poolGameObject(label, prefab);
                label = null;
            }
        }

        public override void onEffect()
        {
            // A destroyed root or label ends the effect early instead of moving a missing object.
            if (label == null || root == null || Time.time - startTime > TOTAL_TIME)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
                return;
            }
            UpdatePos();
        }

        public override void onDestoryed()
        {
            DestroyLabel();
            // overred makes onOver fire at most once per instance, even if onDestoryed is called
            // again.
            if (!overred)
            {
                overred = true;
                if (onOver != null)
                {
                    onOver();
                }
            }
        }
    }
}
