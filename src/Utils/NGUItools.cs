/*
 * Extension and static helpers for NGUI objects: moving children into and out of a cache parent,
 * destroying children, hiding by depth, placing on screen anchors, tinting sprites, centring a
 * grid and filling in missing label fonts. Visibility is encoded in local z. ShowGameObject pushes
 * an object to z 30001 to hide it, and isGameObjectShow treats z of 30000 or more as hidden, so
 * the object stays active throughout.
 */
using UnityEngine;
using System.Collections;
using model;

namespace utils
{
    public static class NGUItools
    {
        
        //减少逻辑层频繁操作游戏节点的次数
        static public void freeCacheChildern(GameObject parent, GameObject cacheRoot)
        {
            if(parent != null && parent.transform.childCount > 0)
            {
                // Reparenting shrinks childCount, so child 0 is taken on each pass and i-- keeps
                // the loop going until no children are left; for example, each of three children
                // is moved as child 0. cacheRoot must not be null.
                for (int i = 0; i < parent.transform.childCount; i++)
                {
                    Transform child = parent.transform.GetChild(0);
                    child.parent = cacheRoot.transform;
                    child.transform.localPosition = Vector3.zero;
                    // Notifies NGUI that the moved child's parent changed, so its widgets refresh
                    // against the new parent.
                    NGUITools.MarkParentAsChanged(child.gameObject);
                    i--;
                }
            }
        }
        
        static public GameObject getCacheChild(GameObject cacheRoot, GameObject item)
        {
            if(cacheRoot.transform.childCount > 0)
            {
                // The cached child is returned still parented under cacheRoot. The caller must
                // reparent it, or the next call returns the same object.
                Transform child = cacheRoot.transform.GetChild(0);
                return child.gameObject;
            }
            else
            {
                // With an empty cache, a new unparented copy of item is created.
                GameObject newInstance = GameObject.Instantiate(item) as GameObject;
                return newInstance;
            }
        }
        
        static public void DestoryChildern(GameObject parent)
        {
            if(parent != null && parent.transform.childCount > 0)
            {
                // Destroy only takes effect later in the frame, so childCount stays steady while
                // indexing by i. DetachChildren then unparents the children at once, so the parent
                // reports no children straight away.
                for (int i = 0; i < parent.transform.childCount; i++)
                {
                    Transform child = parent.transform.GetChild(i);
                    GameObject.Destroy(child.gameObject);
                }
                parent.transform.DetachChildren();
            }
        }
        
        static public bool isGameObjectShow(this GameObject root)
        {
            if(root == null)
            {
                return false;
            }
            
            // Hidden objects sit at z 30001, beyond this threshold; any other depth, including
            // negative ones, counts as shown.
            if(root.transform.localPosition.z >= 30000f)
            {
                return false;
            }
            
            return true;
        }
        
        static public void ShowGameObject(this GameObject root, bool isShow, float z = 0)
        {
            if(root == null)
            {
                return;
            }
            if(isShow)
            {
                // Showing sets z to the given value, 0 by default, and keeps x and y.
                root.transform.localPosition = new Vector3(root.transform.localPosition.x, root.transform.localPosition.y, z);
            }
            else
            {
                root.transform.localPosition = new Vector3(root.transform.localPosition.x, root.transform.localPosition.y, 30001f);
            }
        }
        
        /// <summary>
        /// Moves root onto one of the nine anchor points of cam's view (ScreenPosition runs in row
        /// order from the top left), keeping its z.
        /// </summary>
        static public void ScreenPlacement(this GameObject root, ScreenPosition position, Camera cam)
        {
            int index = (int)position;
            // For example, index 5 gives viewport (1, 0.5), the right middle point, and index 7
            // gives (0.5, 0), the bottom centre.
            Vector3 viewportPoint = new Vector3((index % 3) * 0.5f, 1f - (index / 3) * 0.5f, 0f);
            Vector3 worldPoint = cam.ViewportToWorldPoint(viewportPoint);
            root.transform.position = new Vector3(worldPoint.x, worldPoint.y, root.transform.position.z);
        }

        /// <summary>
        /// 将sprite置灰
        /// </summary>
        static public void SpriteChangeToGrey(this GameObject root, bool includeChildren = false)
        {
            Color color = Color.black;
            // Passes black as the tint to SpriteChangeToColor.
            SpriteChangeToColor(root, color, includeChildren);
        }

        /// <summary>
        /// 将sprite变成特殊色彩
        /// </summary>
        static public void SpriteChangeToColor(this GameObject root, Color color, bool includeChildren = false)
        {
            UISprite uiSprite = root.GetComponent<UISprite>();
            if(uiSprite != null)
            {
                uiSprite.color = color;
                if(uiSprite != null)
                {
                    // Invalidate(false) marks the sprite for a rebuild so the new colour is drawn.
                    uiSprite.Invalidate(false);
                }
            }

            if(includeChildren)
            {
                // GetComponentsInChildren includes root's own sprite and skips inactive objects.
                // So root is tinted a second time here, and sprites under inactive children keep
                // their colour.
                UISprite[] uiSprites = root.GetComponentsInChildren<UISprite>();
                foreach(UISprite child in uiSprites) 
                {
                    child.color = color;
                    child.Invalidate(false);
                }
            }
        }
        
        /// <summary>
        /// 将英雄缩略列表居中显示
        /// </summary>
        static public void centerGridList(GameObject listObj, int count)
        {
            UIGrid uiGrid = listObj.GetComponent<UIGrid>();
            UIPanel uiPanel = listObj.GetComponent<UIPanel>();
            
            // width is the distance from the first cell's centre to the last, and shifting by half
            // of it centres the row on the parent's origin. For example, cellWidth 100 and count 5
            // give width 400 and local x -200.
            float width = (uiGrid.cellWidth) * (count - 1);
            float centerX = width/2;
            
            listObj.transform.localPosition = new Vector3(-centerX, 0, 0);

            Vector4 rect = uiPanel.clipRange;
            // The clip centre is set in the panel's own space at +centerX, which offsets the
            // -centerX shift so the window stays around the parent's origin, 10 units to the left.
            // Its width spans all cells plus 30; in the example this gives clipRange (190, y, 530,
            // w).
            uiPanel.clipRange = new Vector4(centerX - 10, rect.y,
                                                        uiGrid.cellWidth*(count) + 30, rect.w);
        }

        /// <summary>
        /// 更换一个游戏物体下所有的 label 字体
        /// </summary>
        /// <param name="root">根游戏物体，可以是叶子节点</param>
        /// <param name="newFont">要替换的字体</param>
        /// <param name="includeChildren">是否替换其子节点的字体</param>
        static public void reassignFont(GameObject root, UIFont newFont, bool includeChildren)
        {
            UILabel label = root.GetComponent<UILabel>();
            System.Collections.Generic.Queue<Transform> nodes = new System.Collections.Generic.Queue<Transform>();

            nodes.Enqueue(root.transform);
            // Walks root and every descendant breadth first. Only labels with no bitmap font get
            // newFont; labels that already have one keep it.
            while(nodes.Count > 0) {
                Transform tempTr = nodes.Dequeue();

                if(tempTr != null) {
                    UILabel tempLabel = tempTr.GetComponent<UILabel>();
                    if(tempLabel != null && tempLabel.bitmapFont == null) {
                        tempLabel.bitmapFont =  newFont;
                    }

                    for (int i = 0; i < tempTr.childCount; i++)
                    {
                        nodes.Enqueue(tempTr.GetChild(i));
                    }
                }
            }
        }
    }
}
