/*
 * Queues pop-up texts for a unit and releases them one at a time as PopLabelEffect objects under a
 * show root. Status labels go out at most once per second and number labels at most once every 0.2
 * seconds. SetShowRoot supplies the root and SetEnable starts release, while AddLabel and
 * AddNumLabel append to two first-in-first-out lists and store the latest depth recorder. Each
 * Update can spawn one label from each list, raising the shared depth first, and then moves every
 * live effect and drops finished ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Models;
using model;
using OBRONEX.BattleModel;
using COTK.Models;
using model.skill;
using efx;

namespace COTK.Managers
{
    public class HeroLabelManager : MonoBehaviour
    {
        /// <summary>
        /// Holds the text of a queued number together with the colour it is shown in.
        /// </summary>
        public class ContentWithColor
        {
            public Color color;
            public string content;

            public ContentWithColor(Color color, string content)
            {
                this.color = color;
                this.content = content;
            }
        }

        /// <summary>
        /// Minimum seconds between two status labels.
        /// </summary>
        static readonly float TIME_INTERVAL = 1.0f;
        /// <summary>
        /// Minimum seconds between two number labels; five queued numbers appear over about 0.8 s
        /// after the first.
        /// </summary>
        static readonly float NUM_INTERVAL = 0.2f;

        LinkedList<string> labelToShow = new LinkedList<string>();
        float lastTipTime;

        LinkedList<ContentWithColor> numToShow = new LinkedList<ContentWithColor>();
        float lastNumTime;

        readonly Vector3 shiftPos = new Vector3(0.2f, 0.1f, 0);

        Transform showRoot;
        /// <summary>
        /// While false, queued labels wait; release also needs a show root.
        /// </summary>
        bool _enabled = false;

        /// <summary>
        /// Recorder from the most recent Add call, shared by every label spawned afterwards.
        /// </summary>
        global::Models.DepthRecorder depthRecorder;

        /// <summary>
        /// Live effects; an effect is removed once its overred flag is true.
        /// </summary>
        List<PopLabelEffect> content = new List<PopLabelEffect>();

        public void SetShowRoot(Transform showRoot)
        {
            this.showRoot = showRoot;
        }

        public void SetEnable(bool enabled)
        {
            _enabled = enabled;
        }

        public void AddNumLabel(int num, Color color, PopLabelEffect.POP_STYLE popStyle, global::Models.DepthRecorder recorder)
        {
            // Only the colour and the number as text are queued, so 250 in red becomes ("250",
            // red).
            ContentWithColor c = new ContentWithColor(color, num.ToString());
            numToShow.AddLast(c);
            // Replaces the recorder for all labels still waiting, not just this one.
            depthRecorder = recorder;
        }

        public void AddLabel(string label, global::Models.DepthRecorder recorder)
        {
            labelToShow.AddLast(label);
            depthRecorder = recorder;
        }

        public void Update()
        { 
            if (showRoot != null && _enabled)
            {
                // Both timers start at zero, so the first label of each kind waits until Time.time
                // reaches its interval.
                float deltaHeroTime = Time.time - lastTipTime;
                float deltaNumTime = Time.time - lastNumTime;
                if (deltaHeroTime >= TIME_INTERVAL && labelToShow.Count > 0)
                {
                    lastTipTime = Time.time;
                    string s = labelToShow.First.Value;
                    labelToShow.RemoveFirst();
                    // Raising depth before creating the effect gives each new label a higher depth
                    // than earlier ones.
                    depthRecorder.depth++;

                    PopLabelEffect effect = new PopLabelEffect(PopLabelEffect.POP_STYLE.STATUS, s, showRoot, shiftPos, depthRecorder, ()=>
                    {
                        
                    }, Color.yellow);

                    content.Add(effect);
                }
                // Independent of the status branch, so one frame can spawn one status label and
                // one number.
                if (deltaNumTime >= NUM_INTERVAL && numToShow.Count > 0)
                {
                    lastNumTime = Time.time;
                    ContentWithColor c = numToShow.First.Value;
                    numToShow.RemoveFirst();
                    depthRecorder.depth++;
                    PopLabelEffect effect = new PopLabelEffect(PopLabelEffect.POP_STYLE.NUM, c.content, showRoot, shiftPos, depthRecorder, () =>
                    {
                       
                    }, c.color);

                    content.Add(effect);
                }
            }
            // Runs even when disabled or without a root, so labels already on screen keep moving
            // and can finish.
            UpdateLabels();
        }

        void UpdateLabels()
        {
            // Finished effects are dropped before positions update, so only live ones move.
            content.RemoveAll(u => u.overred);
            foreach (PopLabelEffect c in content)
            {
                c.UpdatePos();
            }
        }
    }
}
