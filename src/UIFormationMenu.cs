/*
 * Drives a formation screen: setters write names, buffs, power and tech text into labels, and
 * private handlers forward button events to callbacks registered through the regist methods. Most
 * click handlers first call UIButtonTools.onButtonClick; the two release handlers do not.
 * updateGridLock and updateGridLeader reset every slot and then mark the chosen ones. updateGroup
 * moves hero cells into heroTable and binds each one's drag item to the container given by the
 * hero's group. updateChainList grows a pool of chain buttons and shows only as many as there are
 * chains.
 */
using UnityEngine;
using System.Collections.Generic;
using ui;

public class UIFormationMenu : UIWithDynamicComponent
{

    private int index;


	public GameObject[] containers;

	public GameObject[] leaders;

	public GameObject[] popPos;

	public GameObject heroTable;


    public UIPanel[] panels;

    public UILabel formationName;

    public UILabel fBufferDesc;
    public UILabel lBufferDesc;

    public UILabel fPower;

    public UILabel techName;

    public UILabel techDesc;

    public GameObject rootChangeGroup;

    public UILabel labelGroup;
    public UILabel labelFormationGrid;



    public GameObject rootChain;

    public GameObject btnFormationInfo;
    public GameObject btnChainInfo;

    public GameObject hintChain;

    public GameObject getHeroCache()
    {
        return cache[0].First.Value;
    }

    /// <summary>
    /// Returns null for an index at or past the end. With three positions, index 3 gives null; a
    /// negative index throws.
    /// </summary>
    public GameObject getPopPos(int index)
    {
        if (index < popPos.Length)
        {
            return popPos[index];
        }

        return null;
    }

    public void setFormationGrid(string name)
    {
        labelFormationGrid.text = name;
    }

    public void setFormationName(string name)
    {
        formationName.text = name;
    }

    public void setFormationBuffer(string desc)
    {
        fBufferDesc.text = desc;
    }

    public void setChainBuffer(string desc)
    {
        lBufferDesc.text = desc;
    }

    /// <summary>
    /// The number is turned into plain text, so 1250 shows as "1250".
    /// </summary>
    public void setFormationPower(int power)
    {
        fPower.text = power + "";
    }

    public void setTechName(string name)
    {
        techName.text = name;
    }

    public void setTechDesc(string desc)
    {
        techDesc.text = desc;
    }

    public void setGroupName(string groupName)
    {
        labelGroup.text = groupName;
    }

    protected OnEvent buttonCloseClick;
    protected OnEvent buttonGoClick;
    protected OnEvent buttonEmptyClick;
    protected OnEvent buttonAutoClick;
    protected OnEvent buttonCancelClick;
    protected OnEvent buttonFormationClick;
    protected OnEvent buttonBackClick;
    protected OnEvent buttonLeftClick;
    protected OnEvent buttonRightClick;
    protected OnEvent buttonFormationInfoClick;
    protected OnEvent buttonChainInfoClick;
    protected OnEvent buttonFormationInfoRelease;
    protected OnEvent buttonChainInfoRelease;


    public void registChainInfoRelease(OnEvent buttonChainInfoRelease)
    {
        this.buttonChainInfoRelease = buttonChainInfoRelease;
    }

    public void registFormationInfoRelease(OnEvent buttonFormationInfoRelease)
    {
        this.buttonFormationInfoRelease = buttonFormationInfoRelease;
    }


    public void registChainInfoClick(OnEvent buttonChainInfoClick)
    {
        this.buttonChainInfoClick = buttonChainInfoClick;
    }

    public void registFormationInfoClick(OnEvent buttonFormationInfoClick)
    {
        this.buttonFormationInfoClick = buttonFormationInfoClick;
    }

    public void registLeftClick(OnEvent buttonLeftClick)
    {
        this.buttonLeftClick = buttonLeftClick;
    }

    public void registRightClick(OnEvent buttonRightClick)
    {
        this.buttonRightClick = buttonRightClick;
    }


    public void registBackClick(OnEvent buttonBackClick)
    {
        this.buttonBackClick = buttonBackClick;
    }


    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registGoClick(OnEvent buttonGoClick)
    {
        this.buttonGoClick = buttonGoClick;
    }

    public void registEmptyClick(OnEvent buttonEmptyClick)
    {
        this.buttonEmptyClick = buttonEmptyClick;
    }

    public void registAutoClick(OnEvent buttonAutoClick)
    {
        this.buttonAutoClick = buttonAutoClick;
    }

    public void registCancelClick(OnEvent buttonCancelClick)
    {
        this.buttonCancelClick = buttonCancelClick;
    }

    public void registFormationClick(OnEvent buttonFormationClick)
    {
        this.buttonFormationClick = buttonFormationClick;
    }

    /// <summary>
    /// Release handlers forward the argument without calling UIButtonTools, unlike the click
    /// handlers below.
    /// </summary>
    private void onChainInfoRelease(System.Object arg)
    {
        if (null != buttonChainInfoRelease)
        {
            buttonChainInfoRelease(arg);
        }
        Debug.Log("onChainInfoRelease");
    }

    private void onFormationInfoRelease(System.Object arg)
    {
        if (null != buttonFormationInfoRelease)
        {
            buttonFormationInfoRelease(arg);
        }
        Debug.Log("onFormationInfoRelease");
    }

    private void onChainInfoClick(System.Object arg)
    {
        UIButtonTools.onButtonClick();

        if (null != buttonChainInfoClick)
        {
            buttonChainInfoClick(arg);
        }
        Debug.Log("onChainInfoClick");
    }

    private void onFormationInfoClick(System.Object arg)
    {
		UIButtonTools.onButtonClick();
        if (null != buttonFormationInfoClick)
        {
            buttonFormationInfoClick(arg);
        }
        Debug.Log("onFormationInfoClick");
    }

    private void onLeftClick()
    {
		UIButtonTools.onButtonClick();
        if (null != buttonLeftClick)
        {
            buttonLeftClick(null);
        }
        Debug.Log("onLeftClick");
    }

    private void onRightClick()
    {
		UIButtonTools.onButtonClick();
        if (null != buttonRightClick)
        {
            buttonRightClick(null);
        }
        Debug.Log("onRightClick");
    }


    private void onBackClick()
    {
		UIButtonTools.onButtonClick();
        if (null != buttonBackClick)
        {
            buttonBackClick(null);
        }
        Debug.Log("onBackClick");
    }

    private void onGoClick()
    {
		UIButtonTools.onButtonClick();
        if (null != buttonGoClick)
        {
            buttonGoClick(null);
        }
        Debug.Log("onGoClick");
    }

    private void onEmptyClick(System.Object arg)
    {
		UIButtonTools.onButtonClick();
        if (null != buttonEmptyClick)
        {
            buttonEmptyClick(arg);
       }
        Debug.Log("onEmptyClick");
    }

    /// <summary>
    /// The auto, cancel and formation handlers receive an argument but pass null to their
    /// callbacks. Only the empty and info handlers forward what they receive.
    /// </summary>
    private void onAutoClick(System.Object arg)
    {
		UIButtonTools.onButtonClick();
        if (null != buttonAutoClick)
        {
            buttonAutoClick(null);
        }
        Debug.Log("onAutoClick");
    }

    private void onCancelClick(System.Object arg)
    {
		UIButtonTools.onButtonClick();
        if (null != buttonCancelClick)
        {
            buttonCancelClick(null);
        }
        Debug.Log("onCancelClick");
    }

    private void onFormationClick(System.Object arg)
    {
		UIButtonTools.onButtonClick();
        if (null != buttonFormationClick)
        {
            buttonFormationClick(null);
        }
        Debug.Log("onFormationClick");
    }

    /// <summary>
    /// Every leader marker is placed at local z 10000 with its x and y kept, and then only the
    /// chosen one is returned to z 0. At most one marker sits at z 0 afterwards, and index -1
    /// leaves all of them back. An index at or past leaders.Length throws.
    /// </summary>
    public void updateGridLeader(int index)
    {
        for (int i = 0; i < leaders.Length; i++)
        {
            leaders[i].transform.localPosition = new Vector3(leaders[i].transform.localPosition.x, leaders[i].transform.localPosition.y, 10000);
        }
        if (index >= 0)
        {
            leaders[index].transform.localPosition = new Vector3(leaders[index].transform.localPosition.x, leaders[index].transform.localPosition.y, 0);
        }
    }

    /// <summary>
    /// The first pass locks every container: its collider is disabled and its sprite set to "lock"
    /// at scale 1. The second pass unlocks only the listed slots, so a slot dropped from the list
    /// goes back to locked. Example: six containers and enableList {0, 2} leave slots 0 and 2
    /// clickable with "plus" at 0.7 scale and the other four locked. A listed index outside
    /// containers throws.
    /// </summary>
    public void updateGridLock(List<int> enableList)
    {
        for (int i = 0; i < containers.Length; i++)
        {
            containers[i].collider.enabled = false;
            UIRefrence refrence = containers[i].GetComponent<UIRefrence>();
            refrence.objs[0].GetComponent<UISprite>().spriteName = "lock";
            refrence.objs[0].transform.localScale = Vector3.one;
        }

        for (int i = 0; i < enableList.Count; i++)
        {
            containers[enableList[i]].collider.enabled = true;
            UIRefrence refrence = containers[enableList[i]].GetComponent<UIRefrence>();
            refrence.objs[0].GetComponent<UISprite>().spriteName = "plus";
            refrence.objs[0].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
    }

    public void updateGroup(List<GameObject> heroList, Dictionary<System.Guid, int> groupID, OnEvent onTableChange)
    {
        GameObject item = heroTable;
        // Destroy takes effect at the end of the frame, so childCount stays the same while this
        // loop runs. DetachChildren then empties the table at once, so the new cells are not mixed
        // with the dying ones.
        for (int i = 0; i < item.transform.childCount; i++)
        {
            Transform child = item.transform.GetChild(i);
            GameObject.Destroy(child.gameObject);
        }
        item.transform.DetachChildren();



        for (int i = 0; i < heroList.Count; i++)
        {
            GameObject cell = heroList[i];
            cell.transform.parent = item.transform;
            cell.transform.localPosition = Vector3.zero;
            cell.transform.localScale = new Vector3(1, 1, 1);

            // Each cell needs a HeroHeadComponent in its hierarchy, or the lines below throw a
            // NullReferenceException.
            HeroHeadComponent hero = cell.GetComponentInChildren<HeroHeadComponent>();

            if (null == hero.gameObject.GetComponent<UIFormationDragItem>())
            {
                hero.gameObject.AddComponent<UIFormationDragItem>();
            }


            // Tells NGUI widgets under the cell that their parent changed after the reparenting
            // above.
            NGUITools.MarkParentAsChanged(cell);
            UIFormationDragItem df = cell.GetComponentInChildren<UIFormationDragItem>();
            // The hero's UniqueID picks a container index, so groupID[id] = 2 makes containers[2]
            // the owner. A hero missing from groupID throws KeyNotFoundException. lastContainer
            // starts equal to the owner, so the item begins in a settled state.
            df.ownerContainer = containers[groupID[hero.getHero().Hero.UniqueID]].GetComponent<UIFormationDragDropContainer>();
            df.lastContainer = df.ownerContainer;
            df.reposion();
            df.registerUpdateChange(onTableChange);
        }


    }


    public void updateChainList(List<CYMEZO.Game.BuffSource> chainList)
    {
        // The hint shows only when there are no chains.
        if (chainList.Count > 0)
        {
            hintChain.SetActive(false);
        }
        else
        {
            hintChain.SetActive(true);
        }
        if (null != rootChain)
        {
            int index = rootChain.transform.childCount;

            // A negative count skips the loop: extra buttons are never destroyed and are only
            // deactivated below.
            int addChildCount = chainList.Count - rootChain.transform.childCount;
            for (int i = 0; i < addChildCount; i++)
            {
                // New buttons are appended after the existing children, and args gets the running
                // child index. With 2 children and 5 chains, three buttons are created with args
                // "2", "3" and "4".
                GameObject btn = NGUITools.AddChild(rootChain, btnChainInfo);
                UIButtonMessageWithArg[] compent = btn.GetComponents<UIButtonMessageWithArg>();
                for (int j = 0; j < compent.Length; j++)
                {
                    compent[j].args = index + "";
                }
                index++;
            }

            for (int i = 0; i < rootChain.transform.childCount; i++)
            {
                Transform item = rootChain.transform.GetChild(i);


                // Child i shows chain i. Its label gets the name, and its icon is "icon_chain"
                // plus the chain type, so type 3 gives "icon_chain3". Children beyond the list are
                // hidden.
                if (i < chainList.Count)
                {
                    item.gameObject.SetActive(true);
                    UIRefrence refrence = item.GetComponent<UIRefrence>();
                    refrence.objs[1].GetComponent<UILabel>().text = chainList[i].Name;
                    int type = COTK.Helpers.ChainHelper.GetChainType(chainList[i]);
                    refrence.objs[0].GetComponent<UISprite>().spriteName = "icon_chain" + type;
                }
                else{
                        item.gameObject.SetActive(false);
                }
            }

            rootChain.GetComponent<UIGrid>().repositionNow = true;

        }
    }
}
