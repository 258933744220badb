/*
 * Adds a ground shadow to the directional bullet renderer. After each base update, setShadow
 * creates the shadow on first use: it loads "prefabs/icon" with a shared shadow material and
 * parents it to the owner. On later calls setShadow moves the shadow back under the owner at fixed
 * height. The update then destroys the shadow once the owner is inactive and a shadow exists.
 */
using UnityEngine;
using model;
using utils;
using CYMEZO.Game;

namespace view.renderer
{
    /// <summary>
    /// 用方向分明的子弹石头等 
    /// </summary>
    public class GeneralDirectionalBulletStoneRenderer : GeneralDirectionalBulletRenderer
    {
        private Transform shadowTrans;

          public GeneralDirectionalBulletStoneRenderer(Transform owner, BulletSource resource, float rateUp = 1)
              : base(owner, resource, rateUp)
        {

        }

          public override void update(Transform unit)
          {
              base.update(unit);
              setShadow();
              //资源回收处理
              if (owner == null || (!owner.gameObject.active && shadowTrans != null))
                  GameObject.Destroy(shadowTrans.gameObject);
          }


          protected void setShadow()
          {
              // Without an owner, no shadow is created or moved.
              if (owner != null)
              {
                  if (shadowTrans == null)
                  {
                      Vector3 pos = new Vector3(0, 0, -1);
                      shadowTrans = TransformUtil.getInstance().loadTransform("prefabs/icon");
                      shadowTrans.renderer.sharedMaterial = GameManager.getInstance().getMaterialManager().getShareMat("prefabs/iconM", "icon/shadow");
                      // The world position is written directly: x and z track the owner, and y
                      // stays at 0.05, just above ground level. This is repeated each update
                      // because the owner's own height is ignored.
                      shadowTrans.position = new Vector3(owner.position.x, 0.05f, owner.position.z);
                      shadowTrans.parent = owner;
                      // The shadow is widened 1.5 times on x and z relative to the owner.
                      shadowTrans.localScale = new Vector3(1.5f, 1.0f, 1.5f);
                      // A zero angle gives the identity rotation whatever axis is passed.
                      shadowTrans.localRotation = Quaternion.AngleAxis(0, new Vector3(0, 0, 0));
                  }
                  else
                      shadowTrans.position = new Vector3(owner.position.x, 0.05f, owner.position.z);
              }
          }


    }
}
