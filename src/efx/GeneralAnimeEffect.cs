/*
 * Animates a sprite-sheet texture on a flat quad stretched from a start point to an end point. The
 * constructor fetches a material for the sheet from the material manager, builds a four-vertex
 * mesh on a "prefabs/icon" instance whose local z axis is aimed at the end point, and shows frame
 * 0. onEffect counts calls and moves the UV rectangle to the next frame every constTurn calls.
 * After the last frame it either runs the callbacks or destroys the quad and asks the effect
 * manager to remove this effect.
 */
using UnityEngine;
using model;
using utils;
namespace efx
{
    public class GeneralAnimeEffect : IGameEfx
    {
        protected const string MATERIAL_TYPE = "material/generalMaterial";
        protected readonly float DEFAULT_PANEL_WIDTH = 0.1f;
        protected Material sharedMat;
        protected Transform toRender;
        /// <summary>
        /// Number of onEffect calls each frame stays on screen; the variable-delay subclass
        /// multiplies it per frame.
        /// </summary>
        protected int constTurn;
        protected int turn;
        protected OnFrame[] callbacks;
        //渲染目标物体
        protected Transform target;
        //动画帧数目
        protected int animeCount;
        //动画剩余帧数目
        protected int remainCount;
        //动画开始位置
        protected Vector3 startPosition;
        //动画结束位置
        protected Vector3 endPosition;
        //画布
        protected Mesh mesh;
        protected Vector2[] uvs;

        protected int rowCapacity;
        protected int width;
        protected int height;
        protected float dw;
        protected float dh;

        //效果图实际尺寸
        protected float realSize;

        private bool playing;

        public GeneralAnimeEffect(string texPath, int width, int height, int count
            , Vector3 startPosition, Vector3 endPosition, float size, OnFrame[] callbacks)
        {
            this.sharedMat = GameManager.getInstance().getMaterialManager().getShareMat(MATERIAL_TYPE, texPath);;

            this.constTurn = 6;
            this.turn = 0;
            this.width = width;
            this.height = height;
            this.callbacks = callbacks;
            this.animeCount = count;
            // Frame 0 is shown by the constructor, so only count - 1 frames remain to be switched
            // to.
            this.remainCount = animeCount - 1;
            this.startPosition = startPosition;
            this.endPosition = endPosition;

            // Frames sit in a grid with rowCapacity frames to a texture row; a 512-pixel-wide
            // sheet with 128-pixel frames gives rowCapacity 4 and dw 0.25. The frame width must
            // not exceed the texture width, or rowCapacity is 0 and onEffect divides by it.
            rowCapacity = sharedMat.mainTexture.width / width;
            dw = (float)width / sharedMat.mainTexture.width;
            dh = (float)height / sharedMat.mainTexture.height;

            target = TransformUtil.getInstance().loadTransform("prefabs/icon");
            target.localScale = new Vector3(1, 1, 1);
            mesh = target.gameObject.GetComponent<MeshFilter>().mesh;
            // The quad is 2 * DEFAULT_PANEL_WIDTH wide along local x and spans realDis along local
            // z. Once LookAt below points local z at endPosition, the far edge lands exactly on
            // that point.
            float realDis = Vector3.Distance(startPosition, endPosition);
            Vector3[] vertices = new[] 
            {
                new Vector3(-DEFAULT_PANEL_WIDTH, 0, 0),
                new Vector3(DEFAULT_PANEL_WIDTH, 0, 0),
                new Vector3(-DEFAULT_PANEL_WIDTH, 0,realDis),
                new Vector3(DEFAULT_PANEL_WIDTH, 0, realDis),
            };
            int[] triangles = new[] { 0, 2, 1, 1, 2, 3 };
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            target.name = "efxObj";
            //渲染
            target.renderer.sharedMaterial = sharedMat;
            target.position = startPosition;
            target.LookAt(endPosition, Vector3.up);
            //设置初始纹理uv
            uvs = new Vector2[4] { new Vector2(), new Vector2(), new Vector2(), new Vector2() };
            uvs[0].x = 0;
            uvs[0].y = 0;
            uvs[1].x = 0 + dw;
            uvs[1].y = 0;
            uvs[2].x = 0;
            uvs[2].y = 0 + dh;
            uvs[3].x = 0 + dw;
            uvs[3].y = 0 + dh;
            mesh.uv = uvs;
        }

        public override void onEffect()
        {
            if (target == null)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
                return;
            }
            // turn first reaches 6 after six increments, so the first switch happens on the
            // seventh call. After that, turn is reset to 0 and incremented to 1 in the same call,
            // so later switches come every six calls.
            if (turn >= constTurn)
            {
                if (remainCount > 0)
                {
                    //更新光环纹理
                    int index = animeCount - remainCount;
                    // index counts frames from 0. Here row is the grid column and col the grid
                    // row: with rowCapacity 4, index 5 gives row 1 and col 1, so u spans dw..2dw
                    // and v spans dh..2dh.
                    int row = index % rowCapacity;
                    int col = index / rowCapacity;
                    uvs[0].x = row * dw;
                    uvs[0].y = col * dh;
                    uvs[1].x = row * dw + dw;
                    uvs[1].y = col * dh;
                    uvs[2].x = row * dw;
                    uvs[2].y = col * dh + dh;
                    uvs[3].x =row * dw + dw;
                    uvs[3].y = col * dh + dh;
                    mesh.uv = uvs;
                    remainCount--;
                }
                else {

                    // With callbacks, the effect is neither destroyed nor removed here, so the
                    // callbacks run again on every later switch tick until removal comes from
                    // elsewhere.
                    if (callbacks != null)
                    {
                        foreach (OnFrame handler in callbacks)
                        {
                            handler.Invoke();
                        }
                    }
                    else {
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
        public override void onDestoryed()
        {
            if (target != null)
            {
                Object.Destroy(target.gameObject);
            }
        }
    }
}
