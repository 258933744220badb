/*
 * Lays dropped loot out as one box effect per item unit in a horizontal row, and later pulls all
 * the boxes back up. DropBoxes places boxes rightward from the origin until the right boundary
 * would be crossed, then leftward until the left boundary, and raises the panel counter each time
 * the pattern wraps. Each effect is handed to the game's effect manager and also kept in effects.
 * PullUpAllBoxes starts a pull on each enabled effect with PullUpAct as its callback. PullUpAct
 * counts the completions and finishes the pull once the last one reports. No new drops are
 * accepted while a pull is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using efx;

namespace COTK.Controllers
{
    public class BoxDropManager
    {
        List<DropBoxEffect> effects;

        private static readonly float BOX_DIS = 0.3f;
        private static readonly float BOX_GAP = 0.38f;
        private static readonly float X_LEFT_BOUNDRY = -1.8f;
        private static readonly float X_RIGHT_BOUNDRY = 1.8f;

        private static readonly float ANGLE_OF_VIEW = 0.5235988f;
        private static readonly float ORIGIN_UP_DIS = -0.1f;
        private static readonly float UP_DIS_GAP = -0.01f;

        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// pullUpCount counts finished pull-ups, and waitPullUpCount counts the ones started by the
        /// current PullUpAllBoxes call.
        /// </summary>
        private int pullUpCount;
        private int waitPullUpCount;
        private bool isPulling;
        private Action pullUpAllCallBack;

        /// <summary>
        /// Passed to every DropBoxEffect. It grows once per DropBoxes call and once more each time
        /// placement wraps back from the left side.
        /// </summary>
        int panel;

		public BoxDropManager()
		{
            effects = new List<DropBoxEffect>();
            isPulling = false;
            panel = 0;
		}

        private float GetRandomGap()
        {
            // random.Next() is never negative, so % 100 gives 0 to 99. Subtracting 50 and scaling
            // gives a jitter from -0.04 to 0.0392.
            return (random.Next() % 100 - 50) * 0.0008f;
        }

        private Vector3 UpShift(Vector3 originPos, float upDis)
        {
            return originPos + new Vector3(0, 0, upDis);
        }

        public void DropBoxes(Vector3 originPos, List<Item> mitems)
        {
            // Expands each item into single-count copies, so an item with Number 3 becomes three
            // boxes.
            List<Item> items = new List<Item>();

            foreach (Item item in mitems)
            {
                for (int i = 0;i < item.Number; ++i)
                {
                    Item litem = new Item(item.ItemID, 1);
                    items.Add(litem);
                }
            }

            // The expansion above still runs during a pull, but its result is thrown away here.
            if (isPulling)
            {
                Debug.LogError("pulling up boxes,can't and more");
                return;
            }
            panel++;

            int boxIndex = 0;
            bool leftP = true;
            foreach (Item item in items)
            {
                if (null != item && item.Data != null)
                {
                    if (leftP)
                    {
                        // Example with originPos.x = 0: the right-side offsets are 0.3, 0.68, 1.06
                        // and 1.44. The fifth box would reach 1.82, which is past 1.8, so
                        // placement switches to the left and restarts at index 0. The random gap
                        // is not part of this test.
                        if (originPos.x + BOX_DIS + boxIndex * BOX_GAP < X_RIGHT_BOUNDRY)
                        {
                        }
                        else
                        { 
                            leftP = false;
                            boxIndex = 0;
                        }
                    }
                    else
                    {
                        if (originPos.x - BOX_DIS - boxIndex * BOX_GAP > X_LEFT_BOUNDRY)
                        {
                        }
                        else
                        {
                            // Wrapping back from the left edge reuses the same offsets on a new
                            // panel value.
                            panel++;

                            leftP = true;
                            boxIndex = 0;
                        }
                    }
                    float dis;
                    if (leftP)
                    {
                        dis = BOX_DIS + boxIndex * BOX_GAP + GetRandomGap();
                    }
                    else
                    {
                        dis = -BOX_DIS - boxIndex * BOX_GAP + GetRandomGap();
                    }
                    Debug.Log("shift:" + dis);
                    // dis is the signed sideways offset for this box. The start position is the
                    // origin shifted by -0.1 on z.
                    DropBoxEffect effect = new DropBoxEffect(UpShift(originPos, ORIGIN_UP_DIS), item, dis, panel);

                    model.GameManager.getInstance().getEfxManager().addEffect(effect);

                    effects.Add(effect);

                    boxIndex++;
                }
            }
        }

        public void PullUpAllBoxes(Action callBack = null)
        {
            // Resets the counters so that the completion count reflects only this pull.
            pullUpCount = 0;
            isPulling = true;
            pullUpAllCallBack = callBack;
            waitPullUpCount = 0;

            foreach (DropBoxEffect effect in effects)
            {
                if (effect.isEnable())
                {
                    effect.AddPullUpCall(PullUpAct);
                    effect.PullUp();
                    waitPullUpCount++;
                }
            }

            // With no enabled effects no PullUpAct call will come, so the pull finishes here and
            // the callback runs at once.
            if (waitPullUpCount == 0)
            {
                isPulling = false;
                if (null != callBack)
                {
                    callBack();
                }
            }
        }

        private void PullUpAct()
        {
            pullUpCount++;
            // Only the call that brings the count up to waitPullUpCount finishes the pull. The
            // callback is cleared after it runs, so it fires once.
            if (pullUpCount == waitPullUpCount)
            {
                // A new list replaces the old one, so boxes that were pulled are not pulled again
                // by a later call.
                effects = new List<DropBoxEffect>();

                isPulling = false;
                if (null != pullUpAllCallBack)
                {
                    pullUpAllCallBack();
                    pullUpAllCallBack = null;
                }
            }
        }
    }
}
