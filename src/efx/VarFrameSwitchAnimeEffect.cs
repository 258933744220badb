/*
 * Runs the same sprite-sheet animation as GeneralAnimeEffect, except that each frame can stay on
 * screen for its own multiple of constTurn. The constructor builds one delay per frame. onEffect
 * repeats the base class's frame switching and end-of-animation handling, using that per-frame
 * threshold.
 */
using UnityEngine;
using model;
namespace efx
{
    public class VarFrameSwitchAnimeEffect : GeneralAnimeEffect
    {
        protected float[] fframeDelay;
        protected float frameRest;
        //动画帧之间的延迟，具体请看其他效果实现
        public VarFrameSwitchAnimeEffect(float[] frameDelay, string texPath, int width, int height, int count
            , Vector3 startPosition, Vector3 endPosition, float size, OnFrame[] callbacks) : base(texPath, width, height
            , count, startPosition, endPosition, size, callbacks)
        {
            // Frames beyond the supplied array default to a delay of 1, the base rate of constTurn
            // calls; supplied entries beyond count are ignored.
            fframeDelay = new float[count];
            for (int i = 0; i < fframeDelay.Length; i++)
            {
                if (i < frameDelay.Length)
                {
                    fframeDelay[i] = frameDelay[i];
                }
                else
                {
                    fframeDelay[i] = 1;
                }
            }
        }
        public override void onEffect()
        {
            // animeCount - remainCount - 1 is the index of the frame now shown, so that frame's
            // own delay decides when to leave it. With delays {2, 0.5} and count 3, frame 0 holds
            // until turn reaches 12, frame 1 until 3 and frame 2 until 6.
            if (turn >= fframeDelay[animeCount - remainCount - 1] * constTurn)
            {
                if (remainCount > 0)
                {
                    //更新光环纹理
                    int index = animeCount - remainCount;
                    int row = index % rowCapacity;
                    int col = index / rowCapacity;
                    uvs[0].x = row * dw;
                    uvs[0].y = col * dh;
                    uvs[1].x = row * dw + dw;
                    uvs[1].y = col * dh;
                    uvs[2].x = row * dw;
                    uvs[2].y = col * dh + dh;
                    uvs[3].x = row * dw + dw;
                    uvs[3].y = col * dh + dh;
                    mesh.uv = uvs;
                    remainCount--;
                }
                else
                {
                    if (callbacks != null)
                    {
                        foreach (OnFrame handler in callbacks)
                        {
                            handler.Invoke();
                        }
                    }
                    else
                    {
                        /*动画结束回调*/
                        if (target != null)
                        {
                            Object.Destroy(target.gameObject);
                        }
                        GameManager.getInstance().getEfxManager().removeEfx(this);
                    }
                }
                turn = 0;
            }
            turn++;
        }
    }
}
