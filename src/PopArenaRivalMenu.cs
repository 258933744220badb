/*
 * Shows a rival's details before a challenge. Setters fill the rank, power, name, level and
 * rank-name labels, setIcon places the rival's icon, and updateFormation fills the grid with
 * objects the caller builds. The grid is emptied again when closing completes, after the popup
 * leaves the stack, so a reopened popup starts with no old formation. Challenge and close clicks
 * are ignored while isOpenedUI() is false; otherwise they pass null to their callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using ui;

public class PopArenaRivalMenu : UIComponent
{

    protected OnEvent buttonCloseClick;
    protected OnEvent buttonChallengeClick;
    public UIPanel root;
    public UILabel LabelRank;
    public UILabel LabelPower;
    public UILabel LabelName;
    public UILabel LabelLV;
    public UILabel LabelRankName;
    public GameObject IconPos;
    public GameObject buttonChallenge;
    public UIGrid FormationGrid;
    public GameObject labelFormation;
    public GameObject labelDefenceFormation;


    public override void open()
    {

        UIPopManager.getInstence().pushWindows(root);
        base.open();
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        UIPopManager.getInstence().popWindows(root);
        // Unity defers Destroy to the end of the frame, so the loop walks a stable childCount.
        // DetachChildren then takes the old objects out of the grid at once.
        if (FormationGrid.transform.childCount > 0)
        {
            for (int iChildIndex = 0; iChildIndex < FormationGrid.transform.childCount; iChildIndex++)
            {
                Transform child = FormationGrid.transform.GetChild(iChildIndex);
                GameObject.Destroy(child.gameObject);
            }
            FormationGrid.transform.DetachChildren();
        }
        base.onCloseComplete();

    }


    public void registerChallengeClick(OnEvent buttonChallengeClick)
    {
        this.buttonChallengeClick = buttonChallengeClick;
    }

    public void registerCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    private void onChallengeClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        // The click argument is not passed on; this callback always receives null.
        if (buttonChallengeClick != null) { buttonChallengeClick(null); }
        Debug.Log("onChallengeClick");
        

    }

    private void onCloseClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null) { buttonCloseClick(null); }
        Debug.Log("onCloseClick");


    }


    public void setRankName(string name) {
        LabelRankName.text = name;


    }


    public void setRank(string rank) {
        LabelRank.text = rank;


    }

    public void setPower(string power) {
        LabelPower.text = power;


    }
    public void setLevel(string level) {
        LabelLV.text = level;
    }
    public void setName(string name) {
        LabelName.text = name;
    }

    /// <summary>
    /// Takes over the given objects by reparenting each into the grid. The next updateFormation or
    /// onCloseComplete destroys them along with any other grid children. For a list of three, the
    /// grid ends with exactly those three.
    /// </summary>
    public void updateFormation(List<GameObject> children) {
        if (FormationGrid.transform.childCount > 0)
        {
            for (int iChildIndex = 0; iChildIndex < FormationGrid.transform.childCount; iChildIndex++)
            {
                Transform child = FormationGrid.transform.GetChild(iChildIndex);
                GameObject.Destroy(child.gameObject);
            }
            FormationGrid.transform.DetachChildren();
        }

        foreach (GameObject go in children)
        {
            go.transform.parent = FormationGrid.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            // This position is only a starting point, because setting repositionNow makes the grid
            // lay out its children.
            go.transform.localPosition = new Vector3(0,3000,0);
        }
        FormationGrid.repositionNow = true;




    }

    /// <summary>
    /// icon must not be null. Only the first existing child is destroyed; any further children are
    /// detached without being destroyed.
    /// </summary>
    public void setIcon(GameObject icon) {
        if (IconPos.transform.childCount > 0)
        {
            Object.Destroy(IconPos.transform.GetChild(0).gameObject);
        }
        IconPos.transform.DetachChildren();
        icon.transform.parent = IconPos.transform;
        icon.transform.localPosition = Vector3.zero;
        icon.transform.localScale = new Vector3(1, 1, 1);
    }





}
