// Stand-in for NGUI: the widgets (UIRect, UIWidget, UILabel, UISprite, UIPanel) and what they show (UIAtlas, UISpriteData, UIFont, NGUIText). Values are held and read back; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Anything NGUI lays out on screen: a widget or a panel.
/// </summary>
public class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; }

    /// <summary>
    /// Asks for the geometry to be built again. Nothing is drawn here, so there is none to build.
    /// </summary>
    public virtual void Invalidate(bool includeChildren)
    {
    }
}

/// <summary>
/// Names a draw call's render queue; widgets have none, since nothing is drawn.
/// </summary>
public class UIDrawCall
{
    public int renderQueue;
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public int depth;
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public Pivot pivot = Pivot.Center;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>
    /// No geometry is built, so a widget never has a draw call.
    /// </summary>
    public UIDrawCall drawCall
    {
        get { return null; }
    }

    /// <summary>
    /// The corners in world space: bottom-left, top-left, top-right, bottom-right, from the size,
    /// the pivot and the transform.
    /// </summary>
    public Vector3[] worldCorners
    {
        get
        {
            float left = -PivotX() * width;
            float bottom = -PivotY() * height;
            float right = left + width;
            float top = bottom + height;
            Transform t = transform;
            return new Vector3[] {
                t.TransformPoint(new Vector3(left, bottom, 0f)),
                t.TransformPoint(new Vector3(left, top, 0f)),
                t.TransformPoint(new Vector3(right, top, 0f)),
                t.TransformPoint(new Vector3(right, bottom, 0f)),
            };
        }
    }

    float PivotX()
    {
        switch (pivot)
        {
            case Pivot.TopLeft:
            case Pivot.Left:
            case Pivot.BottomLeft:
                return 0f;
            case Pivot.TopRight:
            case Pivot.Right:
            case Pivot.BottomRight:
                return 1f;
            default:
                return 0.5f;
        }
    }

    float PivotY()
    {
        switch (pivot)
        {
            case Pivot.BottomLeft:
            case Pivot.Bottom:
            case Pivot.BottomRight:
                return 0f;
            case Pivot.TopLeft:
            case Pivot.Top:
            case Pivot.TopRight:
                return 1f;
            default:
                return 0.5f;
        }
    }

    public void MarkAsChanged()
    {
        Invalidate(false);
    }

    public void SetDirty()
    {
        Invalidate(false);
    }
}

public class NGUIText
{
    public enum Alignment
    {
        Left,
        Center,
    }
}

public class UIFont : MonoBehaviour
{
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = string.Empty;

    /// <summary>
    /// A property, as in NGUI (null is empty): what the keyboard types into an input lands here.
    /// </summary>
    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }
    public UIFont bitmapFont { get; set; }
    public NGUIText.Alignment alignment = NGUIText.Alignment.Left;
    public int maxLineCount;
    public int spacingX;
}

public class UISpriteData
{
    public string name;
    public int x;
    public int y;
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    /// <summary>
    /// The sprite of that name, or null.
    /// </summary>
    public UISpriteData GetSprite(string name)
    {
        foreach (UISpriteData data in spriteList)
        {
            if (data != null && data.name == name)
            {
                return data;
            }
        }
        return null;
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = string.Empty;
    public float fillAmount = 1f;

    public Material material
    {
        get { return atlas != null ? atlas.spriteMaterial : null; }
    }

    public Texture mainTexture
    {
        get { return material != null ? material.mainTexture : null; }
    }

    /// <summary>
    /// Shows the given sprite of the atlas.
    /// </summary>
    public void SetAtlasSprite(UISpriteData data)
    {
        spriteName = data != null ? data.name : null;
    }
}

public class UIPanel : UIRect
{
    public int depth;
    /// <summary>
    /// The clipped area: centre x, y and size z, w.
    /// </summary>
    public Vector4 clipRange;
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public float width
    {
        get { return clipRange.z; }
    }

    public float height
    {
        get { return clipRange.w; }
    }

    /// <summary>
    /// Maps a world position into the panel's own space.
    /// </summary>
    public Matrix4x4 worldToLocal
    {
        get { return transform.worldToLocalMatrix; }
    }

    /// <summary>
    /// Rebuilds the widgets under the panel; as nothing is drawn, this is asking them to invalidate.
    /// </summary>
    public void Refresh()
    {
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
        {
            widget.Invalidate(false);
        }
    }

    public void RebuildAllDrawCalls()
    {
        Refresh();
    }
}
