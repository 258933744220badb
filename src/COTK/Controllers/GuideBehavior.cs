/*
 * Tests guide conditions. checkGuideCondition keeps the guides whose Condition passes
 * checkGuideTrigger, and that check requires every listed condition type to pass its own test
 * against the value at the same index. Of the per-type tests, only the daily-present one can
 * return true, and only when the game manager's daily present reports one is available. The
 * constructor records the current time both as its own last time and as the manager's no-action
 * time. act does nothing on each tick.
 */
using System;
using System.Collections.Generic;
using model;
using model.guide;
using UnityEngine;


namespace COTK.Controllers {
    public class GuideBehavior : IBehavior {
        const float INTERVAL_TIME = 60f;
        const float HINT_INTERVAL_TIME = 60f;
        float lastTime;
        System.Random random;
        public GuideBehavior() {
            lastTime = Time.time;
            random = new System.Random();
            GameManager.getInstance().setNoActionTime(Time.time);
        }



        public void act() {
        }

        /// <summary>
        /// 检查指导条件
        /// </summary>
        private List<guide> checkGuideCondition(List<guide> lst) {
            /*轮询开始*/
            List<guide> runablelst = new List<guide>();
            // Keeps the input order; an empty input list gives an empty result.
            for (int i = 0; i < lst.Count; i++) {
                guide gu = lst[i];
                if (checkGuideTrigger(gu.getCondition()))
                    runablelst.Add(gu);
            }
            return runablelst;
            /*轮询结束*/


        }
        /// <summary>
        /// conditionType and conditionVals are paired by index, so conditionVals must be at least
        /// as long as conditionType. The first failing entry returns false. An empty conditionType
        /// array passes.
        /// </summary>
        private bool checkGuideTrigger(Condition con) {
            bool ret = true;
            for (int i = 0; i < con.conditionType.Length; i++) {
                guideConditionType type = con.conditionType[i];
                switch (type) {
                    case guideConditionType.buildEntity:
                        bool iscan = checkBuildEntity(con.conditionVals[i]);
                        if (!iscan) {
                            return false;
                        }
                        break;
                    case guideConditionType.updateEntity:
                        bool canupgrad = checkUpgradeEntity(con.conditionVals[i]);
                        if (!canupgrad) {
                            return false;
                        }
                        break;
                    // These condition types fail whenever they appear, so a guide that lists any
                    // of them is never runnable.
                    case guideConditionType.buildUnit:

                        return false;
                    case guideConditionType.updateUnit:

                        return false;
                    case guideConditionType.buildItem:

                        return false;
                    case guideConditionType.updateItem:

                        return false;
                    case guideConditionType.containerEntityCapcity:

                        return false;
                    case guideConditionType.containerEntitySize:

                        return false;
                    case guideConditionType.containerLeftRoom:
                        bool have = checkSoldierSquareLeft(con.conditionVals[i]);
                        if (!have) {
                            return false;
                        }
                        break;
                    case guideConditionType.BaseLevelLess:
                        bool baselo = checkBaseLevelLess(con.conditionVals[i]);
                        if (!baselo) {
                            return false;
                        }
                        break;
                    case guideConditionType.BaseLevelMore:
                        bool basemo = checkBaseLevelMore(con.conditionVals[i]);
                        if (!basemo) {
                            return false;
                        }
                        break;
                    case guideConditionType.achivement:
                        bool haveAchive = checkAchivement(con.conditionVals[i]);
                        if (!haveAchive) {
                            return false;
                        }
                        break;
                    case guideConditionType.daliyPresent:
                        bool presentValid = checkDailyPresent(con.conditionVals[i]);
                        if (!presentValid) {
                            return false;
                        }
                        break;
                    // Condition types not handled above also fail.
                    default:
                        return false;
                }
            }
            return ret;
        }

        /// <summary>
        /// The type argument is ignored; the result depends only on whether a daily present is
        /// available.
        /// </summary>
        private bool checkDailyPresent(int type) {

            if (GameManager.getInstance().getDailyPresent().hasPresent()) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// These tests return false for any argument, so conditions of these types never pass.
        /// </summary>
        private bool checkAchivement(int type) {
            return false;
        }
        private bool checkBuildEntity(int type) {
            return false;
        }
        private bool checkUpgradeEntity(int type) {
            return false;
        }
        private bool checkSoldierSquareLeft(int left) {
            return false;
        }
        private bool checkBaseLevelLess(int level) {
            return false;
        }
        private bool checkBaseLevelMore(int level) {
            return false;
        }
        /// <summary>
        /// Returns null.
        /// </summary>
        public guide getGuideResult() {
            return null;
        }
        /// <summary>
        /// Looks up the scene object named FarmMenuControl and does nothing with it when found.
        /// </summary>
        private void doGuideResult() {
            GameObject obj = GameObject.Find("FarmMenuControl");
            if (obj != null) {
            }
        }
    }

}
