/*
 * Places a clan icon in the scene: an empty holder object at the given position under "mainPlane"
 * carries a 3x-scaled "prefabs/icon" instance whose material gets the "icon/clanIcon" texture.
 * onEffect does nothing, so the icon stays until the effect manager removes the effect and
 * onDestoryed destroys the holder along with its child.
 */
using UnityEngine;
using model;

namespace efx
{
    public class addClanEffect : IGameEfx
    {
        GameObject rfx;

        
        public addClanEffect(Vector3 pos, int clanID)
        {
            GameObject mainPlane = GameObject.Find("mainPlane");
            rfx = new GameObject();
            Vector3 modifyVec = new Vector3(-1, -1, -1);
            rfx.transform.position = pos;
            rfx.transform.parent = mainPlane.transform;

            Transform frame = utils.TransformUtil.getInstance().loadTransform("prefabs/icon");
            //Icon材质贴图
            Texture tex = (Texture)Resources.Load("icon/clanIcon");

            frame.renderer.sharedMaterial = GameManager.getInstance().getMaterialManager()
                        .getShareMat("prefabs/iconM", "icon/clanIcon");
            frame.renderer.sharedMaterial.mainTexture = tex;
            frame.parent = rfx.transform;
            frame.localScale = new Vector3(3, 3, 3);
            frame.localPosition = new Vector3(0, 0,0);
            frame.LookAt(frame.position + modifyVec);
        }

        public override void onEffect()
        {
        }

        public override void onDestoryed()
        {
            Object.Destroy(rfx);
        }
    }
}
