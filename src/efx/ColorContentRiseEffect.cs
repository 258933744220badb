/*
 * Floats a text or number label from a target's position on the battle plane. Either constructor
 * loads a label prefab and passes it through init, which places, sizes and colors the label and
 * seeds the motion state. Each onEffect call may first pulse the scale. With gravity it then
 * bounces the label in shrinking hops; without gravity it lifts the label steadily. The effect
 * removes itself when the bounces or the time run out, and onDestoryed hands the label back to the
 * pool under the prefab path it came from.
 */
using System;
using utils;
using model;
using UnityEngine;

namespace efx
{
    public class ColorContentRiseEffect : IGameEfx
    {
        private const float TOTAL_TIME = 0.5f;
        private const float SCALE_TIME = 0.2f;

        private const float G_TIME = 0.3f;
        private const int G_TOTALTIMES = 10;
        private const int G_STOPTIMES = 3;
        private const float G_TOTALSPEED = 2f;
        private const float G_GRAVITY = 10f;
        private const float G_XSPEED = 0f;

        //数字飘字和文字飘字
        public const string NUM_RISE_PATH = "prefabs/colorNumLabel";

        public const string CRITNUM_RISE_PATH = "prefabs/critNumLabel";

        public const string CONTENT_RISE_PATH = "prefabs/contentLabel";

        //人造伤害飘字
        public const string SKILL_NUM_RISE = "prefabs/skillNumLabel";

        public const string ATTR_CONTENT_RISE = "prefabs/attrRiseLabel";

        protected readonly float DEFAULT_PANEL_WIDTH = 0.1f;


        private Transform target;
        private Vector3 tgtPos;
        private GameObject selEfx;

        private Transform descLabel;

        private bool effect = true;
        private int turn = 0;
        private float lastTime;
        private Vector3 pos;

        private bool scale;
        private Vector3 orgScale;
        private float maxScale;

        private bool hasGrativity;
        private float speedDefault = .0f;
        private float grativityDefault = .0f;
        private int hitGroundTimes = 0;
        private float lastUpTime;

        //随机正反
        private int g_dir = 0;
        private string currentPrefab;

        #region public methods
        public ColorContentRiseEffect(Transform oneffect, string content, Color color, Vector3 relativePos, bool scale = true, float fontSize = 1f, float maxScale = 2f, bool hasGrativity = true)
        {
            descLabel = TransformUtil.getInstance().loadTransform(CONTENT_RISE_PATH);
            currentPrefab = CONTENT_RISE_PATH;
            // Text labels scale by 0.03 per unit of fontSize, so the default of 1 gives 0.03.
            float newFontSize = 0.03f * fontSize;
            init(oneffect, content, color, relativePos, scale, newFontSize, maxScale, hasGrativity);
        }


        public ColorContentRiseEffect(Transform oneffect, int num, Color color, Vector3 relativePos, bool scale = true, float fontSize = 0.01f, float maxScale = 2f, bool hasGrativity = true)
        {
            descLabel = TransformUtil.getInstance().loadTransform(NUM_RISE_PATH);
            currentPrefab = NUM_RISE_PATH;
            string numStr = string.Empty;
            if (num > 0)
            {
                numStr += "+";
            }
            numStr += num.ToString();

            // Number labels scale by 0.4 times fontSize, so the default of 0.01 gives 0.004.
            float newFontSize = 0.4f * fontSize;

            init(oneffect, numStr, color, relativePos, scale, newFontSize, maxScale, hasGrativity);
        }




        private void init(Transform oneffect, string content, Color color, Vector3 relativePos, bool scale = true, float fontSize = 0.01f, float maxScale = 2f, bool hasGrativity = true)
        {
            this.hasGrativity = hasGrativity;
            this.target = oneffect;

            this.pos = relativePos;
            // The target's position is captured once, so the label does not follow a target that
            // moves afterwards.
            tgtPos = target.position;

            Vector3 cameraPos = Camera.main.transform.position;

            if (descLabel != null)
            {
                descLabel.transform.parent = (GameManager.getInstance().battleManager.getPlane());
                // Height is halved relative to width and depth before the font-size factor is
                // applied.
                descLabel.localScale = new Vector3(1, 0.5f, 1) * fontSize;
                descLabel.position = target.position + relativePos;
                orgScale = descLabel.localScale;

                UILabel label = descLabel.GetComponentInChildren<UILabel>();
                label.text = content;
                label.color = color;

                turn = 0;
                lastTime = Time.time;
                this.scale = scale;
                this.maxScale = maxScale;

                this.grativityDefault = G_GRAVITY;
                this.hitGroundTimes = 1;
                lastUpTime = Time.time;

                // With hitGroundTimes at 1, the first hop starts at G_TOTALSPEED, which is 2 units
                // per second.
                this.speedDefault = G_TOTALSPEED / this.hitGroundTimes;

                // g_dir is -1 or 1, and it only multiplies G_XSPEED, which is 0, so there is no
                // sideways drift.
                g_dir = new System.Random().Next() % 2;
                if (g_dir == 0)
                {
                    g_dir = -1;
                }
            }
        }

        public Transform getTarget()
        {
            return this.target;
        }

        public override void onEffect()
        {
            if (descLabel == null || descLabel.gameObject == null)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
                return;
            }


            bool scaled = false;

            if (scale && Time.time - lastTime < SCALE_TIME)
            {

                // A sine pulse over SCALE_TIME: with maxScale 2, the label reaches three times
                // orgScale at 0.1 s and returns to orgScale at 0.2 s.
                float rel = maxScale * Mathf.Sin((Time.time - lastTime) * Mathf.PI / SCALE_TIME);

                descLabel.transform.localScale = orgScale * (1 + rel);
                scaled = true;
            }

            if (hasGrativity)
            {
                //一边平移一边下降

                float absSpeedX = G_XSPEED * g_dir;

                // A counter above 10 ends the effect. Once the counter passes 3 it grows by one
                // per frame, so after its third landing the label rests for about seven frames
                // before removal.
                if (hitGroundTimes > G_TOTALTIMES)
                { //限制反弹次数

                    GameManager.getInstance().getEfxManager().removeEfx(this);
                    return;
                }

                if (hitGroundTimes > G_STOPTIMES)
                {
                    //停止移动
                    hitGroundTimes += 1;
                }
                else
                {
                    float time = Time.time - lastUpTime;
                    // This is the hop height above tgtPos.y + pos.y: y = v t - 5 t^2. The first
                    // hop, with v = 2, lands after 0.4 s. Later hops start at 2/2 and then 2/3,
                    // and last 0.2 s and about 0.13 s.
                    float absSpeedY = speedDefault * time - 0.5f * (grativityDefault * time * time);
                    descLabel.position = new Vector3(descLabel.position.x + absSpeedX,
                        tgtPos.y + pos.y + absSpeedY,
                        descLabel.position.z - absSpeedX);

                    if (absSpeedY < 0)
                    {
                        hitGroundTimes += 1;
                        speedDefault = G_TOTALSPEED / hitGroundTimes;
                        lastUpTime = Time.time;
                    }
                }
            }
            else
            {
                if (!scaled)
                {
                    if (Time.time - lastTime > TOTAL_TIME)
                    {
                        GameManager.getInstance().getEfxManager().removeEfx(this);
                        return;
                    }
                    
                    // Progress counts from lastTime, so after a 0.2 s pulse the label starts
                    // already 40% of the way through its rise.
                    float percent = (Time.time - lastTime) / TOTAL_TIME;

                    float dis = 30f;
                    // The full rise is 0.3 units over TOTAL_TIME; for example, it is 0.15 at 0.25
                    // s.
                    float upDis = percent * dis * 0.01f;
                    descLabel.position = new Vector3(tgtPos.x + pos.x,
                        tgtPos.y + pos.y + upDis,
                        tgtPos.z + pos.z);
                }
            }
        }

        public override void onDestoryed()
        {
            if (descLabel != null)
            {
                TransformUtil.getInstance().poolGameObject(descLabel, currentPrefab);
            }
        }
        #endregion
    }
}
