/*
 * Animates resource labels toward new values. On each frame, for every label whose key is in
 * current, it interpolates from the org value (0 if absent) to the current value by the fraction
 * of deltaTime elapsed since lastTime, and writes the integer into the label's UILabel. It does
 * nothing until both org and current are assigned, and it never asks to be removed itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace efx
{
    /// <summary>
    /// Counts the resource labels, keyed by resource name, from org up or down to current over
    /// deltaTime seconds from lastTime. It lasts until the manager removes it.
    /// </summary>
    public class ResourceUpdateEfx : IGameEfx
    {
        protected Dictionary<string, GameObject> label = new Dictionary<string, GameObject>();
        protected Dictionary<string, GameObject> totallabel = new Dictionary<string, GameObject>();
        protected Dictionary<string, GameObject> mask = new Dictionary<string, GameObject>();

        protected Dictionary<string, int> org;
        protected Dictionary<string, int> current;

        protected float deltaTime;
        protected float lastTime;

        public ResourceUpdateEfx(float deltaTime)
        {
            this.deltaTime = deltaTime;
            lastTime = Time.time;
        }

        public override void onEffect()
        {
            if (org == null || current == null)
            {
                return;
            }
            // A deltaTime of zero or less jumps straight to the final value. Going from 100 to 200
            // with deltaTime 2, one second in gives percent 0.5 and 150; the int cast truncates
            // any fraction.
            float percent = deltaTime > 0 ? Mathf.Clamp01((Time.time - lastTime) / deltaTime) : 1f;
            foreach (KeyValuePair<string, GameObject> pair in label)
            {
                // Labels with no entry in current keep their text, and destroyed label objects are
                // skipped.
                if (pair.Value == null || !current.ContainsKey(pair.Key))
                {
                    continue;
                }
                int from = org.ContainsKey(pair.Key) ? org[pair.Key] : 0;
                int value = (int)Mathf.Lerp(from, current[pair.Key], percent);
                UILabel uiLabel = pair.Value.GetComponent<UILabel>();
                if (uiLabel != null)
                {
                    uiLabel.text = value.ToString();
                }
            }
        }

        public override void onDestoryed()
        {
        }
    }
}
