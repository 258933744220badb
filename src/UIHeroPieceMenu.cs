/*
 * Hero piece detail view: a controller pushes hero, tech, aura, passive and piece-count values
 * into NGUI labels, a slider and sprites, and registers OnEvent handlers that the private
 * on...Click methods call after a UIButtonTools hook. Merge and source clicks forward their
 * argument, while info, tech and back pass null, with back using onButtonCancel. updateChainList
 * rebuilds a UIGrid of listItem copies, and showTab chooses which tab root stays on screen by
 * moving the others away.
 */
using System.Collections.Generic;
using utils;
using model;
using UnityEngine;

public class UIHeroPieceMenu : UIComponent
{
    protected OnEvent buttonInfoClick;
	protected OnEvent buttonTechClick;
    protected OnEvent buttonBackClick;
    protected OnEvent buttonSrcClick;
    protected OnEvent buttonMergeClick;

    public UILabel labelHeroStar;
    public UILabel labelHeroName;
    public UILabel labelHeroProp;
    public UILabel labelHeroCountry;
	public UILabel labelHeroPieces;
    public UILabel labelHeroExp;
    public UILabel labelHeroPower;
    public UILabel labelTechName;
    public UILabel labelTechCost;
    public UILabel labelTechDesc;
    public UILabel labelAuraName;
    public UILabel labelAuraDesc;
    public UILabel labelInfoDesc;
    public UILabel labelPassiveName;
    public UILabel labelPassiveDesc;
    public UILabel labelRank;
    public UILabel labelTalk;
    public UILabel labelStar;
    public UILabel labelCost;
    public UILabel labelExp;
	
	public UISlider sliderPieces;

    public UISprite imgNameIcon;
    public UISprite imgPropIcon;
    public UISprite BtnInfo;
    public UISprite BtnTech;

    public GameObject listItem;

    public UIGrid list;

    public GameObject[] tabRoot;

    public GameObject heroPosition;
    public GameObject NumPosition;

    private string[] nameIcon = { "gray", "gray", "green", "blue", "purple", "orange" };
    /// <summary>
    /// Filled from the first four TXT_COUNTRY entries when the instance is created.
    /// </summary>
    private string[] countryName = { TxtConstants.TXT_COUNTRY[0], TxtConstants.TXT_COUNTRY[1], TxtConstants.TXT_COUNTRY[2], TxtConstants.TXT_COUNTRY[3] };
    private string[] equipPlusName = { "plus", "plus", string.Empty, string.Empty, "plus2", "plus2", string.Empty };
    private static readonly int EQUIPVIEW_PLUS = 0;
    private static readonly int EQUIPVIEW_POS = 1;
    private static readonly int EQUIPBTN_LABEL = 1;
    private static readonly int EQUIPBTN_POS = 2;
    private string[] equipBtnStatus = { TxtConstants.TXT_EQUIPSTATUS[0], TxtConstants.TXT_EQUIPSTATUS[1], TxtConstants.TXT_EQUIPSTATUS[2], TxtConstants.TXT_EQUIPSTATUS[3], TxtConstants.TXT_EQUIPSTATUS[1], TxtConstants.TXT_EQUIPSTATUS[0], TxtConstants.TXT_EQUIPSTATUS[4] };
    private static readonly int EQUIPBTN_PLUS;

    public void registInfoClick(OnEvent buttonInfoClick)
    {
        this.buttonInfoClick = buttonInfoClick;
    }

	public void registTechClick(OnEvent buttonTechClick)
	{
		this.buttonTechClick = buttonTechClick;
	}

    public void registSrcClick(OnEvent buttonSrcClick)
    {
        this.buttonSrcClick = buttonSrcClick;
    }

    public void registBackClick(OnEvent buttonBackClick) 
	{
		this.buttonBackClick = buttonBackClick;
	}

    public void registMergeClick(OnEvent buttonMergeClick)
    {
        this.buttonMergeClick = buttonMergeClick;
    }

    private void onMergeClick(object arg) 
	{
		UIButtonTools.onButtonClick();
		if(buttonMergeClick != null) {
			buttonMergeClick(arg);
		}
        Debug.Log("onMergeClick");
	}

    private void onSrcClick(object arg) 
	{
		UIButtonTools.onButtonClick();
		if(buttonSrcClick != null) {
			buttonSrcClick(arg);
		}
        Debug.Log("onSrcClick");
	}
	
	private void onBackClick() 
	{
		UIButtonTools.onButtonCancel();
		if(buttonBackClick != null) {
			buttonBackClick(null);
		}
		Debug.Log("onBackClick");
	}
	
	private void onInfoClick() 
	{
		UIButtonTools.onButtonClick();
		if(buttonInfoClick != null) {
			buttonInfoClick(null);
		}
		Debug.Log("onInfoClick");
	}
	
	private void onTechClick() 
	{
		UIButtonTools.onButtonClick();
		if(buttonTechClick != null) {
			buttonTechClick(null);
		}
		Debug.Log("onTechClick");
	}

	/// <summary>
	/// Builds a string of total characters, '*' for each of the first rare slots and '+' for the
	/// rest: rare 3, total 5 gives "***++"; total 0 or less gives an empty string.
	/// </summary>
	public void setHeroStarLv(int rare,int total)
	{
        string starLv = string.Empty;
        for (int i = 0; i < total; i++)
        {
            if (i < rare)
            {
                starLv += "*";
            }
            else
            {
                starLv += "+";
            }
        }

        labelStar.text = starLv;
    }

    public void setHeroName(string heroName) 
	{
        labelHeroName.text = heroName;
	}

	public void setHeroProp(int prop)
	{
        labelHeroProp.text = prop + "";
	}

	public void setHeroCountry(int country)
	{
        labelHeroCountry.text = string.Empty;
	}
    
    public void setHeroPieceNum(int num, int totalNum)
	{
		labelHeroPieces.text = num.ToString() + "/" + totalNum.ToString();
    }

	/// <summary>
	/// The fill is num/totalNum capped at 1, e.g. 7 of 10 gives 0.7 and 12 of 10 gives 1; a
	/// non-positive total shows an empty bar and avoids dividing by zero.
	/// </summary>
	public void setHeroPiecesSlide(int num, int totalNum) {
		if (totalNum > 0) {
			float vvv = Mathf.Min((float)num / (float)totalNum, 1);
			sliderPieces.value = vvv;
		} else {
			sliderPieces.value = 0;
		}
	}

	public void setRank(string rank)
	{
        labelRank.text = rank;
	}

	/// <summary>
	/// rank indexes nameIcon directly, so it must lie from 0 to 5; ranks 0 and 1 give the same
	/// sprite name.
	/// </summary>
	public void setRankImg(int rank)
	{
		imgNameIcon.spriteName = nameIcon[rank];
	}
	
	public void setHeroPower(int power)
	{
        labelHeroPower.text = power + "";
	}
	
	public void setTechName(string name)
	{
        labelTechName.text = name;
	}

    public void setTechIcon(int type)
    {
    }
	
	public void setTechCost(int cost)
	{
        labelTechCost.text = cost + "";
	}

    /// <summary>
    /// Toggles the label's parent object, so the whole container holding the cost is shown or
    /// hidden, not just the text.
    /// </summary>
    public void SetTechIconVisible(bool visible)
    {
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

    public void setInfoDesc(string desc)
    {
        labelInfoDesc.text = desc;
    }

    public void setTalkDesc(string desc)
    {
        labelTalk.text = desc;
    }

    public void setCost(string desc)
    {
        labelCost.text = desc;
    }

    public void setCostExp(string desc)
    {
        labelExp.text = desc;
    }

    /// <summary>
    /// Because Destroy is deferred, childCount does not change during this loop and every old child
    /// is visited; DetachChildren then empties the grid at once so only the new items remain as
    /// children.
    /// </summary>
    public void updateChainList(List<string> strList)
    {
        GameObject view = list.gameObject;
        for (int i = 0; i < view.transform.childCount; i++)
        {
            Transform tran = view.transform.GetChild(i);
            GameObject.Destroy(tran.gameObject);
        }
        
        view.transform.DetachChildren();

        // One listItem copy is added under the grid for each string in strList; repositionNow asks
        // the UIGrid to lay the new children out.
        for (int i = 0; i < strList.Count; i++)
        {
            string txt = strList[i];

            GameObject go = NGUITools.AddChild(view, listItem);
            go.transform.parent = view.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(1, 1, 1);
        }
        list.repositionNow = true;
    }

    /// <summary>
    /// The chosen tab is moved to the origin and the others to y = 3000 rather than deactivated, so
    /// they stay active but out of view; null entries are skipped, and an index outside the array
    /// moves every tab away.
    /// </summary>
    public void showTab(int index)
    {
        for (int i = 0, len = tabRoot.Length ; i < len; i++) {
            if (tabRoot[i] != null) {
                if (index == i) {
                    tabRoot[i].transform.localPosition = Vector3.zero;
                }
                else {
                    tabRoot[i].transform.localPosition = new Vector3(0, 3000, 0);
                }
            }
        }
    }
}
