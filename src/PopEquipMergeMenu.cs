/*
 * Drives an equipment-merge pop-up whose merge content holds either a numbered list of battles or
 * one of several grids of ingredient objects, alongside item slots, labels and two tweened parts.
 * The owner fills labels and slots through setters and builds content with updateMergeGetList or
 * updateMergeGrid. It then picks what shows with showMergeList or showMergeGrid, and one action
 * button with the show*Button methods. Clicks are forwarded to callbacks the owner registered.
 * onCloseComplete destroys the list rows and item-slot objects, hides parts and buttons and
 * rewinds the tweeners, so each opening starts empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DrasaNia.Framework;
using CYMEZO.Game;
using COTK.Controllers.Helpers;

public class PopEquipMergeMenu : ui.UIWithDynamicComponent
{
    protected OnEvent buttonEquipClick; // 按钮点击
    protected OnEvent buttonMergeClick;
    protected OnEvent buttonBackClick;
    protected OnEvent buttonHistoryClick;
    protected OnEvent buttonMergeItemClick;
    protected OnEvent buttonGetItemClick;
    protected OnEvent DetailMoveOverCallBack;
    protected OnEvent MergeMoveOverCallBack;
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonMergeFormClick;

    // 组件
    public UIPanel root;

    public UIGrid mergelistRoot;
    public UIGrid historylistRoot;
    public GameObject mergelistItem;
    public GameObject historylistItem;

    public GameObject rootMergeGrid;
    public GameObject rootMergeList;
    public GameObject rootHistory;

    public GameObject[] subMergeGrid;

    public GameObject rootMergeContent;
    public GameObject mergeItem;

    public GameObject buttonConfirm;
    public GameObject buttonEquip;
    public GameObject buttonMergeForm;
    public GameObject buttonFrom;

    public GameObject equipItemPos;
    public GameObject equipItemBasePos;
    public GameObject equipItemCurrentPos;

    public UILabel labelMergeCost;
    public UILabel labelEquipDesc;
    public UILabel labelEquipName;
    public UILabel labelEquipProp;
    public UILabel labelMergeItemName;
    public UILabel labelEquipLimit;
    public UILabel labelEquipNum;
    public UISprite mergeListBG;

    public UITweener tweenerDetail;
    public UITweener tweenerMerge;
    public UIScrollView listPanel;

    public GameObject propBG;

    /// <summary>
    /// Sprite names indexed by the id passed to setMergeListBG; valid ids are 0 to 4, e.g. 3
    /// selects levelTree3.
    /// </summary>
    private string[] mergeBGName = new string[] { "", "levelTree1", "levelTree2", "levelTree3", "levelTree4" };

    public override void open()
    {
        ui.UIPopManager.getInstence().pushWindows(root);
        // Sets the window's local z to -3000 before the base open; x and y are reset to 0 as well.
        this.transform.localPosition = new Vector3(0f, 0f, -3000f);
        base.open();
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        ui.UIPopManager.getInstence().popWindows(this.root);

        // Destroy only takes effect at the end of the frame, so childCount does not shrink inside
        // these loops, and DetachChildren is what empties the grids immediately.
        GameObject root = historylistRoot.gameObject;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Transform node = root.transform.GetChild(i);
            GameObject.Destroy(node.gameObject);
        }
        root.transform.DetachChildren();

        root = mergelistRoot.gameObject;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Transform node = root.transform.GetChild(i);
            GameObject.Destroy(node.gameObject);
        }
        root.transform.DetachChildren();

        // Hidden parts are moved to local y 3000 rather than deactivated; showMergeGrid and
        // showMergeList bring them back to zero.
        rootMergeContent.transform.localPosition = new Vector3(0, 3000f, 0);
        for (int i = 0; i < subMergeGrid.Length; i++)
        {
            subMergeGrid[i].transform.localPosition = new Vector3(0, 3000f, 0);
        }

        removeAllButton();

        // Each item slot is cleared by destroying its child 0 and then detaching all of its
        // children.
        if (equipItemPos.transform.childCount > 0)
        {
            Transform node = equipItemPos.transform.GetChild(0);
            GameObject.Destroy(node.gameObject);
            equipItemPos.transform.DetachChildren();
        }
        if (equipItemBasePos.transform.childCount > 0)
        {
            Transform node = equipItemBasePos.transform.GetChild(0);
            GameObject.Destroy(node.gameObject);
            equipItemBasePos.transform.DetachChildren();
        }
        if (equipItemCurrentPos.transform.childCount > 0)
        {
            Transform node = equipItemCurrentPos.transform.GetChild(0);
            GameObject.Destroy(node.gameObject);
            equipItemCurrentPos.transform.DetachChildren();
        }

        // Returning both tweened parts to zero and rewinding the tweeners means the next
        // onMergeFormClick plays them from the start again.
        tweenerDetail.transform.localPosition = Vector3.zero;
        tweenerDetail.ResetToBeginning();
        tweenerMerge.transform.localPosition = Vector3.zero;
        tweenerMerge.ResetToBeginning();

        base.onCloseComplete();
    }

    /// <summary>
    /// Returns the first object in slot 0 of the inherited cache; getEquipSmallItem does the same
    /// for slot 1.
    /// </summary>
    public GameObject getEquipItem()
    {
        return this.cache[0].First.Value;
    }

    public GameObject getEquipSmallItem()
    {
        return this.cache[1].First.Value;
    }

    /// <summary>
    /// Puts the given object into the item slot at zero offset and unit scale; MarkParentAsChanged
    /// lets NGUI widgets under it find their panel again after the reparenting.
    /// </summary>
    public void setMergeItem(GameObject mergeItem)
    {
        mergeItem.transform.parent = equipItemPos.transform;
        mergeItem.transform.localPosition = Vector3.zero;
        mergeItem.transform.localScale = new Vector3(1, 1, 1);
        NGUITools.MarkParentAsChanged(mergeItem);
    }
    public void setMergeBaseItem(GameObject mergeItem)
    {
        mergeItem.transform.parent = equipItemBasePos.transform;
        mergeItem.transform.localPosition = Vector3.zero;
        mergeItem.transform.localScale = new Vector3(1, 1, 1);
        NGUITools.MarkParentAsChanged(mergeItem);
    }

    /// <summary>
    /// Unlike setMergeItem and setMergeBaseItem, this replaces the slot's current child: the old
    /// one is destroyed and detached before the new object is parented.
    /// </summary>
    public void setMergeCurrentItem(GameObject mergeItem)
    {
        if (equipItemCurrentPos.transform.childCount > 0)
        {
            Transform node = equipItemCurrentPos.transform.GetChild(0);
            GameObject.Destroy(node.gameObject);
            equipItemCurrentPos.transform.DetachChildren();
        }
        mergeItem.transform.parent = equipItemCurrentPos.transform;
        mergeItem.transform.localPosition = Vector3.zero;
        mergeItem.transform.localScale = new Vector3(1, 1, 1);
        NGUITools.MarkParentAsChanged(mergeItem);
    }

    public void setEquipNum(string num)
    {
        labelEquipNum.text = num;
    }

    /// <summary>
    /// The label's parent is expected to carry a UILabel too; both get the same color so the
    /// caption and the value match.
    /// </summary>
    public void setEquipLimit(string limit, Color color)
    {
        labelEquipLimit.transform.parent.GetComponent<UILabel>().color = color;
        labelEquipLimit.text = limit;
        labelEquipLimit.color = color;
    }

    public void setMergeListBG(int id)
    {
        mergeListBG.spriteName = mergeBGName[id];
    }

    public void setMergeItemName(string name)
    {
        labelMergeItemName.text = name;
    }

    public void setEquipDesc(string desc)
    {
        labelEquipDesc.text = desc;
    }

    public void setEquipName(string name)
    {
        labelEquipName.text = name;
    }

    /// <summary>
    /// Null or empty text hides the background behind the property label; any other text shows it.
    /// </summary>
    public void setEquipProp(string prop)
    {
        labelEquipProp.text = prop;
        if (prop == null || prop.Equals(string.Empty))
        {
            utils.NGUItools.ShowGameObject(propBG, false);
        }
        else
        {
            utils.NGUItools.ShowGameObject(propBG, true);
        }
    }

    public void setMergeCost(string cost)
    {
        labelMergeCost.text = cost;
    }

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }
    public void registBackClick(OnEvent buttonBackClick)
    {
        this.buttonBackClick = buttonBackClick;
    }

    public void registEquipClick(OnEvent buttonEquipClick)
    {
        this.buttonEquipClick = buttonEquipClick;
    }

    public void registMergeClick(OnEvent buttonMergeClick)
    {
        this.buttonMergeClick = buttonMergeClick;
    }

    public void registHistoryItemClick(OnEvent buttonHistoryClick)
    {
        this.buttonHistoryClick = buttonHistoryClick;
    }

    public void registMergeItemClick(OnEvent buttonMergeItemClick)
    {
        this.buttonMergeItemClick = buttonMergeItemClick;
    }

    public void registGetItemClick(OnEvent buttonGetItemClick)
    {
        this.buttonGetItemClick = buttonGetItemClick;
    }

    public void registMergeMoveOverClick(OnEvent MergeMoveOverCallBack)
    {
        this.MergeMoveOverCallBack = MergeMoveOverCallBack;
    }

    public void registDetailMoveOverClick(OnEvent DetailMoveOverCallBack)
    {
        this.DetailMoveOverCallBack = DetailMoveOverCallBack;
    }

    public void registMergeFormClick(OnEvent buttonMergeFormClick)
    {
        this.buttonMergeFormClick = buttonMergeFormClick;
    }

    void onCloseClick()
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }
    /// <summary>
    /// Confirm reports through the close callback, but it uses the normal click helper instead of
    /// the cancel one.
    /// </summary>
    void onConfirmClick()
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonClick();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onConfirmClick");
    }

    /// <summary>
    /// Unlike the other handlers this one is public; the callback runs first and then both tweeners
    /// play.
    /// </summary>
    public void onMergeFormClick()
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonClick();
        if (buttonMergeFormClick != null)
        {
            buttonMergeFormClick(null);
        }

        tweenerDetail.Play();
        tweenerMerge.Play();

        Debug.Log("onMergeFormClick");
    }

    /// <summary>
    /// Forwards to the registered callback with no isOpenedUI check, so it also fires while the
    /// window is not open; onMergeMoveOver works the same way.
    /// </summary>
    void onDetailMoveOver()
    {
        if (DetailMoveOverCallBack != null)
            DetailMoveOverCallBack(null);
    }

    void onMergeMoveOver()
    {
        if (MergeMoveOverCallBack != null)
            MergeMoveOverCallBack(null);
    }

    void onGetItemClick(object arg)
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonClick();
        if (buttonGetItemClick != null)
        {
            buttonGetItemClick(arg);
        }
        Debug.Log("onGetItemClick");
    }

    void onMergeItemClick(object arg)
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonClick();
        if (buttonMergeItemClick != null)
        {
            buttonMergeItemClick(arg);
        }
        Debug.Log("onMergeItemClick");
    }

    void onHistoryItemClick(object arg)
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonClick();
        if (buttonHistoryClick != null)
        {
            buttonHistoryClick(arg);
        }
        Debug.Log("onHistoryItemClick");
    }

    void onMergeClick(object arg)
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonClick();
        if (buttonMergeClick != null)
        {
            buttonMergeClick(arg);
        }
        Debug.Log("onMergeClick");
    }

    void onEquipClick(object arg)
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonClick();
        if (buttonEquipClick != null)
        {
            buttonEquipClick(arg);
        }
        Debug.Log("onEquipClick");
    }

    void onBackClick()
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonCancel();
        if (buttonBackClick != null)
        {
            buttonBackClick(null);
        }
        Debug.Log("onBackClick");
    }

    /// <summary>
    /// Adds a new row built from historylistItem under the history grid and puts the given object
    /// into the row's second referenced slot, objs[1], so the prefab's UIRefrence needs at least
    /// two entries. Rows are only appended here; onCloseComplete removes them.
    /// </summary>
    public void addHistoryList(GameObject history)
    {
        GameObject root = historylistRoot.gameObject;
        GameObject content = NGUITools.AddChild(root, historylistItem);
        UIRefrence refrence = content.GetComponent<UIRefrence>();
        history.transform.parent = refrence.objs[1].transform;

        history.transform.localPosition = Vector3.zero;
        history.transform.localScale = new Vector3(1, 1, 1);

        historylistRoot.repositionNow = true;

        NGUITools.MarkParentAsChanged(history);
    }

    /// <summary>
    /// Rebuilds the list of battles, with one row per Redirection whose ID parses as an integer and
    /// names a known CampaignSource; unknown ids are skipped.
    /// </summary>
    public void updateMergeGetList(List<Redirection> children)
    {
        GameObject root = mergelistRoot.gameObject;
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Transform node = root.transform.GetChild(i);
            GameObject.Destroy(node.gameObject);
        }
        root.transform.DetachChildren();

        int index = 0;
        foreach (Redirection redirection in children)
        {
            // int.Parse throws on an ID that is not an integer, which stops the rebuild partway
            // through.
            int battleId = int.Parse(redirection.ID);
            CampaignSource battle = SourceCache<CampaignSource>.GetSource(battleId);

            if (battle == null)
            {
                continue;
            }

            GameObject content = NGUITools.AddChild(root, mergelistItem);
            UIRefrence refrence = content.GetComponent<UIRefrence>();
            UILabel label = refrence.objs[0].GetComponent<UILabel>();
            string sp = "    ";
            // Prefix must hold three dash-separated integers, e.g. "3-2-5" gives chapter 3, guest
            // 2 and battleNum 5.
            string[] ss = battle.Prefix.Split(new char[] { '-' });
            int chapter = int.Parse(ss[0]);
            int guest = int.Parse(ss[1]);
            int battleNum = int.Parse(ss[2]);
            // A row is grey when a battle that is not time-limited fails
            // CheckCampaignBattleCanOpen, or when a time-limited one is not accessible by its
            // CampaignID; otherwise it is white.
            if (!CampaignHelper.CheckCampaignBattleCanOpen(chapter, guest, battleNum, battle.Type)
                && battle.Type != CampaignType.TimeLimit)
            {
                label.color = Color.grey;
            }
            else if (battle.Type == CampaignType.TimeLimit &&
                    !ActivityCampaignHelper.IsAccessible(battle.CampaignID))
            {
                label.color = Color.grey;
            }
            else
            {
                label.color = Color.white;
            }
            // index only grows for rows actually added, so numbering has no gaps: three
            // redirections whose second is unknown give rows numbered 1 and 2.
            label.text = "" + (index + 1) + ".  " + battle.Name + sp;
            UIButtonMessageWithArg messageWithArg = content.GetComponent<UIButtonMessageWithArg>();
            // The button argument is a type tag plus the prefix: Main gives "a-", Elite gives "e-"
            // and anything else gives "b-", e.g. an Elite battle with prefix 3-2-5 sends
            // "e-3-2-5".
            if (battle.Type == CampaignType.Main)
            {
                messageWithArg.args = "a-" + battle.Prefix;
            }
            else if (battle.Type == CampaignType.Elite)
            {
                messageWithArg.args = "e-" + battle.Prefix;
            }
            else
            {
                messageWithArg.args = "b-" + battle.Prefix;
            }
            index++;
        }
        // After the rows change, the grid is told to lay out again and the scroll view is returned
        // to its start.
        mergelistRoot.repositionNow = true;
        listPanel.ResetPosition();
    }

    /// <summary>
    /// Fills sub-grid index: slot j gets children[j] after its old first child is destroyed and all
    /// of its children are detached. children needs at least as many entries as there are slots;
    /// extra entries are ignored, and too few make the indexer throw.
    /// </summary>
    public void updateMergeGrid(List<GameObject> children, int index)
    {
        UIRefrence refrence = subMergeGrid[index].GetComponent<UIRefrence>();
        for (int j = 0; j < refrence.objs.Length; j++)
        {
            if (refrence.objs[j].transform.childCount > 0)
            {
                Transform node = refrence.objs[j].transform.GetChild(0);
                GameObject.Destroy(node.gameObject);
            }

            refrence.objs[j].transform.DetachChildren();

            children[j].transform.parent = refrence.objs[j].transform;
            children[j].transform.localPosition = Vector3.zero;
            children[j].transform.localScale = new Vector3(1, 1, 1);

            NGUITools.MarkParentAsChanged(children[j]);
        }
    }

    /// <summary>
    /// Shows the merge grid part with only sub-grid index in place; all the other sub-grids, and
    /// the list part, go to y 3000. An index outside subMergeGrid throws after the others have
    /// already been moved.
    /// </summary>
    public void showMergeGrid(int index)
    {
        rootMergeContent.transform.localPosition = Vector3.zero;
        rootMergeGrid.transform.localPosition = Vector3.zero;
        rootMergeList.transform.localPosition = new Vector3(0, 3000f, 0);
        for (int i = 0; i < subMergeGrid.Length; i++)
        {
            subMergeGrid[i].transform.localPosition = new Vector3(0, 3000f, 0);
        }

        subMergeGrid[index].transform.localPosition = Vector3.zero;
    }

    public void showMergeList()
    {
        rootMergeContent.transform.localPosition = Vector3.zero;
        rootMergeList.transform.localPosition = Vector3.zero;
        rootMergeGrid.transform.localPosition = new Vector3(0, 3000f, 0);
    }

    /// <summary>
    /// Hides all four action buttons; each show*Button method calls this first, so exactly one of
    /// them is visible afterwards.
    /// </summary>
    void removeAllButton()
    {
        utils.NGUItools.ShowGameObject(buttonConfirm, false);
        utils.NGUItools.ShowGameObject(buttonEquip, false);
        utils.NGUItools.ShowGameObject(buttonMergeForm, false);
        utils.NGUItools.ShowGameObject(buttonFrom, false);
    }

    public void showConfirmButton()
    {
        removeAllButton();
        utils.NGUItools.ShowGameObject(buttonConfirm, true);
    }

    public void showEquipButton()
    {
        removeAllButton();
        utils.NGUItools.ShowGameObject(buttonEquip, true);
    }

    public void showMergeFormButton()
    {
        removeAllButton();
        utils.NGUItools.ShowGameObject(buttonMergeForm, true);
    }

    public void showFromListButton()
    {
        removeAllButton();
        utils.NGUItools.ShowGameObject(buttonFrom, true);
    }
}
