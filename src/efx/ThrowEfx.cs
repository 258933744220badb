/*
 * Moves a transform along a parabolic arc from a start point to an end point at constant
 * horizontal speed, turning it to face its motion. Once it passes the end, the transform is
 * destroyed and removal is requested.
 */
using UnityEngine;
using model;

namespace efx
{
    public class ThrowEfx : IGameEfx
    {
	
        Vector3 start;
        Vector3 end;
        Vector3 initialDir;
        Vector3 currentPos;
        float horSpeed;
        float c;
        float b;
        float startTime;
        Transform t;
        public ThrowEfx(Transform t,Vector3 st, Vector3 end,float slope,float horSpeed)
        {
            this.start = st;
            this.end = end;
            initialDir = initialDir;
            currentPos = start;
            this.horSpeed = horSpeed;
            this.b = (end - start).magnitude;
            // slope is the arc's starting gradient: height is c*s*(b-s) with c = slope/b, whose
            // gradient at s = 0 is c*b = slope. start and end must differ, because b divides
            // slope.
            this.c = slope / b;
            this.startTime = -1;
            this.t = t;
        }

        public override void onEffect()
        {
            if (startTime < 0)
            {
                startTime = Time.time;
            }
            else { 
                float timeDelta = Time.time - startTime;
                // With b = 8 and slope 2, c = 0.25 and the peak at s = 4 is 0.25*4*4 = 4
                // (slope*b/4); height is 0 at both ends.
                float yDelta = -c * (timeDelta*horSpeed) * (timeDelta * horSpeed - b);
                Vector3 currentPos = timeDelta*horSpeed*(end-start).normalized + start;
                // The object is destroyed on the first tick past the end, so the last position it
                // was given is the final one still in range.
                if ((currentPos-start).magnitude > (end-start).magnitude)
                {
                    GameManager.getInstance().getEfxManager().removeEfx(this);
                    Object.Destroy(t.gameObject);
                    return;
                }
                currentPos.y += yDelta;

                Vector3 opp = currentPos-t.position;
                Vector3 up = new Vector3(-1, Mathf.Sqrt(2), -1);
                // The double cross product keeps only the part of this step that is perpendicular
                // to up, so LookAt turns the object along its motion about that up axis.
                Vector3 dir = Vector3.Cross(Vector3.Cross(up,opp),up).normalized*opp.sqrMagnitude;
                t.LookAt(t.position+dir,up);
                t.position = currentPos;
            }
        }

        public override void onDestoryed()
        {
		
        }
    }
}
