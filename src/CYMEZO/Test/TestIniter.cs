/*
 * Waits each frame until the game manager reports a ready config, then once highlights the login
 * button through the guide manager with an empty callback.
 */
using UnityEngine;
using model;
using model.hero;
using utils;
using ui;
using DrasaNia.Framework;
using CYMEZO.Game;
using OBRONEX.IntroSystem;

namespace CYMEZO.Test
{
    public class TestIniter : MonoBehaviour
    {
        public GameObject loginBtn;
        public GameObject parent;
        private string[] formName = new string[] { "长蛇阵", "锋矢阵", "车悬阵", "鱼鳞阵", "十字阵", "雁行阵", "鹤翼阵", "八卦阵" };
        private string[] formDesc = new string[] { "提高移动力", "提高物理攻击力", "提高爆击率", "提高防御力", "提高法术抵抗", "提高闪避率", "提高法术攻击力", "提高初始怒气和恢复速度" };
        /// <summary>
        /// Set on the first frame the config is ready, so the highlight is requested only once
        /// rather than on every frame.
        /// </summary>
        private bool InitOver;
        void Start()
        {
        }

        void Update()
        {
            if (model.GameManager.getInstance().getConfig() != null
                && model.GameManager.getInstance().getConfig().isReady && !InitOver)
            {
                InitOver = true;

                UIGuideManager.INSTANCE.SetClickButtonHighlight(loginBtn.transform,
                    () => {
                    }, 1f);
            }
        }
    }
}
