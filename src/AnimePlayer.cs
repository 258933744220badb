/*
 * Shows a sequence of pictures by sliding the current canvas out and the next canvas in with
 * position tweens. SetNextAnime loads the next item into nextCanvas and starts the slide.
 * SwitchOver must be called once per finished tween; after the second call the next content moves
 * onto canvas and nextCanvas is reset. A timed wait then brings the highlight back, and TurnNext
 * hands control to the registered callback only while nothing is sliding or waiting.
 */
using UnityEngine;
using System;

public class AnimePlayer : MonoBehaviour
{
	public UISprite canvas;
	
	public UISprite nextCanvas;

	private Action turnNextAnime;
	
	public GameObject highligit;
	
	/// <summary>
	/// Local position that nextCanvas is put back to after each slide, so every slide starts from
	/// the same place.
	/// </summary>
	public Vector3 orgNextCanvasPos;
	
	private bool isScrolling = false;
	
	private bool isWating = false;
	
	/// <summary>
	/// True when the next item is one sprite from a loaded atlas, false when it is a whole
	/// instantiated object; SwitchOver uses it to choose how content moves to canvas.
	/// </summary>
	private bool isAtlas = false;
	
	private float waitBeginTime;
	
	private float waitTime;
	
	/// <summary>
	/// Last object instantiated by SetNextAnime; in object mode it is reparented from nextCanvas to
	/// canvas when the slide ends.
	/// </summary>
	private GameObject animObj;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Once waitTime seconds have passed since SwitchOver ended a slide, the wait ends and the
		// highlight returns, which also lets TurnNext and SwitchNext run again.
		if(isWating && waitBeginTime + waitTime < Time.time)
		{
			isWating = false;
			highligit.SetActive(true);
		}
	}
	
	/// <summary>
	/// Sets the next animation image or animation resource.
	/// </summary>
	public void SetNextAnime(string[] animList)
	{
		
		// Expects exactly three entries: resource path, sprite name (empty for a whole object) and
		// wait seconds; any other length is ignored. Example: {"anim/a", "", "1.5"} puts anim/a
		// under nextCanvas and waits 1.5 s after the slide.
		if(animList.Length == 3 && nextCanvas != null)
		{
			waitTime = float.Parse(animList[2]);
			animObj = Instantiate(Resources.Load(animList[0])) as GameObject;
			if(animList[1].Equals(string.Empty))
			{
				isAtlas = false;
				animObj.transform.parent = nextCanvas.transform;
				animObj.transform.localPosition = new Vector3(0, 0, -50);
				animObj.transform.localScale = Vector3.one;
				nextCanvas.atlas = null;
			}else
			{
				isAtlas = true;
				// Atlas mode: the instantiated object must carry a UIAtlas, and only the sprite
				// named by the second entry is shown.
				nextCanvas.atlas = animObj.GetComponent<UIAtlas>();
				nextCanvas.spriteName = animList[1];
			}
			SwitchNext();
		}
	}
	
	/// <summary>
	/// Clears all resource.
	/// </summary>
	public void ClearResource()
	{
		ClearCanvas();
		ClearNextCanvas();

	}
	
	private void ClearNextCanvas()
	{
		if(nextCanvas != null)
		{
			var sprites = nextCanvas.GetComponentsInChildren<UISprite>();
			foreach(var sprite in sprites)
			{
				Resources.UnloadAsset(sprite.mainTexture);
			}
			
			// Destroy is deferred to the end of the frame, so childCount does not shrink while the
			// loop runs and every child is reached.
			for(int i = 0; i < nextCanvas.transform.childCount; i++)
			{
				Destroy(nextCanvas.transform.GetChild(i).gameObject);	
			}
		}
	}
	
	private void ClearCanvas()
	{
		if(canvas != null)
		{
			var sprites = canvas.GetComponentsInChildren<UISprite>();
			foreach(var sprite in sprites)
			{
				Resources.UnloadAsset(sprite.mainTexture);
			}
			
			for(int i = 0; i < canvas.transform.childCount; i++)
			{
				Destroy(canvas.transform.GetChild(i).gameObject);	
			}
		}
	}
	
	/// <summary>
	/// Switchs to next.
	/// </summary>
	public void SwitchNext()
	{
		if(!isScrolling && !isWating)
		{
			canvas.GetComponent<TweenPosition>().ResetToBeginning();
			canvas.GetComponent<TweenPosition>().Play();
			
			nextCanvas.GetComponent<TweenPosition>().ResetToBeginning();
			nextCanvas.GetComponent<TweenPosition>().Play();
			
			isScrolling = true;
			
			scoll = 0;
		}
	}
	
	private int scoll;

	/// <summary>
	/// Switchs the over.
	/// </summary>
	public void SwitchOver()
	{
		scoll++;
		// The slide is complete only when both canvas tweens have reported, that is on the second
		// call after SwitchNext.
		if(scoll == 2)
		{
			isScrolling = false;
			isWating = true;
			waitBeginTime = Time.time;
			
			// Clearing canvas first is needed because in object mode animObj is reparented under
			// canvas next, and clearing afterwards would destroy it.
			ClearCanvas();
			
			if(isAtlas)
			{
				// Copied before nextCanvas.atlas is cleared below, otherwise canvas would lose the
				// atlas.
				canvas.atlas = nextCanvas.atlas;
				
				canvas.spriteName = nextCanvas.spriteName;
			}else
			{
				canvas.atlas = null;
				animObj.transform.parent = canvas.transform;
				animObj.transform.localPosition = Vector3.zero;
			}
			
			// Both canvases snap back to their rest positions so the tweens can replay from the
			// start.
			canvas.transform.localPosition = Vector3.zero;

			nextCanvas.transform.localPosition = orgNextCanvasPos;
			nextCanvas.atlas = null;
			ClearNextCanvas();
		}
	}
	
	/// <summary>
	/// Sets the animation.
	/// </summary>
	/// <param name="atlas">Atlas.</param>
	/// <param name="atlasName">Atlas name.</param>
	public void SetAnime(UIAtlas atlas, string atlasName)
	{
		if(canvas != null)
		{
			canvas.atlas = atlas;
			// Also renames the atlas object itself to atlasName.
			atlas.name = atlasName;
		}
	}
	
	/// <summary>
	/// Sets the turn next.
	/// </summary>
	/// <param name="turnNext">Turn next.</param>
	public void SetTurnNext(Action turnNext)
	{
		turnNextAnime = turnNext;
	}
	
	/// <summary>
	/// Turns the next.动画
	/// </summary>
	public void TurnNext()
	{
		// Ignored while a slide or its wait is in progress.
		if(turnNextAnime != null && !isScrolling && !isWating)
		{
			highligit.SetActive(false);
			nextCanvas.enabled = true;
			turnNextAnime();
		}
	}
}
