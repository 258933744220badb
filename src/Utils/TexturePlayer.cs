/*
 * Animates a sprite sheet on a single quad. The constructor takes a shared material, rebuilds the
 * target's mesh as a square in its local Y–Z plane sized by the battle scale, and maps the UVs to
 * frame 0 in the texture's bottom-left cell. Each playNext call moves the UVs one cell along, left
 * to right and then up a row, and shows frame 0 again after the last frame.
 */
using UnityEngine;
using model;

namespace utils
{
    public class TexturePlayer
    {
        protected const string MATERIAL_TYPE = "material/generalMaterial";
        protected readonly float DEFAULT_PANEL_WIDTH = 0.1f;
        protected Material sharedMat;
        protected Transform toRender;
        protected int constTurn;
        protected int turn;
        protected Transform target;
        protected int animeCount;//总的帧数
        protected int remainCount;//目前剩余的帧数。
        protected Mesh mesh;
        protected Vector2[] uvs;
        protected int rowCapacity;//纹理图每行的容量。
        protected int width;
        protected int height;
        protected float dw;//每一帧在uv上的代表长度。
        protected float dh;
        protected float realSize;
        private bool playing;
        public TexturePlayer(string texPath, int width, int height, int count, Transform target, float size, bool isBullet = false)
        {
            sharedMat = GameManager.getInstance().getMaterialManager().getShareMat(MATERIAL_TYPE, texPath);
            turn = 0;//从第0个数开始。
            this.width = width;
            this.height = height;
            this.animeCount = count;
            // Frame 0 is mapped below, so playNext shows frames 1 to count-1 and then frame 0
            // again; with count 4 the order is 1, 2, 3, 0, 1 and so on.
            this.remainCount = animeCount - 1;//减少一次
            // The guard only changes the parameters used as divisors below; the width and height
            // fields keep the values passed in.
            if (width == 0)
            {
                width = 1;
            }
            if (height == 0)
            {
                height = 1;
            }
            // With a 512-pixel-wide texture and 128-pixel frames, rowCapacity is 4 and dw is 0.25;
            // a 128-pixel frame on a 256-pixel-high texture gives dh 0.5.
            this.rowCapacity = sharedMat.mainTexture.width / width;
            this.dw = (float)width / (float)sharedMat.mainTexture.width;
            this.dh = (float)height / (float)sharedMat.mainTexture.height;
            this.target = target;
            this.target.localScale = new Vector3(1, 1, 1);
            // For size 2 and a battle scale of 1 the quad is 3 units on each side.
            float sizeScale = GameManager.getInstance().battleManager.getScale() * 1.5f;
            // MeshFilter.mesh returns this object's own mesh instance, so the edits below do not
            // alter the shared mesh asset.
            this.mesh = target.gameObject.GetComponent<MeshFilter>().mesh;
            float totalSize = size * sizeScale;
            Vector3[] vertex = new Vector3[4];

            // Both quads are centred on Y; a normal quad runs from the origin forward along Z, a
            // bullet quad from the origin backward.
            if (!isBullet)
            {
                vertex[0] = new Vector3(0, totalSize / 2, 0);
                vertex[1] = new Vector3(0, -totalSize / 2, 0);
                vertex[2] = new Vector3(0, totalSize / 2, totalSize);
                vertex[3] = new Vector3(0, -totalSize / 2, totalSize);
            }
            else
            {
                vertex[0] = new Vector3(0, totalSize / 2, -totalSize);
                vertex[1] = new Vector3(0, -totalSize / 2, -totalSize);
                vertex[2] = new Vector3(0, totalSize / 2, 0);
                vertex[3] = new Vector3(0, -totalSize / 2, 0);
            }
            ////逆序才是法线朝向屏幕内
            int[] triangles = new int[] {
                0, 2, 1,
                1, 2, 3,
            };
            // Vertices are assigned before triangles because the triangle indices must refer to
            // existing vertices.
            this.mesh.vertices = vertex;
            this.mesh.triangles = triangles;
            /////计算矩形面片的面法线
            this.mesh.RecalculateNormals();
            //设置材质
            this.target.renderer.sharedMaterial = this.sharedMat;
            ////////////////设置uv值
            uvs = new Vector2[4];
            int i;
            for (i = 0; i < 4; i++)
            {
                uvs[i] = new Vector2();
            }
            uvs[0].x = 0 + 0;
            uvs[0].y = 0 + 0;

            uvs[1].x = 0 + dw;
            uvs[1].y = 0 + 0;

            uvs[2].x = 0 + 0;
            uvs[2].y = 0 + dh;

            uvs[3].x = 0 + dw;
            uvs[3].y = 0 + dh;
            this.mesh.uv = uvs;
        }

        public void playNext()
        {
            // Unity's overloaded equality also reports a destroyed target as null, so playNext
            // does nothing once the object is gone.
            if (this.target == null)
            {
                return;
            }
            if (remainCount > 0)
            {
                // With count 4 and rowCapacity 2, remainCount 1 gives usedCount 3, so x is 1, y is
                // 1 and the cell starts at (dw, dh).
                int usedCount = (animeCount - remainCount);
                int x = usedCount % rowCapacity;
                int y = usedCount / rowCapacity;
                this.uvs[0].x = x * dw;
                this.uvs[0].y = y * dh;

                this.uvs[1].x = x * dw + dw;
                this.uvs[1].y = y * dh;

                this.uvs[2].x = x * dw;
                this.uvs[2].y = y * dh + dh;

                this.uvs[3].x = x * dw + dw;
                this.uvs[3].y = y * dh + dh;
                this.mesh.uv = uvs;
                remainCount--;

            }
            else
            {
                // At the end the counter is rewound and frame 0 is drawn again to start the next loop.
                remainCount = animeCount - 1;
                this.uvs[0] = new Vector2(0, 0);
                this.uvs[1] = new Vector2(dw, 0);
                this.uvs[2] = new Vector2(0, dh);
                this.uvs[3] = new Vector2(dw, dh);
                this.mesh.uv = uvs;
            }
        }

        /// <summary>
        /// The mesh keeps its current frame until the next playNext, which then draws frame 1.
        /// </summary>
        public void reset()
        {
            this.turn = 0;
            remainCount = animeCount - 1;
        }
    }
}
