/*
 * Skill tech merge screen view laid out like the hero merge menu: a controller registers OnEvent
 * handlers through the regist methods, and the protected on...Click methods bound to buttons call
 * a UIButtonTools hook and then the handler if one is set. Setters write skill level, cost, spell
 * changes and tech details into NGUI labels, and setHeroExp drives the experience bar. updateGroup
 * seats material objects in fixed slots, and showSkip swaps the merge and skip roots.
 */
using System.Collections.Generic;
using utils;
using model;
using UnityEngine;

public class UIHeroTechMergeMenu : UIComponent
{
    /// <summary>
    /// Handlers set by the regist methods; each may stay null, and every on...Click method checks
    /// before calling.
    /// </summary>
    protected OnEvent buttonHeroClick;
    protected OnEvent buttonMatClick;
    protected OnEvent buttonConfirmClick;
    protected OnEvent buttonBackClick;
    protected OnEvent buttonSelectClick;
    protected OnEvent buttonSkipClick;

    public UILabel labelHeroLv;
    public UILabel labelHeroLvPlus;
    public UILabel labelHeroExp;
    public UILabel labelHeroExpPlus;
    public UILabel labelCost;
    public UILabel labelGainExp;
    public UILabel labelBarLv;
    public UILabel labelSpellPower;
	public UILabel labelSpellCost;
	
    public UISlider sliderExp;

    public GameObject[] matPositions;
    public GameObject heroPosition;
    public GameObject rootMerge;
    public GameObject rootSkip;

    public GameObject ImgTechCost;
    public UILabel labelTechCost;
    public UILabel labelTechName;
    public UILabel labelTechType;
    public UILabel labelTechDesc;

    private string[] nameIcon = { "gray", "gray", "green", "blue", "purple", "orange" };

    public void registSkipClick(OnEvent buttonSkipClick)
    {
        this.buttonSkipClick = buttonSkipClick;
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

	public void registBackClick(OnEvent buttonBackClick) 
	{
		this.buttonBackClick = buttonBackClick;
	}

	public void registSelectClick(OnEvent buttonSelectClick) 
	{
		this.buttonSelectClick = buttonSelectClick;
	}

	protected void onSkipClick() 
	{
		UIButtonTools.onButtonClick();
		if(buttonSkipClick != null) {
			buttonSkipClick(null);
		}
		Debug.Log("onSkiptClick");
	}

	protected void onSelectClick() 
	{
		UIButtonTools.onButtonClick();
		if(buttonSelectClick != null) {
			buttonSelectClick(null);
		}
		Debug.Log("onSelectClick");
	}
	
	/// <summary>
	/// The only click handler here that calls UIButtonTools.onButtonCancel instead of
	/// onButtonClick.
	/// </summary>
	protected void onBackClick() 
	{
		UIButtonTools.onButtonCancel();
		if(buttonBackClick != null) {
			buttonBackClick(null);
		}
		Debug.Log("onBackClick");
	}
	
	protected void onConfirmClick() 
	{
		UIButtonTools.onButtonClick();
		if(buttonConfirmClick != null) {
			buttonConfirmClick(null);
		}
		Debug.Log("onConfirmClick");
	}
	
	protected void onHeroClick() 
	{
		UIButtonTools.onButtonClick();
		if(buttonHeroClick != null) {
			buttonHeroClick(null);
		}
		Debug.Log("onHeroClick");
	}
	
	/// <summary>
	/// Forwards the button's argument to the material handler, while the other click handlers pass
	/// null.
	/// </summary>
	protected void onMatClick(object arg) 
	{
		UIButtonTools.onButtonClick();
		if(buttonMatClick != null) {
			buttonMatClick(arg);
		}
		Debug.Log("onMatClick");
	}

    public void setSkillCost(int cost)
    {
		labelCost.text = cost + "";
    }

    public void setHeroStarLv(int rare)
    {

    }

    public void setGainExp(string gainExp)
    {
        labelGainExp.text = gainExp;
    }
    
    /// <summary>
    /// Writes the skill level into labelHeroLv; with isBreak, totalLv is wrapped in NGUI colour
    /// markup so only the cap is green, e.g. 3/[00ff00]10[-].
    /// </summary>
    public void setSkillLv(int lv, int totalLv, bool isBreak = false)
    {
        if (isBreak)
        {
            labelHeroLv.text = lv + "/[00ff00]" + totalLv + "[-]";
        }
        else
        {
            labelHeroLv.text = lv + "/" + totalLv;
        }
    }
	
	public void setHeroLvPlus(string plus) 
	{
        labelHeroLvPlus.text = plus;
    }

    public void setSpellAtkUp(string atk)
    {
        labelSpellPower.text = atk;
    }

	public void setSpellCostDown(string cost) 
	{
		labelSpellCost.text = cost;
    }

	public void setTechCost(string cost)
	{
		labelTechCost.text = cost;
	}

	public void setTechName(string techName) 
	{
        labelTechName.text = techName;
	}

	public void setTechType(string typeName) 
	{
        labelTechType.text = typeName;
	}

	public void setTechDesc(string desc) 
	{
        labelTechDesc.text = desc;
	}

    public void setHeroExp(int exp, int next, bool isMax)
    {
        // isMax or a non-positive next shows a full bar and "-", which also keeps next out of the
        // divisor.
        if (isMax || next <= 0)
        {
            labelBarLv.text = "-";
            sliderExp.value = 1;
        }
        else
        {
            // Remaining experience is floored at 0 and the fill is capped at 1: exp 45, next 60
            // gives "15" and 0.75.
            labelBarLv.text = Mathf.Max(0, next - exp) + "";
            float vvv = Mathf.Min((float)exp / (float)next, 1);
            sliderExp.value = vvv;
        }
    }
	
	public void setHeroExpPlus(string plus) 
	{
		
    }

    public virtual void updateGroup(List<GameObject> matList)
    {
        // Destroy is deferred to the end of the frame, so children are detached after being
        // destroyed; otherwise the old objects would still sit in the slots while the new items
        // arrive.
        for (int i = 0; i < matPositions.Length; i++)
        {
            int child = matPositions[i].transform.childCount;
            if (child > 0)
            {
                for (int j = 0; j < child; j++)
                {
                    Transform tran = matPositions[i].transform.GetChild(j);
                    GameObject.Destroy(tran.gameObject);
                }

                matPositions[i].transform.DetachChildren();
            }
        }

        // Item i goes into matPositions[i], so matList must not be longer than matPositions; each
        // item is centred and reset to unit scale.
        for (int i = 0; i < matList.Count; i++)
        {
            GameObject item = matList[i];
            item.transform.parent = matPositions[i].transform.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Exactly one of rootMerge and rootSkip is visible after each call.
    /// </summary>
    public void showSkip(bool isShow)
    {
        if (isShow)
        {
            utils.NGUItools.ShowGameObject(rootMerge, false);
            utils.NGUItools.ShowGameObject(rootSkip, true);
        }
        else 
        {
            utils.NGUItools.ShowGameObject(rootMerge, true);
            utils.NGUItools.ShowGameObject(rootSkip, false);
        }
    }
}
