/*
 * Runs the cinematic skill show. An EVT_SKILLSHOW event carries a hero, a completion callback and
 * a skill name, and decides whether to stage a full show or just switch the hero into a
 * prepare-skill state. A full show pauses the battle and every unit renderer, hides hero bars,
 * shows a shared shadow, lifts the hero's render layer and pans the camera to it. When the pan
 * calls OnCamFocus, the hero is set to PREPARESKILL and given OnSkillPrepareOver, which undoes
 * everything. LISTENER_RUNNING stops shows from overlapping.
 */
using COTK.Models;
using efx;
using model;
using UnityEngine;
using utils;
using view.renderer;

namespace COTK.Controllers {
    public partial class SkillListener : IObservable<GameEvent>, IObserver<GameEvent> {
        private const string SHADOW_PATH = "bg/shadow";
        private const float SHADOW_DISTANCE = 2f;
        /// <summary>
        /// Static, so one shadow transform is loaded once and shared by every listener; shows only
        /// toggle its renderer.
        /// </summary>
        private static Transform shadow;
        private bool LISTENER_RUNNING;
        private Vector3 orgPos;
        /// <summary>
        /// The camera size and position are captured from the first event only and are not cleared
        /// here, so each show restores the camera pose seen at that first event.
        /// </summary>
        private float? orgOrthSize;
        private HeroUnitModel skillOwner;
        private System.Action onSkillShowOver;
        private string skillName;
        private Vector3? cameraOrgPos;
        private static readonly string SKILL_SOUND = "skill_open";

        public SkillListener() {
        }

        /// <summary>
        /// Undoes a show in roughly reverse order. It hides the shadow, clears the showtime flag,
        /// returns the hero layer to orgPos, restores the environment and all renderers, re-shows
        /// hero bars, pans the camera back, then clears the running flag and re-enables the skill
        /// bar.
        /// </summary>
        private void OnSkillPrepareOver(bool interrupt = false) {
            if (shadow != null) {
                shadow.renderer.enabled = false;
            }
            GameManager.getInstance().battleManager.IsSkillShowtime = false;
            if (skillOwner.getRenderLayer() != null) {
                skillOwner.getRenderLayer().localPosition = orgPos;
            }
            GameManager.getInstance().battleManager.battleEnvironment.Restore();
            var units = GameManager.getInstance().battleManager.GetActiveBattleUnit();
            foreach (var unit in units) {
                unit.getBattleUnitRenderer().restore();
                if (unit is HeroUnitModel) {
                    ((GeneralBattleHeroRenderer)unit.getBattleUnitRenderer()).PermitHeroBarVisible(true);
                }
            }
            // Both values are filled in update before any show starts, so they exist by the time
            // this runs.
            GameManager.getInstance().getEfxManager().addEffect(new CameraSmoothMoveBehavior(cameraOrgPos.Value, 0.2f, orgOrthSize.Value, null, true));
            LISTENER_RUNNING = false;
            GameManager.getInstance().battleManager.skillBar.SetEnable(true);
        }

        private void OnCamFocus() {
            // The skill owner is registered through AddRunOnPause and its renderer is restored,
            // making it the one unit not left visually paused.
            GameManager.getInstance().battleManager.battleEnvironment.AddRunOnPause(skillOwner.getController());
            skillOwner.getBattleUnitRenderer().restore();
            if (skillOwner.getController() is HeroController) {
                HeroController heroController = (HeroController)skillOwner.getController();
                // Handing over the callback lets the hero controller end the show when skill
                // preparation finishes.
                heroController.SetSkillPrepareOver(OnSkillPrepareOver);
            }
            skillOwner.setState(BattleUnitState.PREPARESKILL, false);
        }

        public void update(IObservable<GameEvent> notifier, GameEvent evt) {
            if (evt.getName() == EventConstants.EVT_SKILLSHOW) {
                HeroUnitModel hero = (HeroUnitModel)evt.getArgs()[0];
                System.Action onShowOver = (System.Action)evt.getArgs()[1];
                string name = (string)evt.getArgs()[2];
                Transform renderLayer = hero.getRenderLayer();
                // A callback-bearing event is dropped while a show is running or the environment
                // is not battling. Events without a callback always go on to set a prepare state.
                if (onShowOver != null) {
                    if (LISTENER_RUNNING || !GameManager.getInstance().battleManager.battleEnvironment.battling) {
                        return;
                    }
                }
                // During a running show, the first event's owner, callback and name are kept.
                if (!LISTENER_RUNNING) {
                    skillOwner = hero;
                    onSkillShowOver = onShowOver;
                    skillName = name;
                }
                if (!orgOrthSize.HasValue) {
                    orgOrthSize = Camera.main.orthographicSize;
                }
                if (!cameraOrgPos.HasValue) {
                    cameraOrgPos = Camera.main.transform.position;
                }
                // Only heroes on the attacker side with a render layer and a callback, outside
                // PvP, get the full show. Other callback events go straight to PREPARESKILL;
                // callback-less ones go to PREPARESKILL_WITHOUTEFX.
                if (renderLayer != null && hero.getGameSide() == GameSide.attacker && LocalCache.battleData.battleType != BattleMode.BATTLE_PVP && onShowOver != null) {
                    GameManager.getInstance().battleManager.skillBar.SetEnable(false);
                    if (shadow == null) {
                        shadow = TransformUtil.getInstance().loadTransform(SHADOW_PATH);
                        shadow.position = new Vector3(0f, 4f, -2f);
                        shadow.rotation = Quaternion.Euler(new Vector3(300f, 0f, 0f));
                    }
                    shadow.renderer.enabled = true;
                    GameManager.getInstance().battleManager.battleEnvironment.Pause(false);
                    var units = GameManager.getInstance().battleManager.GetActiveBattleUnit();
                    foreach (var unit in units) {
                        unit.getBattleUnitRenderer().pause();
                        if (unit is HeroUnitModel) {
                            ((GeneralBattleHeroRenderer)unit.getBattleUnitRenderer()).PermitHeroBarVisible(false);
                        }
                    }
                    // The local position is saved before the lift so OnSkillPrepareOver can put it
                    // back.
                    orgPos = hero.getRenderLayer().localPosition;
                    hero.getRenderLayer().localPosition += new Vector3(0f, 4f, -6.8f);
                    Vector3 camPos = Camera.main.camera.transform.position;
                    Debug.Log("enter skill show: " + Time.time);
                    // Set before the camera pan starts, so events arriving during the pan are
                    // dropped by the check above.
                    LISTENER_RUNNING = true;
                    GameManager.getInstance().battleManager.IsSkillShowtime = true;
                    // The camera effect targets the hero's lifted world position and receives
                    // OnCamFocus as its callback, which continues the show.
                    CameraSmoothMoveBehavior focus = new CameraSmoothMoveBehavior(hero.getRenderLayer().position, 0.18f, 1.2f, OnCamFocus, false);
                    GameManager.getInstance().getEfxManager().addEffect(focus);
                    GameManager.getInstance().battleManager.GetUIArena().ShowSkillName(name);
                } else if (onShowOver != null) {
                    hero.setState(BattleUnitState.PREPARESKILL, false);
                } else {
                    hero.setState(BattleUnitState.PREPARESKILL_WITHOUTEFX, false);
                }
            }
        }
    }
}
