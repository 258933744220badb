/*
 * Loads an atlas prefab from Resources at atlasPath and gives it to the UISprite on this object,
 * using index as the sprite name. It then fires onBgLoaded once, in the LateUpdate of a later
 * frame. InitAtlas records the frame it ran in, and LateUpdate clears that marker after calling
 * back.
 */
using UnityEngine;
using COTK.Models;
using System;
using COTK.Game;
using COTK.Scene;
using COTK.Managers;

[RequireComponent(typeof(UISprite))]
public class BackgroudMapping : MonoBehaviour
{

    /// <summary>
    /// Turned into the sprite name, so index 3 selects the sprite named "3" in the loaded atlas.
    /// </summary>
    public int index;
    public string atlasPath;
    public Action onBgLoaded;

    /// <summary>
    /// Frame in which InitAtlas last ran; -1 means no onBgLoaded call is pending.
    /// </summary>
    private int frameID = -1;

    // Use this for initialization
    void Start()
    {
        InitAtlas();
    }

    void OnEnable()
    {
        UISprite sprite = GetComponent<UISprite>();
        // Loads again only while the sprite has no atlas, so re-enabling after a successful load
        // does not clone the prefab again.
        if (sprite != null && sprite.atlas == null)
        {
            InitAtlas();
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
    }

    void InitAtlas()
    {
        // The as-cast gives null when the clone is not a GameObject; the sprite is then left
        // unchanged.
        GameObject ui = Instantiate(Resources.Load(atlasPath)) as GameObject;
        if (ui != null)
        {
            UIAtlas atlas = ui.GetComponent<UIAtlas>();
            UISprite sprite = GetComponent<UISprite>();
            sprite.atlas = atlas;
            sprite.spriteName = index.ToString();
        }
        // Set even when no atlas was assigned, so onBgLoaded still fires on a later frame.
        frameID = Time.frameCount;
    }

    public void LateUpdate()
    {
        // Strictly greater makes the callback wait for a later frame; a load in frame 100 fires in
        // the LateUpdate of frame 101.
        if(Time.frameCount > frameID && frameID != -1)
        {
            if (onBgLoaded != null)
            {
                onBgLoaded.Invoke();
            }
            frameID = -1;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
