/*
 * Controls a campaign map of scenes and chapters laid out as nested UIRefrence tables. Each method
 * walks the path from scratch: the root's objs[scene] gives a scene, and its objs[charpter] gives
 * a chapter button. That button's own objs hold the name label at 0, an elite node at 1, a
 * star-shine object at 2 and a star label at 3. Elite work runs only when a chapter has more than
 * one entry, and the elite node's objs hold its name at 0, a shine object at 1 and stars at 2.
 */
using UnityEngine;



using CYMEZO.Game;
using System.Collections.Generic;


public class UIBattleMenuList : UIComponent
{
    protected OnEvent buttonBattleClick;
    protected OnEvent buttonEliteClick;

    public UICenterOnChildNext grid;
    /// <summary>
    /// These are sprite suffixes used by setCampignType: type 0 adds nothing, and types 1 to 3 add
    /// "_open", "_attack" and "_win". Any other type throws IndexOutOfRangeException.
    /// </summary>
    private string[] buttonName = new string[]{"","_open","_attack","_win"};

    public void registBattleClick(OnEvent buttonBattleClick)
    {
        this.buttonBattleClick = buttonBattleClick;
    }

    public void registEliteClick(OnEvent buttonEliteClick)
    {
        this.buttonEliteClick = buttonEliteClick;
    }
    

    /// <summary>
    /// Both click handlers play the click sound and pass arg through unchanged to their callback.
    /// </summary>
    private void onEliteClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonEliteClick != null)
        {
            buttonEliteClick(arg);
        }
        Debug.Log("onEliteClick");
    }

    private void onBattleClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonBattleClick != null)
        {
            buttonBattleClick(arg);
        }
        Debug.Log("onBattleClick");
    }


    /// <summary>
    /// Hands the target to the UICenterOnChildNext component and calls Recenter straight after, so
    /// the new target takes effect at once.
    /// </summary>
    public void moveToTarget(GameObject target)
    {
        grid.target = target;
        grid.Recenter();
    }

    
    /// <summary>
    /// Stores a one-based "scene-chapter" string as the button argument, e.g. scene 0 and chapter 2
    /// give "1-3". The elite node, when present, gets the same string.
    /// </summary>
    public void setCampignPonitArg(int scene, int charpter)
    {
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        itemScene.objs[charpter].GetComponent<UIButtonMessageWithArg>().args = (scene+1)+"-"+(charpter+1);
        UIRefrence itemChapter = itemScene.objs[charpter].GetComponent<UIRefrence>();
        if (itemChapter.objs.Length > 1)
        {
            itemChapter.objs[1].GetComponent<UIButtonMessageWithArg>().args = (scene + 1) + "-" + (charpter + 1);
        }
    }



    

    public void setCampignName(int scene, int charpter, string name)
    {
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        UIRefrence itemChapter = itemScene.objs[charpter].GetComponent<UIRefrence>();
        UILabel label = itemChapter.objs[0].GetComponent<UILabel>();
        label.text = name;
    }

    public void setCampignEliteName(int scene, int charpter, string name)
    {
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        UIRefrence itemChapter = itemScene.objs[charpter].GetComponent<UIRefrence>();
        if (itemChapter.objs.Length > 1)
        {
            UIRefrence itemEliteChapter = itemChapter.objs[1].GetComponent<UIRefrence>();
            UILabel label = itemEliteChapter.objs[0].GetComponent<UILabel>();
            label.text = name;
        }
    }

    

    /// <summary>
    /// Shows or hides the elite node through utils.NGUItools.ShowGameObject, and only when the
    /// chapter has one.
    /// </summary>
    public void ShowCampignElite(int scene, int charpter, bool isShow)
    {
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        UIRefrence itemChapter = itemScene.objs[charpter].GetComponent<UIRefrence>();
        if (itemChapter.objs.Length > 1)
        {
            utils.NGUItools.ShowGameObject(itemChapter.objs[1],isShow);
        }
    }

   

    /// <summary>
    /// The name label is cleared in both cases. Greying also disables the chapter's collider and
    /// hides the object at index 2, while ungreying restores white colour and re-enables both.
    /// </summary>
    public void ChangeCampignGrey(int scene, int charpter, bool isGrey)
    {
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        UIRefrence itemChapter = itemScene.objs[charpter].GetComponent<UIRefrence>();
        UILabel label = itemChapter.objs[0].GetComponent<UILabel>();
        label.text = "";
        if (isGrey)
        {
            utils.NGUItools.SpriteChangeToGrey(itemScene.objs[charpter]);
            itemScene.objs[charpter].collider.enabled = false;
            itemChapter.objs[2].SetActive(false);
        }else{
            utils.NGUItools.SpriteChangeToColor(itemScene.objs[charpter], Color.white);
            itemScene.objs[charpter].collider.enabled = true;
            itemChapter.objs[2].SetActive(true);
        }
    }

    /// <summary>
    /// Builds the star label from starNum asterisks padded with '+' up to three, e.g. 2 gives "**+"
    /// and 0 gives "+++". Values above 3 give that many asterisks with no '+', and a negative
    /// starNum makes PadLeft throw ArgumentOutOfRangeException.
    /// </summary>
    public void ChangeCampignStar(int scene, int charpter, int starNum)
    {
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        UIRefrence itemChapter = itemScene.objs[charpter].GetComponent<UIRefrence>();
        UILabel label = itemChapter.objs[0].GetComponent<UILabel>();

        itemChapter.objs[3].GetComponent<UILabel>().text = "".PadLeft(starNum, '*');
        int leftStar = 3 - starNum;
        if (leftStar > 0)
            itemChapter.objs[3].GetComponent<UILabel>().text += "".PadLeft(leftStar, '+');
    }

    /// <summary>
    /// Builds the same star text as ChangeCampignStar, writes it to the elite node's label at index
    /// 2, and skips chapters without an elite node.
    /// </summary>
    public void ChangeCampignEliteStar(int scene, int charpter, int starNum)
    {
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        UIRefrence itemChapter = itemScene.objs[charpter].GetComponent<UIRefrence>();
        if (itemChapter.objs.Length > 1)
        {
            UIRefrence itemEliteChapter = itemChapter.objs[1].GetComponent<UIRefrence>();

            itemEliteChapter.objs[2].GetComponent<UILabel>().text = "".PadLeft(starNum, '*');
            int leftStar = 3 - starNum;
            if (leftStar > 0)
                itemEliteChapter.objs[2].GetComponent<UILabel>().text += "".PadLeft(leftStar, '+');
        }
    }

    /// <summary>
    /// Greys or restores the elite node's sprites and hides or shows its object at index 1. Unlike
    /// ChangeCampignGrey, it touches no collider or label.
    /// </summary>
    public void ChangeCampignEliteGrey(int scene, int charpter, bool isGrey)
    {
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        UIRefrence itemChapter = itemScene.objs[charpter].GetComponent<UIRefrence>();
        if (itemChapter.objs.Length > 1)
        {
            UIRefrence itemEliteChapter = itemChapter.objs[1].GetComponent<UIRefrence>();

            if (isGrey)
            {
                utils.NGUItools.SpriteChangeToGrey(itemChapter.objs[1]);
                itemEliteChapter.objs[1].SetActive(false);
            }else{
                utils.NGUItools.SpriteChangeToColor(itemChapter.objs[1], Color.white);
                itemEliteChapter.objs[1].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Adds an AutoCampaignStarShine to the elite node's index-1 object only if none exists, then
    /// initialises it with srcList either way. Repeated calls therefore re-initialise one component
    /// instead of stacking new ones.
    /// </summary>
    public void setCampignEliteStarShine(int scene, int charpter, List<CampaignHistory> srcList)
    {
        
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        UIRefrence itemChapter = itemScene.objs[charpter].GetComponent<UIRefrence>();
        if (itemChapter.objs.Length > 1)
        {
            UIRefrence itemEliteChapter = itemChapter.objs[1].GetComponent<UIRefrence>();
            AutoCampaignStarShine shine = itemEliteChapter.objs[1].GetComponent<AutoCampaignStarShine>();
            if (shine == null)
            {
                shine = itemEliteChapter.objs[1].AddComponent<AutoCampaignStarShine>();
                shine.initCampaignList(srcList);
            }
            else {
                shine.initCampaignList(srcList);
            }
        }
    }

    /// <summary>
    /// Follows the same add-once-then-initialise rule as the elite version, on the chapter's
    /// index-2 object and without the elite check.
    /// </summary>
    public void setCampignStarShine(int scene, int charpter, List<CampaignHistory> srcList)
    {
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        UIRefrence itemChapter = itemScene.objs[charpter].GetComponent<UIRefrence>();

        AutoCampaignStarShine shine = itemChapter.objs[2].GetComponent<AutoCampaignStarShine>();
        if (shine == null)
        {
            shine = itemChapter.objs[2].AddComponent<AutoCampaignStarShine>();
            shine.initCampaignList(srcList);
        }
        else
        {
            shine.initCampaignList(srcList);
        }
            
    }

    /// <summary>
    /// Reparents hint under the elite node at its local origin with unit scale. For chapters
    /// without an elite node, the hint is left where it is.
    /// </summary>
    public void setCampignEliteHint(int scene, int charpter, GameObject hint)
    {
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        UIRefrence itemChapter = itemScene.objs[charpter].GetComponent<UIRefrence>();
        if (itemChapter.objs.Length > 1)
        {
            UIRefrence itemEliteChapter = itemChapter.objs[1].GetComponent<UIRefrence>();
            hint.transform.parent = itemChapter.objs[1].transform;
            hint.transform.localPosition = Vector3.zero;
            hint.transform.localScale = Vector3.one;
        }            
    }

    /// <summary>
    /// Keeps the sprite name up to its first '_' and appends the suffix for type, e.g. "stage_open"
    /// with type 3 becomes "stage_win". A base name that itself contains '_' loses everything after
    /// its first '_'.
    /// </summary>
    public void setCampignType(int scene, int charpter, int type)
    {
        UIRefrence root = this.transform.GetComponent<UIRefrence>();
        UIRefrence itemScene = root.objs[scene].GetComponent<UIRefrence>();
        UISprite itemChapter = itemScene.objs[charpter].GetComponent<UISprite>();
        string[] str = itemChapter.spriteName.Split('_');   
        itemChapter.spriteName = str[0]+buttonName[type];
    }
}
