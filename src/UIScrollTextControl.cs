/*
 * Toggles a panel between pulled and pushed states, using the sprite name as the record of the
 * current state; a click plays the matching tween, and PullDone or PushDone swap the sprite when
 * called.
 */
using System;
using UnityEngine;

public class UIScrollTextControl : MonoBehaviour
{
    public string SpritePull;
    public string SpritePush;
    public TweenPosition TweenPull;
    public TweenPosition TweenPush;
    private bool isMoving;

    public UIScrollTextControl()
    {
    }

    public void onPullPushClick()
    {
        // Clicks while either tween is still running are ignored, so a second click cannot restart
        // a tween mid-move.
        if (!TweenPull.enabled && !TweenPush.enabled)
        {
            string spriteName = base.GetComponent<UISprite>().spriteName;
            // Showing SpritePull means the panel is closed, so the pull tween plays; any other
            // sprite name plays the push tween.
            if (spriteName.Equals(this.SpritePull))
            {
                TweenPull.ResetToBeginning();
                TweenPull.Play();
            }
            else
            {
                TweenPush.ResetToBeginning();
                TweenPush.Play();
            }
            this.isMoving = true;
        }
    }

    public bool isOpened()
    {
        string spriteName = base.GetComponent<UISprite>().spriteName;
        if (spriteName.Equals(this.SpritePull))
        {
            return false;
        }
        return true;
    }

    public void PullDone()
    {
        base.GetComponent<UISprite>().spriteName = this.SpritePush;
        this.isMoving = false;
    }

    public void PushDone()
    {
        base.GetComponent<UISprite>().spriteName = this.SpritePull;
        this.isMoving = false;
    }
}
