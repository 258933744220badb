/*
 * Shows a short flash as a 0.4-wide quad stretched from an attacker position to a target, textured
 * with the "FX/flash" strip and showing a quarter of its width at a time. The constructor builds
 * the quad and shows the first quarter. Each time more than 1/6 s has passed, onEffect moves the
 * UV window one quarter to the right; on the fifth such tick it destroys the quad and requests
 * removal.
 */
using UnityEngine;
using utils;
using model;

namespace efx
{
    //打击时短暂的光效特效
    public class lightEffect : IGameEfx
    {
        Transform rfx;
        float lastTime;
        int step;
        public lightEffect(Vector3 attack, Vector3 target)
        {
            //生成从hunter到target的光线
            Vector3 dir = target - attack;
            rfx = TransformUtil.getInstance().loadTransform("prefabs/icon");
            float lightDistance = dir.magnitude;
            (rfx).localScale = new Vector3(1, 1, 1);
            (rfx).position = attack;
            rfx.renderer.sharedMaterial = GameManager.getInstance().getMaterialManager()
                .getShareMat("prefabs/iconM", "FX/flash");
            rfx.LookAt(rfx.position+dir,Vector3.up);
            lastTime = Time.time;
            step = 0;
            //设置贴图和物件大小
            Mesh mesh = rfx.gameObject.GetComponent<MeshFilter>().mesh;
            // The quad lies along local z from 0 to lightDistance, and LookAt above turned local z
            // toward the target, so the far edge ends at the target point.
            Vector3[] vertices = new[]
            {
                new Vector3(-0.2f, 0, 0),
                new Vector3(0.2f, 0, 0),
                new Vector3(-0.2f, 0, lightDistance),
                new Vector3(0.2f,0,lightDistance)
            };
            int[] triangles = new[] { 0, 2, 1, 1, 2, 3 };
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            //交替贴图
            Rect uv = new Rect(0, 0, 0.25f, 1);
            Vector2[] uvs = new Vector2[4] { new Vector2(), new Vector2(), new Vector2(), new Vector2() };
            uvs[0].x = uv.x;
            uvs[0].y = uv.y;
            uvs[1].x = uv.x + uv.width;
            uvs[1].y = uv.y;
            uvs[2].x = uv.x;
            uvs[2].y = uv.y + uv.height;
            uvs[3].x = uv.x + uv.width;
            uvs[3].y = uv.y + uv.height;
            mesh.uv = uvs;
            // step 1 records that the constructor already showed the window that starts at u = 0.
            step = 1;
        }

        public override void onEffect()
        {
            if (Time.time - lastTime> 1.0f/6)
            {
                lastTime = Time.time;
                // Ticks with steps 1 to 4 show windows starting at u = 0.25, 0.5, 0.75 and 1.0.
                // The fifth tick sees step 5 and ends the effect, at least 5/6 s after
                // construction.
                if (step > 4)
                {
                    Object.Destroy(rfx.gameObject);
                    GameManager.getInstance().getEfxManager().removeEfx(this);
                    return;
                }
                Mesh mesh = rfx.gameObject.GetComponent<MeshFilter>().mesh;
                Rect uv = new Rect(0.25f * step, 0, 0.25f, 1);
                Vector2[] uvs = new Vector2[4] { new Vector2(), new Vector2(), new Vector2(), new Vector2() };
                uvs[0].x = uv.x;
                uvs[0].y = uv.y;
                uvs[1].x = uv.x + uv.width;
                uvs[1].y = uv.y;
                uvs[2].x = uv.x;
                uvs[2].y = uv.y + uv.height;
                uvs[3].x = uv.x + uv.width;
                uvs[3].y = uv.y + uv.height;
                mesh.uv = uvs;
                step++;
            }
        }

        public override void onDestoryed()
        {
            if (rfx != null)
            {
                Object.Destroy(rfx.gameObject);
            }
        }
    }
}
