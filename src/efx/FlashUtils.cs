/*
 * Creates a flash from the efx/flash prefab reaching from t2 toward t1. The flash is placed at t2
 * and scaled uniformly by the distance between the points divided by 40.9, so a distance of 81.8
 * gives scale 2. It is then aimed at t1 and rotated about its own up axis.
 */
using UnityEngine;

namespace efx{
	public class FlashUtils{
        public FlashUtils()
        {
        }

        public static Transform createFlashBetween(Vector3 t1, Vector3 t2)
        {
            GameObject flash = GameObject.Instantiate(Resources.Load("efx/flash")) as GameObject;
            Vector3 pos = t2;
            float dis = (t1 - t2).magnitude;
            float a = 40.9f;

            float bb = dis / a;
            flash.transform.localScale = new Vector3(bb, bb, bb);
            flash.transform.position = pos;
            Vector3 c = Vector3.Cross(Vector3.up, t1 - t2);
            flash.transform.LookAt(t1);
            flash.transform.RotateAround(flash.transform.up, Mathf.PI / 2);

            return flash.transform;
        }
	}
}
