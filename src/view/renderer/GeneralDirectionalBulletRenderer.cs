/*
 * Drives a bullet's frame animation from a per-update counter. The constructor builds a
 * TexturePlayer from the BulletSource's Prefix, Width, Height, Count and Size when Prefix is
 * non-empty, and hides the owner's renderer. Each update either increments playingTurn or, once it
 * reaches 6 / rateUp, resets the counter and advances the player one frame. The same update shows
 * the renderer if needShow is set and counts the frame in currentIdx.
 */
namespace view.renderer
{
    using UnityEngine;
    using utils;
    using CYMEZO.Game;

    public class GeneralDirectionalBulletRenderer : IRenderer
    {
        protected Transform owner;
        protected Texture bulletAtlas;
        protected int playingTurn;
        protected int currentIdx;

        protected Material sharedMat;

        protected TexturePlayer player;
        protected bool needShow;
        protected float rateUp;//同时提高帧率和速度

        /// <param name="rateUp">同时提高帧率和速度</param>
        public GeneralDirectionalBulletRenderer(Transform owner, BulletSource resource, float rateUp = 1)
        {
            this.owner = owner;
            needShow = true;
            owner.renderer.enabled = false;

            if (resource.Prefix != null && resource.Prefix.Length > 0)
            {
                this.player = new TexturePlayer(resource.Prefix, resource.Width, resource.Height, resource.Count, owner, resource.Size, true);
            }
            else
            {
                owner.renderer.enabled = false;
                // Without a prefix no player exists and needShow is false, so the renderer stays
                // hidden while update still counts frames.
                needShow = false;
            }

            this.currentIdx = 0;
            // Starting at 6 makes the first update advance a frame at once whenever rateUp is 1 or
            // more.
            this.playingTurn = 6;//第一次渲染用这个
            this.rateUp = rateUp;
        }

        #region IRenderer 成员

        public void reset() { }

        public virtual void update(Transform unit)
        {
            // Example: rateUp 2 gives a threshold of 3, so a frame advances every fourth update.
            // rateUp 1 gives a threshold of 6, so a frame advances every seventh update.
            if (playingTurn >= 6f / rateUp)
            {
                playingTurn = 0;

                if (player != null)
                {
                    player.playNext();
                }

                if (!owner.renderer.enabled && needShow)
                    owner.renderer.enabled = true;

                currentIdx++;
            }
            else
            {
                playingTurn++;
            }
        }

        public void updateImmediately(Transform trans) { }

        public void destroy() { }
        #endregion


        public void setMaterial(Material sharedMaterial)
        {
        }
    }
}
