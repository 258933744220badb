/*
 * Builds an IntroductionManager from an XML document. Every step element under the root becomes a
 * Stepflow, and every action element inside it becomes a Step carrying condition groups, actions
 * and optional data fakers. The behaviour is written in compact attribute strings: ';' separates
 * items, ':' splits a numeric id from its parameters and ',' separates parameters, while
 * conditions also use '+' and '|'. Each numeric id is cast to an enum and sent through a switch to
 * a concrete class, and an unmatched id leaves null in the result. A missing required attribute or
 * non-numeric text throws out of CreateIntroductionManager, so one malformed entry stops the whole
 * build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using OBRONEX.IntroSystem;
using COTK.IntroImpl;

namespace COTK.Controllers.IntroImpl
{
    public class IntroductionManagerFactory
    {
        /// <summary>
        /// Names looked up in the XML: STEP and ACTION are child element names, ID is read from a
        /// step element, and the rest are attributes of an action element.
        /// </summary>
        static readonly string STEP = "step";
        static readonly string ACTION = "action";
        static readonly string CONDITIONS = "triggerCondition";
        static readonly string STEPS = "steps";
        static readonly string FAKER = "faker";
        static readonly string ISKEYSTEP = "isKeyStep";
        static readonly string ID = "id";
        static readonly string RESTORE_COUNT = "restore";

        /// <summary>
        /// The manager is created first because every Stepflow, and several actions, keep a
        /// reference to it. Step elements are taken as direct children of the root in document
        /// order, and each Stepflow is added only after all of its action steps are built.
        /// </summary>
        public static IntroductionManager CreateIntroductionManager(XmlDocument doc, AssetBundle bundle)
        {
            XmlElement rootNode = doc.DocumentElement;

            XmlNodeList stepNodeList = rootNode.SelectNodes(STEP);

            IntroductionManager introMgr = new IntroductionManager();
            foreach (XmlNode stepNode in stepNodeList)
            {
                // id is required: a missing attribute makes the indexer return null so .Value
                // throws, and non-numeric text makes int.Parse throw.
                int id = int.Parse(stepNode.Attributes[ID].Value);
                // 不存在mainStep的话,默认为false
                bool stepMain = false;
                if (stepNode.Attributes["mainStep"] != null)
                {
                    // Only the value 1 turns mainStep on; "0" or "2" leave it false.
                    stepMain = int.Parse(stepNode.Attributes["mainStep"].Value) == 1;
                }

                // Without a preid attribute, preStepID is int.MaxValue.
                int preID = Int32.MaxValue;
                if (stepNode.Attributes["preid"] != null)
                {
                    preID = int.Parse(stepNode.Attributes["preid"].Value);
                }

                bool needRecord = false;
                // The mere presence of needRecord sets it, whatever its value, so needRecord="0"
                // still yields true.
                if(stepNode.Attributes["needRecord"] != null)
                {
                    needRecord = true; 
                }

                OBRONEX.Framework.IntroSystem.Stepflow stepflow = new OBRONEX.Framework.IntroSystem.Stepflow(introMgr, stepMain, needRecord);

                XmlNodeList actionNodes = stepNode.SelectNodes(ACTION);
                foreach (XmlNode actionNode in actionNodes)
                {
                    // One Step per action element, all sharing the Stepflow of their step element.
                    Step s = new Step(stepflow);

                    // triggerCondition and steps are required on every action element. For
                    // example, "3:x,y|7:z+2:w" becomes two groups: [condition 3(x,y), condition
                    // 7(z)] and [condition 2(w)].
                    string conditions = actionNode.Attributes[CONDITIONS].Value;
                    List<ICondition[]> satisfies = CreateConditions(conditions);
                    s.SetConditions(satisfies);

                    IAction[] actions = CreateActions(actionNode.Attributes[STEPS].Value, introMgr, bundle);
                    // Actions are added in the order they appear in the steps string, including
                    // any null left by an unknown action id.
                    foreach (IAction action in actions)
                    {
                        s.AddAction(action);
                    }
					
                    stepflow.AddStep(s);
					
					if(actionNode.Attributes[FAKER] != null)
						s.SetDataFakers(CreateFakers(actionNode.Attributes[FAKER].Value, introMgr, bundle));
                    
                    // The presence of isKeyStep alone marks a key step; its value is never read.
                    if (actionNode.Attributes[ISKEYSTEP] != null)
                    {
                        s.IsKeyStep = true;
                    }

                    // These are written once per action element with the same values, so a step
                    // element without action elements leaves them unset here.
                    stepflow.mainStepID = id;

                    stepflow.preStepID = preID;

                    if (actionNode.Attributes[RESTORE_COUNT] != null)
                    {
                        // restore is optional but must be an integer when present.
                        int count = int.Parse(actionNode.Attributes[RESTORE_COUNT].Value);
                        s.fakerRestoreCount = count;
                    }
                }
                introMgr.AddStep(stepflow);
            }

            return introMgr;

        }

        /// <summary>
        /// Splits "id:p1,p2;id:p3" into one faker per ';' item; for example, "2:a;5:b,c" gives
        /// CreateFaker(2,["a"]) and CreateFaker(5,["b","c"]). An item without ':' throws
        /// IndexOutOfRangeException, and a trailing ';' leaves an empty item that int.Parse
        /// rejects.
        /// </summary>
        private static IDataFaker[] CreateFakers(string paramList, IntroductionManager introMgr, AssetBundle bundle)
        {
            string[] fakerList = paramList.Split((";").ToCharArray());
            IDataFaker[] fakers = new IDataFaker[fakerList.Length];
            int index = 0;
            foreach (string aFaker in fakerList)
            {
                string[] faker = aFaker.Split((":").ToCharArray());
                int fakerID = int.Parse(faker[0]);
                fakers[index] = CreateFaker(fakerID, bundle, faker[1].Split((",").ToCharArray()), introMgr);
                index++;
            }
            return fakers;
        }

        private static IDataFaker CreateFaker(int fakerID, AssetBundle bundle, string[] param, IntroductionManager introMgr)
        {
            // Each known faker takes only the first parameter and drops the rest; an unknown id
            // puts null into the fakers array.
            LogicFakeEnum fakeEnum = (LogicFakeEnum)fakerID;
            switch (fakeEnum)
            {
                case LogicFakeEnum.FAKE_HERO:
                    return new HeroDataFaker(bundle, param[0]);
                case LogicFakeEnum.FAKE_BATTLE:
                    return new BattleDataFaker(bundle, param[0]);
                case LogicFakeEnum.FAKE_ADD_HERO:
                    return new AddHeroFaker(bundle, param[0]);
                
                default:
                    return null;
            }

        }
        
        /// <summary>
        /// Same grammar as CreateFakers: "4:a,b;9:c" yields CreateAction(4,["a","b"]) then
        /// CreateAction(9,["c"]), so array order matches string order.
        /// </summary>
        private static IAction[] CreateActions(string actionList, IntroductionManager introMgr, AssetBundle bundle)
        {
            string[] actions = actionList.Split((";").ToCharArray());
            IAction[] acts = new IAction[actions.Length];
            int index = 0;
            foreach (string aAction in actions)
            {

                string[] action = aAction.Split((":").ToCharArray());
                int actionID = int.Parse(action[0]);
                acts[index] = CreateAction(actionID, action[1].Split((",").ToCharArray()), introMgr, bundle);
                index++;
            }
            return acts;
        }

        private static IAction CreateAction(int actionID, string[] actionParam, IntroductionManager introMgr, AssetBundle bundle)
        {
            // Split always returns at least one element, so actionParam is never empty, though it
            // may hold a single empty string when nothing follows ':'.
            ActionEnum actionEnum = (ActionEnum)actionID;
            switch (actionEnum)
            {
                case ActionEnum.FOCUS:
                    // FOCUS and FORCEFOCUS_WITHOUTSHIELD build the same FocusAction and differ
                    // only in the last argument, true here and false there.
                    return new FocusAction(ParseFocuspath(actionParam, 0, actionParam.Length), introMgr, true);
                case ActionEnum.LOADBATTLE:
                    return new FocusAndFakeAction(introMgr, new LoadBattleFakeLogic());
                case ActionEnum.INSERTANIME:
                    return new LoadAnime(ParseAnimeList(actionParam), introMgr);
                case ActionEnum.INSERTDIALOGS:
                    return new InsertDialog(bundle, actionParam[0]);
                case ActionEnum.LOADMAINSCENE:
                    return new LoadMainScene();
                case ActionEnum.NICKNAME:
                    return new NickNameAction();
                case ActionEnum.PASS_THROUGH:
                    return new PassThroughAction();
                case ActionEnum.HILIGHT_FOCUS:
                    // The first parameter is the circle flag and the rest is the path; for
                    // example, "1,A,B" gives isCircle true and a locator over "A","B" (offset 1,
                    // length 2).
                    return new MaskFocusAction(ParseFocuspath(actionParam, 1, actionParam.Length - 1), introMgr, int.Parse(actionParam[0]) == 1);
                case ActionEnum.HILIGHT_CANCEL:
                    return new CancelMaskAction();
                case ActionEnum.FURY_EDGE_HIDE:
                    bool delay = false;
                    // The delay flag is optional: "7:" gives [""], which is blank, so delay stays
                    // false, while "1" turns it on.
                    if (actionParam.Length >= 1 && actionParam[0].Trim().Length > 0)
                    {
                        delay = int.Parse(actionParam[0]) == 1;
                    }

                    return new HideFuryEdgeAction(delay);
                case ActionEnum.FURY_EDGE_RESTORE:
                    return new RestoreFuryEdgeAction();
                case ActionEnum.CLEAR_FORMATION:
                    return new ClearFormationAction(int.Parse(actionParam[0]), int.Parse(actionParam[1]));
                case ActionEnum.RETURN_TOMAIN:
                    return new ReturnToMainUIAction();
                case ActionEnum.FORCE_OPENRIGHTMENU:
                    return new ForceShowQuestAction();
                case ActionEnum.DRAG_TUTORIAL:
                    return new DragAction(actionParam);
                case ActionEnum.FOCUS_WITHOUTCLICK:
                    return new FocusWithoutClickAction(ParseFocuspath(actionParam, 0, actionParam.Length), introMgr);
                case ActionEnum.SKILL_BAR_SWITCHER:
                    return new SkillBarSwitchAction(int.Parse(actionParam[0]) == 1);
                case ActionEnum.CLEAR_LAST_POSITION:
                    return new ClearLastPosAction();
                case ActionEnum.LONG_PRESS_ACTION:
                    return new LongPressAction(ParseFocuspath(actionParam, 0, actionParam.Length), introMgr);
                case ActionEnum.BATTLE_PAUSE_RESTORE:
                    return new BattlePauseOrRestore(int.Parse(actionParam[0]) == 1);
                case ActionEnum.BOSS_DIALOG_ACTION:
                    return new ShowBossHeadAction(bundle, actionParam[0]);
                case ActionEnum.SET_NONE_FORMATION:
                    return new NoneFormationAction(int.Parse(actionParam[0]));
                case ActionEnum.SKIP_INTRO:
                    return new SkipIntroAction(int.Parse(actionParam[0]));
                case ActionEnum.NONFORCE_FOCUS:
                    return new NoneForceFocusAction(ParseFocuspath(actionParam, 0, actionParam.Length), introMgr);
                case ActionEnum.FORCEFOCUS_WITHOUTSHIELD:
                    return new FocusAction(ParseFocuspath(actionParam, 0, actionParam.Length), introMgr, false);
                case ActionEnum.DYNAMIC_FOCUS:
                    // Unlike the other focus kinds, this copies the parameters into a
                    // GuideTransformLocator.
                    return new DynamicFocusAction(ParseGuidePath(actionParam, 0, actionParam.Length), introMgr, false);
                	
                default:
                    return null;
            }
        }

        /// <summary>
        /// The caller has already split on ',', so each element normally has no comma and the inner
        /// loop runs once per element. An entry "name|x@2" packs to ["name","x","2"], and "name"
        /// alone packs to ["name","","0"].
        /// </summary>
        private static List<string[]> ParseAnimeList(string[] actionParamLsts)
        {
            List<string[]> animeList = new List<string[]>();
            foreach (string actionParameters in actionParamLsts)
            {
                string[] actionParams = actionParameters.Split(new char[]{','});
                foreach (string param in actionParams)
                {
                    string[] packedParam = new string[3];

                    // '@' is split before '|', so "a@1|b" packs to ["a","","1|b"]. With two '@'
                    // the third field falls back to "0" and only the text before the first '@' is
                    // kept.
                    string[] tmp1 = param.Split(new char[] { '@' });
                    if (tmp1.Length == 2)
                    {
                        packedParam[2] = tmp1[1];
                    }
                    else
                    {
                        packedParam[2] = "0";
                    }

                    string[] tmp2 = tmp1[0].Split(new char[] { '|' });
                    if (tmp2.Length == 2)
                    {
                        packedParam[1] = tmp2[1];
                    }
                    else
                    {
                        packedParam[1] = string.Empty;
                    }

                    packedParam[0] = tmp2[0];

                    animeList.Add(packedParam);
                }
            }
            
            return animeList;
        }

        /// <summary>
        /// (([condition0.0|condition1.1]+[condition1.0]))
        /// </summary>
        private static List<ICondition[]> CreateConditions(string conditions)
        {
            // '+' separates groups and '|' separates conditions within a group; each group becomes
            // one array in the returned list, in string order.
            string[] expresses = conditions.Split(new char[] { '+' });
            List<ICondition[]> tris = new List<ICondition[]>();
            foreach (string express in expresses)
            {
                string[] conditionParams = express.Split(new char[] { '|' });
                ICondition[] conds = new ICondition[conditionParams.Length];
                int index = 0;
                foreach (string aParam in conditionParams)
                {
                    string[] param = aParam.Split(new char[] { ':' });
                    int conditionID = int.Parse(param[0]);
                    conds[index] = CreateCondition(conditionID, param[1].Split(new char[] { ',' }));
                    index++;
                }
                tris.Add(conds);
            }
            return tris;
        }

        private static GuideTransformLocator ParseGuidePath(string[] focusPath, int offset, int len)
        {

            string[] path = new string[len];
            // Array.Copy throws ArgumentException when offset plus len runs past the end of the
            // parameter array.
            Array.Copy(focusPath, offset, path, 0, len);
            GuideTransformLocator pth = new GuideTransformLocator(path);
            return pth;
        }

        private static TransformLocator ParseFocuspath(string[] focusPath, int offset, int len)
        {

            // The array and range are handed to TransformLocator as they are, without being copied
            // here.
            TransformLocator pth = new TransformLocator(focusPath, offset, len);
            return pth;
        }
        
        /// <summary>
        /// Each condition type expects a fixed number of parameters: a list that is too short
        /// throws IndexOutOfRangeException, and an unknown id returns null.
        /// </summary>
        private static ICondition CreateCondition(int conditionID, string[] conditionParams)
        {
            ConditionEnum conditionEnum = (ConditionEnum)conditionID;
            switch (conditionEnum)
            {
                case ConditionEnum.SCENE_LEVEL:
                    bool equal = false;
                    // Exactly three parameters switch to equality, whatever the third one says:
                    // "Main,10,x" means level == 10, while "Main,10" means level >= 10.
                    if (conditionParams.Length == 3)
                    {
                        equal = true;
                    }
                    return new SceneLevelCondition(conditionParams[0], int.Parse(conditionParams[1]),equal);
                case ConditionEnum.SKILL_READY:
                    // The parameters are: scene, skill slot, removeChecker as "true"/"false", and
                    // a time period parsed with the invariant culture so "1.5" works under any
                    // locale. An optional fifth value of anything but 1 turns the pause off;
                    // without it the pause stays on.
                    bool pause = true;
                    if (conditionParams.Length > 4)
                    {
                        pause = int.Parse(conditionParams[4]) == 1;
                    }

                    return new SkillCondition(conditionParams[0], int.Parse(conditionParams[1])
                        , bool.Parse(conditionParams[2]), float.Parse(conditionParams[3], System.Globalization.CultureInfo.InvariantCulture)
                        , pause);
                case ConditionEnum.CAMPAIGN_LEVEL:
                    // char.Parse needs exactly one character, the comparator that
                    // LevelStateCondition checks.
                    return new LevelStateCondition(char.Parse(conditionParams[0])
                        , int.Parse(conditionParams[1]));
                case ConditionEnum.SCENE_CONDITION:
                    return new SceneCondition(int.Parse(conditionParams[0]));
                case ConditionEnum.HERO_COUNT:
                    return new HeroCountCondition(int.Parse(conditionParams[0]));
                case ConditionEnum.BOSS_COND:
                    return new BossCondition(int.Parse(conditionParams[0]));
                case ConditionEnum.ON_FORMATION:
                    return new FormationCondition(int.Parse(conditionParams[0]));
                case ConditionEnum.HERO_CANEQUIPT:
                    return new HeroCanEquiptCondition(conditionParams[0], int.Parse(conditionParams[1]));
                case ConditionEnum.HERO_CANEVOLVE:
                    return new HeroCanEvolveCondition(conditionParams[0], int.Parse(conditionParams[1]));
                case ConditionEnum.HERO_CANPROMOTE:
                    return new HeroCanPromoteCondition(conditionParams[0], int.Parse(conditionParams[1]));
                case ConditionEnum.QUEST_CANFORWARD:
                    return new HasSpecifiedQuestCondition(int.Parse(conditionParams[0]));
                case ConditionEnum.HAS_HERO:
                    return new HasHeroCondition(conditionParams[0]);
                case ConditionEnum.HAS_LEVELREWARD:
                    return new HasLevelRewardCondition();
                case ConditionEnum.CAN_HERO_EVOLVE:
                    return new CanHeroEvolveCondition(conditionParams[0]);
                case ConditionEnum.HAS_QUEST_TOCOMPLETE:
                    return new HasQuestToComplete(int.Parse(conditionParams[0]));
                case ConditionEnum.TUTORIAL_UNFINISHED:
                    return new TutorialUnFinished();   
                case ConditionEnum.HAS_NEWMAIL:
                    return new HasNewMailCondition();
                case ConditionEnum.HAS_NEWELITE:
                    return new HasNewEliteCondition(int.Parse(conditionParams[0]), int.Parse(conditionParams[1]));
                case ConditionEnum.LEVEL_LOWERTHAN:
                    return new LevelLowerThanCondition(int.Parse(conditionParams[0]));
                case ConditionEnum.FRAG_CANMERGE:
                    return new HasFragCanMergeCondition();
                case ConditionEnum.NO_NOTIFIERCONDITION:
                    return new NoNotifierCondition();
                default:
                    return null;
            }
        }


    }




}
