/*
 * Star row animation: SetStarNum turns on the first num star objects and records them, and Show
 * then pops those stars in one after another with a scale tween, calling an optional callback
 * after the last has started. The sequence runs through repeated Invoke calls on Next, which reads
 * and advances windex. FadeAndShow separately makes one star blink with a ping-pong alpha tween or
 * stops it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIHeroStars : MonoBehaviour 
{

    /// <summary>
    /// Added to OUT_DURATION to give the delay between stars: 0.2 + (-0.02) = 0.18 s, so each star
    /// starts just before the previous tween ends.
    /// </summary>
    private static readonly float IN_DURATION = -0.02f;
    private static readonly float OUT_DURATION = 0.2f;
    private static readonly float FADE_DURATION = 0.5f;
    public GameObject[] starObjs;
    public GameObject[] starEmptyObjs;

    private List<GameObject> showObjs = null;
    private Action showOverCallBack;
    private bool waitShow = false;
    private int windex = 0;

    private bool isPlaying = false;

    void Start()
    {

    }

    /// <summary>
    /// Must run before Show; until then showObjs is null and Show does nothing.
    /// </summary>
    public void SetStarNum(int num) 
    {
        showObjs = new List<GameObject>();

        for (int i = 0; i < starObjs.Length; i++)
        {
            if (i < num)
            {
                starObjs[i].SetActive(true);
                showObjs.Add(starObjs[i]);
            }
            else 
            {
                starObjs[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// When visible, a TweenAlpha is reused or added and ping-pongs alpha between 1 and 0 every 0.5
    /// s until removed; hiding destroys that tween and sets the sprite colour to white, restoring
    /// full alpha, so the star must carry a UISprite. index must be inside starObjs.
    /// </summary>
    public void FadeAndShow(int index, bool visible = true)
    {
        if (visible)
        {
            starObjs[index].SetActive(true);
            TweenAlpha tweenAlpha = starObjs[index].GetComponent<TweenAlpha>();
            if (tweenAlpha == null)
            {
                tweenAlpha = starObjs[index].AddComponent<TweenAlpha>();
            }
            tweenAlpha.from = 1;
            tweenAlpha.to = 0;
            tweenAlpha.duration = FADE_DURATION;
            tweenAlpha.method = UITweener.Method.EaseIn;
            tweenAlpha.style = UITweener.Style.PingPong;
            tweenAlpha.ResetToBeginning();
            tweenAlpha.Play();
        }
        else
        {
            TweenAlpha tweenAlpha = starObjs[index].GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                GameObject.Destroy(tweenAlpha);
            }
            UISprite sprite = starObjs[index].GetComponent<UISprite>();
            sprite.color = Color.white;
        }
    }

    /// <summary>
    /// Each recorded star is scaled to zero first so it stays invisible until its own tween runs;
    /// the first Next fires after 0.1 s.
    /// </summary>
    public void Show(Action callBack = null) 
    {
        if (showObjs != null)
        {
            foreach (GameObject go in showObjs)
            {
                go.transform.localScale = Vector3.zero;
            }
            showOverCallBack = callBack;
            windex = 0;
            isPlaying = true;
            // Invoke finds Next by its name string, so renaming Next would stop the sequence
            // without any compile error.
            Invoke("Next", 0.1f);
        }
    }

    private void Next()
    {
        if (showObjs != null && showObjs.Count > windex)
        {
            GameObject go = showObjs[windex];
            // Each step adds a new TweenScale that shrinks the star from 5.5x to 1x over
            // OUT_DURATION, then schedules the following star.
            TweenScale tweenScale = go.AddComponent<TweenScale>();
            tweenScale.from = Vector3.one * 5.5f;
            tweenScale.to = Vector3.one;
            tweenScale.duration = OUT_DURATION;
            tweenScale.method = UITweener.Method.EaseIn;
            tweenScale.ResetToBeginning();
            tweenScale.Play();
            windex++;
            Invoke("Next", OUT_DURATION + IN_DURATION);
        }
        else 
        {
            // Reached once windex passes the last recorded star, at once if SetStarNum chose none.
            isPlaying = false;
            if (showOverCallBack != null)
            {
                showOverCallBack();
            }
        }
    }

    void Update()
    {

    }
}
