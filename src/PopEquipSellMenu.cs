/*
 * Drives a pop-up equipment panel that switches between sell, use and hero-list sub-panels. It
 * fills its labels and four item slots from strings and objects the caller supplies, and forwards
 * button presses to callbacks the caller registers. The caller sets content through the set
 * methods, picks a sub-panel with a show method, and picks an action button with a show…Btn
 * method. Click handlers check isOpenedUI, call the matching callback with null and, for sell,
 * detail and use, then play both tweeners. Opening pushes root onto the pop manager; closing pops
 * it, parks every sub-panel, rewinds the tweeners and empties the item slots.
 */
using UnityEngine;

public class PopEquipSellMenu : ui.UIWithDynamicComponent
{
    /// <summary>
    /// Callbacks stored by the regist methods. Each stays null until registered, and every invoker
    /// checks for null before calling it.
    /// </summary>
    protected OnEvent buttonSellClick;
    protected OnEvent buttonDetailClick;
    protected OnEvent buttonBackClick;
    protected OnEvent buttonConfirmSellClick;
    protected OnEvent buttonMinusClick;
    protected OnEvent buttonPlusClick;
    protected OnEvent DetailMoveOverCallBack;
    protected OnEvent SellMoveOverCallBack;
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonMaxClick;
    protected OnEvent buttonMergeClick;
    protected OnEvent buttonUseClick;
    protected OnEvent buttonConfirmUseClick;

    /// <summary>
    /// The panel pushed onto the pop manager in open and popped again in onCloseComplete, so the
    /// two calls stay paired.
    /// </summary>
    public UIPanel root;
    public UIGrid heroGrid;

    public GameObject rootSellContent;
    public GameObject rootUseContent;
    public GameObject rootHeroListContent;
    
    public UILabel labelSingleCost;
    public UILabel labelSellNum;
    public UILabel labelNowSellCost;
    public UILabel labelEquipDesc;
    public UILabel labelEquipName;
    public UILabel labelEquipProp;
    public UILabel labelItemName;
    public UILabel labelEquipLimit;
    public UILabel labelEquipNum;
    public UILabel labelSellItemName;
    public UILabel labelUseNum;
    public UILabel labelUseItemName;

    /// <summary>
    /// Both tweeners are played together by the sell, detail and use handlers, and both are rewound
    /// in onCloseComplete.
    /// </summary>
    public UITweener tweenerDetail;
    public UITweener tweenerSell;

    public GameObject equipItemPos;
    public GameObject equipItemSellPos;
    public GameObject equipItemHeroPos;
    public GameObject equipItemUsePos;
    public GameObject equipHeroPos;
    public GameObject btnMerge;
    public GameObject btnDetail;
    public GameObject btnUse;
    public GameObject btnUseDisable;
    public GameObject btnDetailDisable;
    public GameObject propBG;

    public override void open()
    {
        ui.UIPopManager.getInstence().pushWindows(root);
        base.open();
    }
    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        ui.UIPopManager.getInstence().popWindows(root);
        // Parks all three sub-panels at y 3000 instead of deactivating them, so the next open
        // shows none until a show method moves one to the origin.
        rootUseContent.transform.localPosition = new Vector3(0, 3000, 0);
        rootSellContent.transform.localPosition = new Vector3(0, 3000, 0);
        rootHeroListContent.transform.localPosition = new Vector3(0, 3000, 0);
        // Zeroes each tweener's position and rewinds it, so the next sell, detail or use press
        // plays from the starting pose rather than from where the last play ended.
        this.tweenerDetail.transform.localPosition = Vector3.zero;
        this.tweenerDetail.ResetToBeginning();
        this.tweenerSell.transform.localPosition = Vector3.zero;
        this.tweenerSell.ResetToBeginning();
        // Destroys only the child at index 0; DetachChildren then unparents every child at once,
        // because Destroy takes effect only at the end of the frame and the slot would otherwise
        // still report a child.
        if (equipItemPos.transform.childCount > 0)
        {
            Transform instance = equipItemPos.transform.GetChild(0);
            Destroy(instance.gameObject);
            equipItemPos.transform.DetachChildren();
        }
        // The same clearing is repeated for the sell, hero and use slots.
        if (equipItemSellPos.transform.childCount > 0)
        {
            Transform instance = equipItemSellPos.transform.GetChild(0);
            Destroy(instance.gameObject);
            equipItemSellPos.transform.DetachChildren();
        }
        if (equipItemHeroPos.transform.childCount > 0)
        {
            Transform instance = equipItemHeroPos.transform.GetChild(0);
            Destroy(instance.gameObject);
            equipItemHeroPos.transform.DetachChildren();
        }
        if (equipItemUsePos.transform.childCount > 0)
        {
            Transform instance = equipItemUsePos.transform.GetChild(0);
            Destroy(instance.gameObject);
            equipItemUsePos.transform.DetachChildren();
        }
        base.onCloseComplete();
    }

    /// <summary>
    /// Reads the head of the list stored at index 0 of the inherited cache; it does not look at
    /// equipItemPos.
    /// </summary>
    public GameObject getEquipItem()
    {
        return cache[0].First.Value;
    }

    /// <summary>
    /// Setting transform.parent keeps the object's world position and scale, so local position and
    /// scale are reset afterwards to sit the item at the slot origin at unit scale. NGUI is then
    /// told the parent changed so the item's widgets pick up their new panel.
    /// </summary>
    public void setEquipItem(GameObject sellItem)
    {
        sellItem.transform.parent = equipItemPos.transform;
        sellItem.transform.localPosition = Vector3.zero;
        sellItem.transform.localScale = new Vector3(1, 1, 1);
        NGUITools.MarkParentAsChanged(sellItem);
    }

    /// <summary>
    /// setSellEquipItem, setUseEquipItem and setHeroEquipItem repeat setEquipItem's placement steps
    /// for the sell, use and hero slots.
    /// </summary>
    public void setSellEquipItem(GameObject sellItem)
    {
        sellItem.transform.parent = equipItemSellPos.transform;
        sellItem.transform.localPosition = Vector3.zero;
        sellItem.transform.localScale = new Vector3(1, 1, 1);
        NGUITools.MarkParentAsChanged(sellItem);
    }

    public void setUseEquipItem(GameObject sellItem)
    {
        sellItem.transform.parent = equipItemUsePos.transform;
        sellItem.transform.localPosition = Vector3.zero;
        sellItem.transform.localScale = new Vector3(1, 1, 1);
        NGUITools.MarkParentAsChanged(sellItem);
    }

    public void setHeroEquipItem(GameObject sellItem)
    {
        sellItem.transform.parent = equipItemHeroPos.transform;
        sellItem.transform.localPosition = Vector3.zero;
        sellItem.transform.localScale = new Vector3(1, 1, 1);
        NGUITools.MarkParentAsChanged(sellItem);
    }

    /// <summary>
    /// The label setters copy the given string as is; any formatting, such as a currency or count
    /// layout, must already be in the string.
    /// </summary>
    public void setSingleCost(string cost)
    {
        this.labelSingleCost.text = cost;
    }

    public void setUseNum(string num)
    {
        this.labelUseNum.text = num;
    }

    public void setUseItemName(string name)
    {
        this.labelUseItemName.text = name;
    }

    public void setSellItemName(string name)
    {
        this.labelSellItemName.text = name;
    }

    public void setNowSellCost(string cost)
    {
        this.labelNowSellCost.text = cost;
    }

    public void setSellNum(string num)
    {
        this.labelSellNum.text = num;
    }

    public void setEquipNum(string num)
    {
        this.labelEquipNum.text = num;
    }

    public void setEquipLimit(string limit)
    {
        this.labelEquipLimit.text = limit;
    }

    public void setItemName(string name)
    {
        this.labelItemName.text = name;
    }

    public void setEquipDesc(string desc)
    {
        this.labelEquipDesc.text = desc;
    }

    public void setEquipName(string name)
    {
        this.labelEquipName.text = name;
    }

    public void setEquipProp(string prop)
    {
        this.labelEquipProp.text = prop;
        // The background behind the property text is shown only for non-empty text. For example,
        // null or "" hides it, while any other string, even a single space, shows it.
        if(prop == null || prop.Equals(string.Empty))
        {
            utils.NGUItools.ShowGameObject(propBG, false, 0f);
        }
        else
        {
            utils.NGUItools.ShowGameObject(propBG, true, 0f);
        }
    }

    /// <summary>
    /// Each regist method overwrites the earlier callback, so only the last one registered for a
    /// button is called, and registering null silences that button.
    /// </summary>
    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registConfirmUseClick(OnEvent buttonConfirmUseClick)
    {
        this.buttonConfirmUseClick = buttonConfirmUseClick;
    }

    public void registUseClick(OnEvent buttonUseClick)
    {
        this.buttonUseClick = buttonUseClick;
    }

    public void registBackClick(OnEvent buttonBackClick)
    {
        this.buttonBackClick = buttonBackClick;
    }

    public void registSellClick(OnEvent buttonSellClick)
    {
        this.buttonSellClick = buttonSellClick;
    }

    public void registDetailClick(OnEvent buttonDetailClick)
    {
        this.buttonDetailClick = buttonDetailClick;
    }

    public void registConfirmSellClick(OnEvent buttonConfirmSellClick)
    {
        this.buttonConfirmSellClick = buttonConfirmSellClick;
    }

    public void registMinusClick(OnEvent buttonMinusClick)
    {
        this.buttonMinusClick = buttonMinusClick;
    }

    public void registPlusClick(OnEvent buttonPlusClick)
    {
        this.buttonPlusClick = buttonPlusClick;
    }
    public void registSellMoveOverClick(OnEvent SellMoveOverCallBack)
    {
        this.SellMoveOverCallBack = SellMoveOverCallBack;
    }

    public void registDetailMoveOverClick(OnEvent DetailMoveOverCallBack)
    {
        this.DetailMoveOverCallBack = DetailMoveOverCallBack;
    }

    public void registMaxClick(OnEvent buttonMaxClick)
    {
        this.buttonMaxClick = buttonMaxClick;
    }

    public void registMergeClick(OnEvent buttonMergeClick)
    {
        this.buttonMergeClick = buttonMergeClick;
    }

    /// <summary>
    /// The click handlers share one pattern: ignore the press unless isOpenedUI is true, call
    /// UIButtonTools' click hook, then call the registered callback with a null argument.
    /// </summary>
    private void onConfirmUseClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonConfirmUseClick != null)
        {
            buttonConfirmUseClick(null);
        }
        Debug.Log("onConfirmUseClick");
    }

    private void onUseClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonUseClick != null)
        {
            buttonUseClick(null);
        }
        // The tweeners play after the callback returns, so content the callback sets is already in
        // place when the tweens start.
        this.tweenerDetail.Play();
        this.tweenerSell.Play();
        Debug.Log("onUseClick");
    }

    private void onMergeClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonMergeClick != null)
        {
            buttonMergeClick(null);
        }
        Debug.Log("onMergeClick");
    }
    private void onCloseClick()
    {
        if(!isOpenedUI())
        {
            return;
        }
        // Close and back call the cancel hook rather than the click hook used by the other
        // buttons.
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    private void onConfirmClick()
    {
        if(!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onConfirmClick");
    }

    private void onMaxClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonMaxClick != null)
        {
            buttonMaxClick(null);
        }
        Debug.Log("onMaxClick");
    }

    /// <summary>
    /// Unlike the click handlers, both move-over entry points skip the isOpenedUI check and the
    /// button hook, so they forward to their callbacks whenever they are called.
    /// </summary>
    public void onDetailMoveOver()
    {
        if (this.DetailMoveOverCallBack != null)
        {
            this.DetailMoveOverCallBack(null);
        }
    }

    public void onSellMoveOver()
    {
        if (this.SellMoveOverCallBack != null)
        {
            this.SellMoveOverCallBack(null);
        }
    }

    private void onDetailClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonDetailClick != null)
        {
            buttonDetailClick(null);
        }
        this.tweenerDetail.Play();
        this.tweenerSell.Play();
        Debug.Log("onDetailClick");
    }

    private void onSellClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonSellClick != null)
        {
            buttonSellClick(null);
        }
        this.tweenerDetail.Play();
        this.tweenerSell.Play();
        Debug.Log("onSellClick");
    }

    private void onMinusClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonMinusClick != null)
        {
            buttonMinusClick(null);
        }
        Debug.Log("onMinusClick");
    }

    private void onPlusClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonPlusClick != null)
        {
            buttonPlusClick(null);
        }
        Debug.Log("onPlusClick");
    }

    private void onConfirmSellClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonConfirmSellClick != null)
        {
            buttonConfirmSellClick(null);
        }
        Debug.Log("onConfirmSellClick");
    }

    private void onBackClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonCancel();
        if (buttonBackClick != null)
        {
            buttonBackClick(null);
        }
        Debug.Log("onBackClick");
    }

    public void showSellMenu()
    {
        // After each of the three show methods exactly one sub-panel sits at the origin and the
        // other two are parked at y 3000.
        rootSellContent.transform.localPosition = Vector3.zero;
        rootUseContent.transform.localPosition = new Vector3(0, 3000, 0);
        rootHeroListContent.transform.localPosition = new Vector3(0, 3000, 0);

    }

    public void showHeroList()
    {
        rootHeroListContent.transform.localPosition = Vector3.zero;
        rootUseContent.transform.localPosition = new Vector3(0, 3000, 0);
        rootSellContent.transform.localPosition = new Vector3(0, 3000, 0);
    }

    public void showUseMenu()
    {
        rootUseContent.transform.localPosition = Vector3.zero;
        rootHeroListContent.transform.localPosition = new Vector3(0, 3000, 0);
        rootSellContent.transform.localPosition = new Vector3(0, 3000, 0);
    }

    /// <summary>
    /// After each of the three show…Btn methods, exactly one of the five button objects is visible.
    /// </summary>
    public void showMergeBtn()
    {
        utils.NGUItools.ShowGameObject(btnMerge, true, 0f);
        utils.NGUItools.ShowGameObject(btnDetail, false, 0f);
        utils.NGUItools.ShowGameObject(btnUse, false, 0f);
        utils.NGUItools.ShowGameObject(btnUseDisable, false, 0f);
        utils.NGUItools.ShowGameObject(btnDetailDisable, false, 0f);
    }

    public void showDetailBtn(bool canUse)
    {
        utils.NGUItools.ShowGameObject(btnMerge, false, 0f);
        utils.NGUItools.ShowGameObject(btnUse, false, 0f);
        utils.NGUItools.ShowGameObject(btnUseDisable, false, 0f);
        // canUse chooses between the live detail button and its disabled twin; the merge and use
        // buttons stay hidden either way.
        if (canUse)
        {
            utils.NGUItools.ShowGameObject(btnDetail, true, 0f);
            utils.NGUItools.ShowGameObject(btnDetailDisable, false, 0f);
        }
        else
        {
            utils.NGUItools.ShowGameObject(btnDetail, false, 0f);
            utils.NGUItools.ShowGameObject(btnDetailDisable, true, 0f);
        }
    }

    public void showUseBtn(bool canUse)
    {
        utils.NGUItools.ShowGameObject(btnMerge, false, 0f);
        utils.NGUItools.ShowGameObject(btnDetail, false, 0f);
        utils.NGUItools.ShowGameObject(btnDetailDisable, false, 0f);
        // The same choice is made for the use button, with merge and both detail buttons hidden.
        if (canUse)
        {
            utils.NGUItools.ShowGameObject(btnUse, true, 0f);
            utils.NGUItools.ShowGameObject(btnUseDisable, false, 0f);
        }
        else
        {
            utils.NGUItools.ShowGameObject(btnUse, false, 0f);
            utils.NGUItools.ShowGameObject(btnUseDisable, true, 0f);
        }
    }

}
