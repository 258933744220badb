/*
 * Condition that matches once a battle skill is ready. On the first match for its scene it
 * attaches a ContinousChecker to the main camera and starts a timer. While loaded level 3 is
 * active, it reads the skill bar's cooldown flags and matches when the chosen slot (or any slot,
 * with -1) is enabled and the time period has passed. On matching it can pause the battle and then
 * latches, so later calls return false; onConditionOver can remove the checker.
 */
using OBRONEX.IntroSystem;
using UnityEngine;
using CYMEZO.UIData;

namespace COTK.IntroImpl
{
    public class SkillCondition : ICondition
    {
        bool skillTriggered;
        /// <summary>
        /// Set on the first scene match, so the checker setup and startTime happen only once.
        /// </summary>
        bool ComponentAdded = false;

        string sceneName;

        SkillBar skillBar;

        bool removeChecker = false;

        /// <summary>
        /// A value of -1 accepts any enabled slot.
        /// </summary>
        private int _skillID = -1;

        float _timePeriod = 0f;

        float startTime = 0f;

        bool _pauseBattle = false;

        public SkillCondition(string sceneName
            , int skillID = -1, bool removeChecker = false,float timePeriod = 0,bool pauseBattle = true)
        {
            this.sceneName = sceneName;
            this.removeChecker = removeChecker;
            _skillID = skillID;
            _timePeriod = timePeriod;
            _pauseBattle = pauseBattle;
        }



        public bool match(int step,string UIID)
        {


            if (ComponentAdded == false)
            {
                if (string.IsNullOrEmpty(sceneName) || sceneName.Equals(UIID))
                {
                    ComponentAdded = true;
                    // The checker is added only when the camera lacks one, and only a checker
                    // created here gets the scene name.
                    if (Camera.main.gameObject.GetComponent<ContinousChecker>() == null)
                    {
                        Camera.main.gameObject.AddComponent<ContinousChecker>();
                        ContinousChecker cc = Camera.main.gameObject.GetComponent<ContinousChecker>();
                        cc.SetSceneName(sceneName);


                    }
                    // The timer starts at the first scene match, even when a checker was already
                    // present.
                    startTime = Time.time;
                }

            }

            //不能用UIID来做判断，那是UI对应的controller
            if (Application.loadedLevel == 3 && skillTriggered == false)
            {
                if (string.IsNullOrEmpty(sceneName) || sceneName.Equals(UIID))
                {
                    if(skillBar == null)
                    {
                        ArenaIniter ai = Camera.main.GetComponent<ArenaIniter>();
                        // Cached after the first lookup; ArenaIniter must be on the main camera
                        // here, since ai is dereferenced.
                        skillBar = ai.skillBar; 
                    
                    }
                    if (skillBar != null)
                    {
                        bool[] enables = skillBar.GetCDEnable();
                        for (int i = 0; i < enables.Length; i++)
                        {
                            if (enables[i])
                            {
                                if (_skillID == i || _skillID == -1)
                                {
                                    // Example: with timePeriod 1.5 and startTime 10, Time.time
                                    // must exceed 11.5, and an earlier enabled slot keeps
                                    // returning false until then.
                                    if (Time.time - startTime > _timePeriod)
                                    {
                                        if(_pauseBattle)
                                        {
                                            model.GameManager.getInstance().battleManager.battleEnvironment.Pause(false);
                                        }
                                        // Latches the match, so every later call falls through to
                                        // false.
                                        skillTriggered = true;
                                        return true;
                                    }

                                }
                            }


                        }
                    }
                }
            }
            return false;
        }

        public void onConditionOver()
        {

            if (removeChecker)
            {

                // Requires a ContinousChecker on the main camera when removeChecker is true; it is
                // disabled first because Destroy only takes effect at the end of the frame.
                Camera.main.gameObject.GetComponent<ContinousChecker>().enabled = false;
                UnityEngine.Object.Destroy(Camera.main.gameObject.GetComponent<ContinousChecker>());
            }
        }
    }
}
