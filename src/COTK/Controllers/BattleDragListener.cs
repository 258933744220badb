/*
 * Turns presses on the battle background into camera panning, a long-press event and a click
 * event. onDown records where the press started and stops any DragInertia still sliding the
 * camera. Each updateMouse call while the finger is down moves the camera by the world-space step
 * between the previous and current screen points, and remembers that step in dragSpeed. A press
 * held longer than 0.3 seconds within 20 pixels of its start dispatches EVT_PUTSOLDIER once, while
 * moving further sets draging. Releasing, through onRelease or an EVT_RELEASECLICK event, hands
 * dragSpeed to a new DragInertia, and onRelease also dispatches EVT_CLICK when no drag happened.
 */
using System.Collections.Generic;
using model;
using animation;
using efx;
using UnityEngine;
using utils;

namespace COTK.Controllers
{
    public class BattleDragListener : IMouseListener
    {
        /// <summary>
        /// Seconds a press must stay in place before updateMouse dispatches EVT_PUTSOLDIER.
        /// </summary>
        readonly float TOUCHTIME = 0.3f;
        readonly float TOUCHLONGTIME = 1.0f;
        private bool isSelected;
        /// <summary>
        /// Screen point of the previous updateMouse call; the camera moves by the world distance
        /// from here to the current point.
        /// </summary>
        private Vector2 mark;
        /// <summary>
        /// Hit point of the press; updateMouse ignores hits whose height differs from it by 0.1 or
        /// more.
        /// </summary>
        private Vector3 layerMark;// 视图层面记录
        /// <summary>
        /// Camera step of the latest drag frame, used as the starting velocity of the DragInertia
        /// created on release.
        /// </summary>
        private Vector3 dragSpeed;
        /// <summary>
        /// Time of the press; set to float.MaxValue once the long press has fired, so the
        /// elapsed-time test fails for the rest of that press.
        /// </summary>
        private float lastTime;

        /// <summary>
        /// Screen point where the press began, kept fixed to measure how far the finger has
        /// wandered while mark moves every frame.
        /// </summary>
        private Vector2 touchPos;
        /// <summary>
        /// Set once the finger leaves the 20-pixel box around touchPos; it blocks both the
        /// long-press event and the click on release, and onDown clears it.
        /// </summary>
        private bool draging = false;
        private List<RaycastHit> touchHit;

        public BattleDragListener()
        {
            this.isSelected = false;
            this.lastTime = Time.time;
            this.draging = false;
            touchHit = new List<RaycastHit>();
        }

        /// <summary>
        /// An external EVT_RELEASECLICK ends the press with inertia like onRelease, but dispatches
        /// no click and leaves draging as it is.
        /// </summary>
        public void onGameEvent(model.GameEvent evt)
        {
            if (evt.getName().Equals(EventConstants.EVT_RELEASECLICK) == true)
            {
                this.isSelected = false;
                // 惯性效果
                GameManager.getInstance().getEfxManager().addEffect(new DragInertia(this.dragSpeed, 2.5f * this.dragSpeed.magnitude));
                this.dragSpeed = Vector3.zero;
            }
        }

        public bool isTarget(Transform tran)
        {
            return tran.name.Equals(GameConstants.GAME_BG);
        }

        /// <summary>
        /// With a hits array the listener is active only during a press; a null array always counts
        /// as active.
        /// </summary>
        public bool isActive(RaycastHit[] hits)
        {
            if (hits != null)
            {
                return this.isSelected;
            }
            return true;
        }

        /// <summary>
        /// 拖曳自身
        /// </summary>
        /// <param name="clickPos"></param>
        /// <param name="hitPos"></param>
        public bool updateMouse(Vector2 clickPos, Vector3 hitPos)
        {
            if (this.isSelected == true)
            {
                // Moves outside the layer of the original hit (a height change of 0.1 or more) are
                // not handled and return false.
                if (Mathf.Abs((hitPos - this.layerMark).y) < 0.1f) // 层偏移量
                {
                    // When isTouched is false the finger has lifted, so the press is finished
                    // through onRelease.
                    if (GameManager.getInstance().getDevice().isTouched() == true)// 移动状态
                    {
                        // 才去拖曳屏幕对象
                        Vector3 oldPos = Camera.main.ScreenToWorldPoint(new Vector3(clickPos.x, clickPos.y, 0));
                        Vector3 offset = Camera.main.ScreenToWorldPoint(new Vector3(this.mark.x, this.mark.y, 0));
                        // The step is the difference of two world points; a finger moving from
                        // world x 3 to x 5 gives (2,0,0), which LeftMouseDrag then negates.
                        this.LeftMouseDrag(oldPos - offset);

                        // Updated after the move so the next frame measures only its own step.
                        this.mark = clickPos; // 重置标志位
                        // 拖曳优先状态
                        if (Mathf.Abs(touchPos.x - mark.x) < 20 && Mathf.Abs(touchPos.y - mark.y) < 20 )
                        {
                            // tile超时退出
                            if (Time.time - lastTime > this.TOUCHTIME && !draging)
                            {
                                // Makes Time.time - lastTime negative, so the event fires once per
                                // press; without it EVT_PUTSOLDIER would repeat every frame after
                                // the threshold.
                                this.lastTime = float.MaxValue;
                                Ray ray = Camera.mainCamera.ScreenPointToRay(new Vector3(clickPos.x, clickPos.y, 0));
                                RaycastHit[] hits = Physics.RaycastAll(ray);
                                if (hits != null)
                                {
                                    GlobalListener listener = Camera.main.GetComponent<GlobalListener>();
                                    GameEvent evt = new GameEvent(EventConstants.EVT_PUTSOLDIER);
                                    // Sent through the GlobalListener on the main camera; the ray
                                    // hits are not attached to the event.
                                    listener.dispatch(evt);
                                }
                            }
                        }
                        else
                        {
                            // Example: with touchPos (100,100) and mark (125,100), 25 is not below
                            // 20, so the press becomes a drag.
                            this.draging = true;
                        }
                    }
                    else// 没移动，按下过渡状态
                    {
                        this.onRelease(clickPos, hitPos);
                    }
                    return true;
                }
                
            }
            return false;
        }
        /// <summary>
        /// 触屏释放
        /// </summary>
        /// <param name="clickPos"></param>
        /// <param name="hitPos"></param>
        public void onRelease(Vector2 clickPos, Vector3 hitPos)
        {
            // Nothing happens unless a press is in progress, so a release after updateMouse has
            // already released is ignored.
            if (this.isSelected)
            {
                this.isSelected = false;

                // 惯性效果
                GameManager.getInstance().getEfxManager().addEffect(new DragInertia(this.dragSpeed, 2.5f * this.dragSpeed.magnitude));
                // Cleared after the effect receives its copy (Vector3 is a value type), so a press
                // with no drag frames starts a zero-speed inertia.
                this.dragSpeed = Vector3.zero;
                if (!draging)
                {
                    GlobalListener listener = Camera.main.GetComponent<GlobalListener>();
                    GameEvent evt = new GameEvent(EventConstants.EVT_CLICK);
                    if (touchHit.Count > 0)
                    {
                        // Only the first stored hit goes with the click; with none, the event
                        // carries no arguments.
                        evt.addArgs(touchHit[0]);
                    }
                    listener.dispatch(evt);
                }
            }
        }

        /// <summary>
        /// 触屏按下　
        /// </summary>
        /// <param name="clickPos"></param>
        /// <param name="hitPos"></param>
        public void onDown(Vector2 clickPos, Vector3 hitPos)
        {
            if (!this.isSelected)
            {
                this.lastTime = Time.time;
                this.isSelected = true;
                this.mark = clickPos; // 标注点
                this.layerMark = hitPos;// 记录
                this.touchPos = clickPos;

                IGameEfx[] efxs = GameManager.getInstance().getEfxManager().getEffects();
                // Inertia left from an earlier fling is removed so the camera stops under the
                // finger.
                foreach (IGameEfx gameEfx in efxs)
                {
                    // 惯性结束
                    if (gameEfx is DragInertia == true)
                    {
                        GameManager.getInstance().getEfxManager().removeEfx(gameEfx);
                    }
                }

                GameObject rayPlane = GameObject.Find(GameConstants.PLANE_MGR);

                Ray ray = Camera.mainCamera.ScreenPointToRay(new Vector3(clickPos.x, clickPos.y, 0));
                RaycastHit[] hits = Physics.RaycastAll(ray);
                touchHit.Clear();
                if (hits != null)
                {
                    foreach (RaycastHit hit in hits)
                    {
                    }
                }
            }

            // Reset on every down, even when a press is already in progress.
            this.draging = false; 
        }

        /// <summary>
        /// 左键拖拽
        /// </summary>
        /// <param name="direction"></param>
        private void LeftMouseDrag(Vector3 direction)
        {
            
            IDevice device = GameManager.getInstance().getDevice();
            // The camera moves opposite to the finger's world delta.
            direction = -direction;

            // 只允许平面上的滑动

            Vector3 cover = Vector3.Project(direction, Camera.main.transform.forward);
            // Removes the part along the camera's forward axis so the camera slides only in its
            // view plane; with forward (0,0,1), a direction of (-2,0,-3) becomes (-2,0,0).
            direction -= cover;

            this.dragSpeed = direction;

            Vector3 currentPos = Camera.main.camera.transform.position + direction;
            Vector3 oldPos = Camera.main.camera.transform.position;
          
            // CameraMoveUtils carries out the move from the current position with the planar step.
            CameraMoveUtils.adjustCameraPos(oldPos, direction, false);
        }
    }
}
