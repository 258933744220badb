/*
 * Evolution panel. It stores the callbacks a caller registers and fires them from private button
 * handlers. It fills the labels that show a skill before and after evolving. Three pairs of alpha
 * tweens cross-fade the before and after text, and updateGroup places material objects into
 * matPositions. onCloseComplete puts every tween pair back to its starting setup.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIHeroEvoMenu : UIComponent
{

	protected OnEvent buttonHeroClick;

	protected OnEvent buttonMatClick;

	protected OnEvent buttonConfirmClick;

	protected OnEvent buttonBackClick;

	protected OnEvent buttonShortClick;

	public UILabel labelCost;

	public GameObject[] matPositions;

	public GameObject heroPosition;

	public GameObject evoPosition;

	public UILabel labelTechName;

	public UILabel labelTechCost;

	public UILabel labelTechDesc;

	public UILabel labelAuraName;

	public UILabel labelAuraDesc;

	public UILabel labelPassiveName;

	public UILabel labelPassiveDesc;

	public UILabel labelTechAfterName;

	public UILabel labelTechAfterCost;

	public UILabel labelTechAfterDesc;

	public UILabel labelAuraAfterName;

	public UILabel labelAuraAfterDesc;

	public UILabel labelPassiveAfterName;

	public UILabel labelPassiveAfterDesc;

	public TweenAlpha techSrcTween;

	public TweenAlpha techDstTween;

	public TweenAlpha auraSrcTween;

	public TweenAlpha auraDstTween;

	public TweenAlpha passiveSrcTween;

	public TweenAlpha passiveDstTween;

	public GameObject btnShort;

	/// <summary>
	/// Puts the tweens back to their starting setup before the base close logic runs, so the panel
	/// reopens showing the before text.
	/// </summary>
	public override void onCloseComplete()
	{
		TechTweenReset(techSrcTween, techDstTween);
		TechTweenReset(auraSrcTween, auraDstTween);
		TechTweenReset(passiveSrcTween, passiveDstTween);
		base.onCloseComplete();
	}

	public void registShortClick(OnEvent buttonShortClick)
	{
		this.buttonShortClick = buttonShortClick;
	}

	public void registBackClick(OnEvent buttonBackClick)
	{
		this.buttonBackClick = buttonBackClick;
	}

	public void registHeroClick(OnEvent buttonHeroClick)
	{
		this.buttonHeroClick = buttonHeroClick;
	}

	public void registMatClick(OnEvent buttonMatClick)
	{
		this.buttonMatClick = buttonMatClick;
	}

	public void registConfirmClick(OnEvent buttonConfirmClick)
	{
		this.buttonConfirmClick = buttonConfirmClick;
	}

	/// <summary>
	/// Calls the cancel variant of UIButtonTools, unlike the other handlers. A button with no
	/// registered callback only logs.
	/// </summary>
	private void onBackClick()
	{
		global::UIButtonTools.onButtonCancel();
		if (buttonBackClick != null)
		{
			buttonBackClick(null);
		}
		Debug.Log("onBackClick");
	}

	private void onShortClick()
	{
		global::UIButtonTools.onButtonClick();
		if (buttonShortClick != null)
		{
			buttonShortClick(null);
		}
		Debug.Log("onShortClick");
	}

	private void onConfirmClick()
	{
		global::UIButtonTools.onButtonClick();
		if (buttonConfirmClick != null)
		{
			buttonConfirmClick(null);
		}
		Debug.Log("onConfirmClick");
	}

	private void onHeroClick()
	{
		global::UIButtonTools.onButtonClick();
		if (buttonHeroClick != null)
		{
			buttonHeroClick(null);
		}
		Debug.Log("onHeroClick");
	}

	/// <summary>
	/// The only handler that passes an argument through, so the receiver can tell which material
	/// was clicked.
	/// </summary>
	private void onMatClick(object arg)
	{
		global::UIButtonTools.onButtonClick();
		if (buttonMatClick != null)
		{
			buttonMatClick(arg);
		}
		Debug.Log("onMatClick");
	}

	public void setHeroCost(int cost)
	{
		// Turns the number into label text. For example, 150 becomes "150".
		labelCost.text = cost + string.Empty;
	}

	public void setTechName(string name)
	{
		labelTechName.text = name;
	}

	public void setTechCost(int cost)
	{
		labelTechCost.text = cost + string.Empty;
	}

	public void SetTechIconVisible(bool visible)
	{
		// Toggles the cost label's parent, which also hides any other child of that parent.
		labelTechCost.transform.parent.gameObject.SetActive(visible);
	}

	public void setTechDesc(string desc)
	{
		labelTechDesc.text = desc;
	}

	public void setAuraName(string name)
	{
		labelAuraName.text = name;
	}

	public void setAuraDesc(string desc)
	{
		labelAuraDesc.text = desc;
	}

	public void setPassiveName(string name)
	{
		labelPassiveName.text = name;
	}

	public void setPassiveDesc(string desc)
	{
		labelPassiveDesc.text = desc;
	}

	public void setTechAfterName(string name)
	{
		labelTechAfterName.text = name;
	}

	public void setTechAfterCost(string cost)
	{
		labelTechAfterCost.text = cost;
	}

	public void setTechAfterDesc(string desc)
	{
		labelTechAfterDesc.text = desc;
	}

	public void setAuraAfterName(string name)
	{
		labelAuraAfterName.text = name;
	}

	public void setAuraAfterDesc(string desc)
	{
		labelAuraAfterDesc.text = desc;
	}

	public void setPassiveAfterName(string name)
	{
		labelPassiveAfterName.text = name;
	}

	public void setPassiveAfterDesc(string desc)
	{
		labelPassiveAfterDesc.text = desc;
	}

	/// <summary>
	/// The tweens' delays tell the two steps apart. After a reset, dst.delay is 0, so dst just
	/// fades in. Once tweenEnd has run, dst.delay is 2, so dst is set to fade in at once but is not
	/// played yet, and src is set up and played to fade out after 2 s.
	/// </summary>
	private void tweenStart(TweenAlpha src, TweenAlpha dst)
	{
		if (dst.delay > 1f)
		{
			dst.from = 0f;
			dst.to = 1f;
			dst.duration = 1f;
			dst.delay = 0f;
			dst.ResetToBeginning();
			src.from = 1f;
			src.to = 0f;
			src.duration = 1f;
			src.delay = 2f;
			src.ResetToBeginning();
			src.Play();
		}
		else
		{
			dst.Play();
		}
	}

	/// <summary>
	/// Mirror of tweenStart. When src still holds its 2 s delay, src is set to fade in with no
	/// delay but is not played yet, and dst is set up and played to fade out after 2 s. Otherwise
	/// src is just played.
	/// </summary>
	private void tweenEnd(TweenAlpha src, TweenAlpha dst)
	{
		if (src.delay > 0f)
		{
			src.from = 0f;
			src.to = 1f;
			src.duration = 1f;
			src.delay = 0f;
			src.ResetToBeginning();
			dst.from = 1f;
			dst.to = 0f;
			dst.duration = 1f;
			dst.delay = 2f;
			dst.ResetToBeginning();
			dst.Play();
		}
		else
		{
			src.Play();
		}
	}

	/// <summary>
	/// Starting state: dst is hidden (alpha 0) and set for 0 to 1 with no delay, and src is visible
	/// (alpha 1) and set for 1 to 0 after 2 s. Both stay disabled until the next play.
	/// </summary>
	private void TechTweenReset(TweenAlpha src, TweenAlpha dst)
	{
		dst.from = 0f;
		dst.to = 1f;
		dst.duration = 1f;
		dst.delay = 0f;
		dst.ResetToBeginning();
		dst.transform.GetComponent<UIWidget>().alpha = 0f;
		dst.enabled = false;
		src.from = 1f;
		src.to = 0f;
		src.duration = 1f;
		src.delay = 2f;
		src.ResetToBeginning();
		src.transform.GetComponent<UIWidget>().alpha = 1f;
		src.enabled = false;
	}

	public void TechTweenSrcOver()
	{
		tweenStart(techSrcTween, techDstTween);
	}

	public void TechTweenOver()
	{
		tweenEnd(techSrcTween, techDstTween);
	}

	public void AuraTweenSrcOver()
	{
		tweenStart(auraSrcTween, auraDstTween);
	}

	public void AuraTweenOver()
	{
		tweenEnd(auraSrcTween, auraDstTween);
	}

	public void PassiveTweenSrcOver()
	{
		tweenStart(passiveSrcTween, passiveDstTween);
	}

	public void PassiveTweenOver()
	{
		tweenEnd(passiveSrcTween, passiveDstTween);
	}

	/// <summary>
	/// Children already in the slots are not cleared here. matList must be no longer than
	/// matPositions, and material i goes into slot i at the local origin with unit scale.
	/// </summary>
	public void updateGroup(List<GameObject> matList)
	{
		for (int i = 0; i < matList.Count; i++)
		{
			GameObject gameObject = matList[i];
			gameObject.transform.parent = matPositions[i].transform.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
}
