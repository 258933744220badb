/*
 * Pans the camera while the background is dragged and turns short taps into click events. onDown
 * stores the press point, time and hit height, cancels running DragInertia effects and has
 * CameraMoveUtils recalculate its rect. updateMouse then moves the camera each frame by the
 * clipped world-space step between the previous and current screen points. When the finger lifts,
 * onRelease starts a DragInertia from the last step. For a press shorter than 0.8 seconds that
 * ended within 10 pixels of its start, it also raycasts the release point and dispatches EVT_CLICK
 * with all hits, then EVT_CLICKENTITY with their transforms, highest first.
 */
using model;
using animation;
using efx;
using UnityEngine;
using utils;

namespace COTK.Controllers
{
    public class DragListener : IMouseListener
    {
        /// <summary>
        /// Used in updateMouse as the largest height difference between the current hit and the
        /// press hit that still counts as a drag.
        /// </summary>
        protected const float MAX_SPEED = 0.1f;

        /// <summary>
        /// A press released within 0.8 seconds, and within 10 pixels of where it began, counts as a
        /// tap.
        /// </summary>
        readonly float TOUCHTIME = 0.8f;
        readonly float TOUCHLONGTIME = 1.0f;
        private bool isSelected;
        private Vector2 mark;
        private Vector3 layerMark;// 视图层面记录
        /// <summary>
        /// Last clipped, planar camera step; it becomes the starting velocity of the inertia on
        /// release.
        /// </summary>
        private Vector3 dragSpeed;
        /// <summary>
        /// Time of the press, compared against TOUCHTIME in onRelease.
        /// </summary>
        private float lastTime;

        /// <summary>
        /// Start point of the press; onRelease measures the tap distance from it, while mark moves
        /// every frame.
        /// </summary>
        private Vector2 touchPos;

        public DragListener()
        {
            this.isSelected = false;
            this.lastTime = Time.time;
        }

        public void onGameEvent(model.GameEvent evt)
        {
            // An external EVT_RELEASECLICK ends the press with inertia but never produces a tap.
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
        /// A null hits array counts as active; otherwise the listener is active only while a press
        /// is held.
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
                // Hits more than MAX_SPEED above or below the press layer are not handled and
                // return false.
                if (Mathf.Abs((hitPos - this.layerMark).y) < MAX_SPEED) // 层偏移量
                {
                    // When the finger has lifted, the press is finished through onRelease.
                    if (GameManager.getInstance().getDevice().isTouched() == true)// 移动状态
                    {
                        // 才去拖曳屏幕对象
                        Vector3 oldPos = Camera.main.ScreenToWorldPoint(new Vector3(clickPos.x, clickPos.y, 0));
                        Vector3 offset = Camera.main.ScreenToWorldPoint(new Vector3(this.mark.x, this.mark.y, 0));
                        Vector3 speed = (oldPos - offset);

                        // CameraMoveUtils limits the step before it moves the camera or is stored
                        // in dragSpeed.
                        speed = CameraMoveUtils.cutSpeed(speed);

                        this.LeftMouseDrag(speed);

                        // Updated after the move so each frame uses only its own delta.
                        this.mark = clickPos; // 重置标志位

                        if (Mathf.Abs(touchPos.x - mark.x) < 1 && Mathf.Abs(touchPos.y - mark.y) < 1 )
                        {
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
            // Nothing happens unless a press is active, so the lifted-finger path in updateMouse
            // and a later release cannot both fire.
            if (this.isSelected)
            {
                this.isSelected = false;

                // 惯性效果
                GameManager.getInstance().getEfxManager().addEffect(new DragInertia(this.dragSpeed, 2.5f * this.dragSpeed.magnitude));
                // Reset after the effect has received its value copy.
                this.dragSpeed = Vector3.zero;

                // Example: a press at t=5.0 on (100,200) released at t=5.5 on (105,195) gives 0.5
                // < 0.8 and offsets of 5, so it is a tap; a release at (115,200) is not.
                if (Time.time - this.lastTime < TOUCHTIME &&
                Mathf.Abs(this.touchPos.x - clickPos.x) < 10 &&
                Mathf.Abs(this.touchPos.y - clickPos.y) < 10)// 触摸行为
                {
                    Ray ray = Camera.mainCamera.ScreenPointToRay(new Vector3(clickPos.x, clickPos.y, 0));
                    RaycastHit[] hits = Physics.RaycastAll(ray);
                    if (hits != null)
                    {
                        // A swap sort that puts hits in descending transform.position.y; heights
                        // 1,3,2 become 3,1,2 after the first pass and 3,2,1 after the second.
                        for (int i = 0; i < hits.Length; i++)
                        {
                            for (int j = i; j < hits.Length; j++)
                            {
                                if (hits[i].transform.position.y < hits[j].transform.position.y)
                                {
                                    RaycastHit tmp = hits[i];
                                    hits[i] = hits[j];
                                    hits[j] = tmp;
                                }
                            }
                        }

                        // An empty hit array dispatches nothing.
                        if (hits != null && hits.Length > 0)
                        {
                            // 派发点击事件
                            GlobalListener listener = Camera.main.GetComponent<GlobalListener>();
                            GameEvent evt = new GameEvent(EventConstants.EVT_CLICK);

                            GameObject rayPlane = GameObject.Find(GameConstants.PLANE_MGR);

                            // EVT_CLICK carries the whole sorted array as a single argument.
                            evt.addArgs(hits);
                            listener.dispatch(evt);


                            // A second event lists each hit's transform as a separate argument in
                            // the same order; hits without a transform are skipped.
                            evt = new GameEvent(EventConstants.EVT_CLICKENTITY);

                            foreach (RaycastHit hit in hits)
                            {
                                if (hit.transform != null)
                                {
                                    evt.addArgs(hit.transform);
                                }
                            }

                            listener.dispatch(evt);
                        }
                    }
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

                // Inertia from an earlier fling is removed so the camera halts under the finger.
                IGameEfx[] efxs = GameManager.getInstance().getEfxManager().getEffects();
                foreach (IGameEfx gameEfx in efxs)
                {
                    // 惯性结束
                    if (gameEfx is DragInertia == true)
                    {
                        GameManager.getInstance().getEfxManager().removeEfx(gameEfx);
                    }
                }

                // 更新区域
                CameraMoveUtils.recalculateRect();
            }
        }

        /// <summary>
        /// 左键拖拽
        /// </summary>
        /// <param name="direction"></param>
        private void LeftMouseDrag(Vector3 direction)
        {

            IDevice device = GameManager.getInstance().getDevice();
            // The camera moves against the finger delta.
            direction = -direction;

            // 只允许平面的滑动
            Vector3 cover = Vector3.Project(direction, Camera.main.transform.forward);
            // Drops the part along the camera's forward axis so the camera stays in its view
            // plane.
            direction -= cover;

            this.dragSpeed = direction;

            Vector3 currentPos = Camera.main.camera.transform.position + direction;
            Vector3 oldPos = Camera.main.camera.transform.position;

            // CameraMoveUtils applies the planar step from the current camera position.
            CameraMoveUtils.adjustCameraPos(oldPos, direction, false);
        }
    }
}
