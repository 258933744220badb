/*
 * Hero merge screen view that turns values pushed in by a controller into NGUI labels, sliders and
 * sprites, and forwards button presses back out. A controller first registers OnEvent handlers
 * through the regist methods. The protected on...Click methods, bound to buttons, call a
 * UIButtonTools hook and then the matching handler if one is set. Level and experience setters
 * format lv/total text and an experience bar. The tech setters fill a second panel whose bonus
 * text gets per-row arrow icons, updateGroup reparents material objects onto fixed slots, and
 * showSkip swaps between the merge root and the skip root.
 */
using System;
using System.Collections.Generic;
using utils;
using model;
using UnityEngine;

public class UIHeroMergeMenu : UIComponent
{
    /// <summary>
    /// Handlers set by the regist methods; any of them may stay null, and each on...Click method
    /// checks before calling.
    /// </summary>
    protected OnEvent buttonHeroClick;
    protected OnEvent buttonMatClick;
    protected OnEvent buttonConfirmClick;
    protected OnEvent buttonBackClick;
    protected OnEvent buttonSelectClick;
    protected OnEvent buttonSkipClick;

    public UILabel labelHeroStar;
    public UILabel labelHeroName;
    public UILabel labelHeroProp;
    public UILabel labelHeroLv;
    public UILabel labelHeroLvPlus;
    public UILabel labelHeroExp;
    public UILabel labelHeroExpPlus;
    public UILabel labelHeroLife;
    public UILabel labelHeroLifePlus;
    public UILabel labelHeroAtk;
    public UILabel labelHeroAtkPlus;
    public UILabel labelHeroPower;
    public UILabel labelHeroPowerPlus;
    public UILabel labelCost;
    public UILabel labelGainExp;
    public UILabel labelBarLv;
    public UILabel labelSpell;
    public UILabel labelSpellPlus;
    
    public UISlider sliderExp;

    public UISprite imgPropIcon;
    public UISprite imgNameIcon;
    public GameObject[] matPositions;
    public GameObject heroPosition;
    public GameObject rootMerge;
    public GameObject rootSkip;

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
	/// Unlike the other click handlers, which pass null, this forwards the button's argument
	/// unchanged to the material handler.
	/// </summary>
	protected void onMatClick(object arg) 
	{
		UIButtonTools.onButtonClick();
		if(buttonMatClick != null) {
			buttonMatClick(arg);
		}
		Debug.Log("onMatClick");
	}

    public void setTotalCost(int cost)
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
    
    public void setHeroName(string heroName) 
	{
        labelHeroName.text = heroName;
	}

	public void setHeroProp(int prop)
	{
        labelHeroProp.text = prop + "";
	}

    /// <summary>
    /// With isBreak, totalLv is wrapped in NGUI colour markup ([00ff00] ... [-]) so only the cap is
    /// tinted green, e.g. lv 12, totalLv 40 gives 12/[00ff00]40[-]; otherwise plain 12/40.
    /// </summary>
    public void setHeroLv(int lv, int totalLv, bool isBreak = false)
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

    public void setSpellAtk(string atk)
    {
        labelSpell.text = atk;
    }

    public void setSpellAtkPlus(string atk)
    {
        labelSpellPlus.text = atk;
    }

    public void setHeroExp(int exp, int next, bool isMax)
    {
        // isMax or a non-positive next shows a full bar and "-" instead of a remaining amount,
        // which also keeps next out of the divisor below.
        if (isMax || next <= 0)
        {
            labelBarLv.text = "-";
            sliderExp.value = 1;
        }
        else
        {
            // The label shows the experience still needed, floored at 0, and the slider takes
            // exp/next capped at 1: exp 30, next 100 gives "70" and 0.3; exp 120, next 100 gives
            // "0" and 1.
            labelBarLv.text = Mathf.Max(0, next - exp) + "";
            float vvv = Mathf.Min((float)exp / (float)next, 1);
            sliderExp.value = vvv;
        }
    }
	
	public void setHeroExpPlus(string plus) 
	{
		
	}

	public void setHeroPower(int power)
	{
        labelHeroPower.text = power + "";
	}
	
	public void setHeroPowerPlus(string plus)
	{
        labelHeroPowerPlus.text = plus;
	}
	
	public void setHeroLife(int life)
	{
        labelHeroLife.text = life + "";
	}
	
	public void setHeroLifePlus(string plus)
	{
        labelHeroLifePlus.text = plus;
	}
	
	public void setHeroAtk(int atk)
	{
        labelHeroAtk.text = atk + "";
	}
	
	public void setHeroAtkPlus(string plus)
	{
        labelHeroAtkPlus.text = plus;
	}

	public void setRankImg(int rank)
	{

	}

    public GameObject ImgTechCost;
    public UILabel labelTechCost;
    public UILabel labelTechName;
    public UILabel labelTechType;
    public UILabel labelTechDesc;
    public UILabel labelTechAdd;
    public UILabel labelSkillLv;
    public UILabel labelSkillLvPlus;
	public UILabel labelSkillBarLv;
	public UISlider skillSliderExp;

	public GameObject rootMergeRef;
	public GameObject rootSkillRef;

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

    public UISprite[] ImgUp;
	public void setTechADD(string desc) 
	{
        // The two-character sequence backslash-n becomes '~' and the text is split on it, so each
        // segment is one display row; a literal '~' already in desc also splits.
        desc = desc.Replace("\\n", "~");
        string[] arr = desc.Split('~');
        string showStr = string.Empty;
        // Every arrow sprite is cleared first so arrows from a previous call do not stay on rows
        // that no longer carry a marker.
        for (int i = 0; i < ImgUp.Length; i++)
        {
            ImgUp[i].spriteName = string.Empty;
        }

        for (int i = 0; i < arr.Length; i++)
        {
            char[] cArr = arr[i].ToCharArray();
            // Empty segments are skipped but still use up an index, so ImgUp[i] stays paired with
            // segment i, not with the i-th visible row.
            if (cArr.Length <= 0)
            {
                continue;
            }

            // A row starting with backslash-u gets an up arrow and one starting with backslash-d a
            // down arrow in ImgUp[i], if that slot exists; Replace swaps every occurrence of the
            // marker, not only the prefix, for four spaces. E.g. backslash-u "Atk +5",
            // backslash-n, backslash-d "Cost -1" sets ImgUp[0] up, ImgUp[1] down, and shows "
            // Atk +5" and "    Cost -1" on two lines.
            if (arr[i].StartsWith("\\u"))
            {
                if (i < ImgUp.Length)
                {
                    ImgUp[i].spriteName = "arrow_up";
                }
                arr[i] = arr[i].Replace("\\u", "    "); 
            }
            else if (arr[i].StartsWith("\\d"))
            {
                if (i < ImgUp.Length)
                {
                    ImgUp[i].spriteName = "arrow_down";
                }
                arr[i] = arr[i].Replace("\\d", "    "); 
            }

            // Every kept row, the last included, ends with a real newline; rows past ImgUp.Length
            // keep their text but get no arrow.
            showStr = showStr + arr[i] + "\n";
        }

        labelTechAdd.text = showStr;
	}

    /// <summary>
    /// Same format and green cap markup as setHeroLv, written to the skill level label.
    /// </summary>
    public void setSkillLv(int lv ,int totalLv , bool isBreak = false)
	{
        if (isBreak)
        {
            labelSkillLv.text = lv + "/[00ff00]" + totalLv + "[-]";
        }
        else
        {
            labelSkillLv.text = lv + "/" + totalLv;
        }
	}
	
	public void setSkillLvPlus(string plus)
	{
		labelSkillLvPlus.text = plus;
	}
	
	/// <summary>
	/// Same rules as setHeroExp, applied to the skill bar and its label.
	/// </summary>
	public void setSkillExp(int exp, int next, bool isMax)
	{
		if (isMax || next <= 0) 
		{
            labelSkillBarLv.text = "-";
            skillSliderExp.value = 1;
		} 
		else
		{
            labelSkillBarLv.text = Mathf.Max(0, next - exp) + "";
			float vvv = Mathf.Min((float)exp / (float)next, 1);
            skillSliderExp.value = vvv;
		}
	}

    public GameObject btnSelect;

    public virtual void updateGroup(List<GameObject> matList)
    {
        // Unity's Destroy is deferred to the end of the frame, so the children are destroyed and
        // then detached; without DetachChildren the dying objects would still count as children of
        // the slots while new items are placed.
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

        // Item i goes into matPositions[i], so matList must not hold more entries than
        // matPositions; each item is centred in its slot and reset to unit scale.
        for (int i = 0; i < matList.Count; i++)
        {
            GameObject item = matList[i];
            item.transform.parent = matPositions[i].transform.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Exactly one of rootMerge and rootSkip is shown after each call.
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

    /// <summary>
    /// Only btnSelect is toggled; the rest of the panel is untouched.
    /// </summary>
    public void showAuto(bool isShow)
    {
        utils.NGUItools.ShowGameObject(btnSelect, isShow);
    }
}
