/*
 * Shows one line of dialogue with a speaker portrait. Apply reads a DialogTask: one fixed id is
 * shown as a plain head sprite, and any other id is parsed into a mob id whose portrait is drawn
 * by a pooled HeroHeadComponent. The dialog type chooses which of four slots hold the portrait,
 * frame and text. Clicks go to the callback from RegistOnClick, and Close hands the portrait back
 * to the cache before destroying the dialog.
 */
using UnityEngine;
using System;
using DrasaNia.Framework;
using COTK.Models;

public class UIDailog : MonoBehaviour
{

    public UISprite head;
    public UILabel content;
    public UISprite frame;

    /// <summary>
    /// Portrait slots indexed by dialog type: 0 left-top, 1 right-top, 2 left-bottom, 3
    /// right-bottom; headTrans uses the same order.
    /// </summary>
    public Transform[] heroTrans;

    public Transform[] headTrans;
    public Transform[] frameTrans;
    public Transform[] contentTrans;

    private Action callBack;
    private HeroHeadComponent heroCom;

    // Use this for initialization
    void Start()
    {

    }

    public void Apply(DialogTask task)
    {
        this.content.text = task.content;
        // The previous line's portrait is hidden first, so a plain-sprite speaker does not show
        // it.
        if (this.heroCom != null)
        {
            this.heroCom.gameObject.SetActive(false);
        }

        if (task.characterID == "offHead_0")
        {
            this.head.enabled = true;
            this.head.spriteName = task.characterID;
        }
        else
        {
            UnityEngine.Debug.Log(task.characterID);
            // The mob id is the text after the first underscore, so "npc_12" gives 12; an id with
            // no underscore, or no number after it, throws.
            int mobID = int.Parse(task.characterID.Split('_')[1]);
            CYMEZO.Game.MobSource mobSource = SourceCache<CYMEZO.Game.MobSource>.GetSource(mobID);

            // With no source for the mob, no portrait is shown, because the earlier one was
            // already hidden.
            if (mobSource != null)
            {
                int icon = 1;
                if (mobSource.Icon != null)
                {
                    icon = int.Parse(mobSource.Icon);
                }
                this.head.enabled = false;

                Transform trans = null;

                switch (task.dialogType)
                {
                    case DialogType.CHARACTER_LEFT_CONTENT_TOP:
                        trans = this.heroTrans[0];
                        break;

                    case DialogType.CHARACTER_RIGHT_CONTENT_TOP:
                        trans = this.heroTrans[1];
                        break;

                    case DialogType.CHARACTER_LEFT_CONTENT_BOTTOM:
                        trans = this.heroTrans[2];
                        break;

                    case DialogType.CHARACTER_RIGHT_CONTENT_BOTTOM:
                        trans = this.heroTrans[3];
                        break;
                }

                // One HeroHeadComponent is taken from the cache per dialog and reused for later
                // lines, only moved to the new slot.
                if (this.heroCom == null)
                {
                    this.heroCom = ui.ComponentCache.GetInstance().Take<HeroHeadComponent>(trans.gameObject);
                }
                this.heroCom.transform.parent = trans;
                this.heroCom.transform.localPosition = Vector3.zero;
                this.heroCom.transform.localScale = Vector3.one;
                this.heroCom.gameObject.SetActive(true);

                // Only the name part is drawn on the portrait, plus its common background.
                model.hero.HeroContainer heroContainer = utils.HeroUtils.convertToHeroContainer(mobID);
                heroContainer.mobID = mobID;
                System.Collections.Generic.List<HeroHeadComponent.HeroHeadPart> heroParts = new System.Collections.Generic.List<HeroHeadComponent.HeroHeadPart>();
                heroParts.Add(HeroHeadComponent.HeroHeadPart.name);

                this.heroCom.setHeadWithArgs(heroContainer, heroParts);
                this.heroCom.commonBG.gameObject.SetActive(true);
            }
        }



        // The head goes to the slot on the speaker's side, while the frame and content take the
        // other index of the same pair (0 with 1, 2 with 3), which puts the text box on the
        // opposite side from the speaker.
        switch (task.dialogType)
        {
            case DialogType.CHARACTER_LEFT_CONTENT_TOP:
                this.head.transform.parent = this.headTrans[0];
                this.frame.transform.parent = this.frameTrans[1];
                this.content.transform.parent = this.contentTrans[1];
                break;

            case DialogType.CHARACTER_RIGHT_CONTENT_TOP:
                this.head.transform.parent = this.headTrans[1];
                this.frame.transform.parent = this.frameTrans[0];
                this.content.transform.parent = this.contentTrans[0];
                break;

            case DialogType.CHARACTER_LEFT_CONTENT_BOTTOM:
                this.head.transform.parent = this.headTrans[2];
                this.frame.transform.parent = this.frameTrans[3];
                this.content.transform.parent = this.contentTrans[3];
                break;

            case DialogType.CHARACTER_RIGHT_CONTENT_BOTTOM:
                this.head.transform.parent = this.headTrans[3];
                this.frame.transform.parent = this.frameTrans[2];
                this.content.transform.parent = this.contentTrans[2];
                break;
        }
        // Zeroing the local position after reparenting snaps each element onto its new slot.
        this.head.transform.localPosition = Vector3.zero;
        this.head.transform.localScale = Vector3.one;
        this.frame.transform.localPosition = Vector3.zero;
        this.content.transform.localPosition = Vector3.zero;
    }

    public void RegistOnClick(Action callBack)
    {
        this.callBack = callBack;
    }

    public void Click()
    {
        UIButtonTools.onButtonClick();
        if (this.callBack != null)
        {
            this.callBack();
        }
    }

    /// <summary>
    /// Returns the portrait to ComponentCache before this object is destroyed, so a later dialog
    /// can take it again.
    /// </summary>
    public void Close()
    {
        if (this.heroCom != null)
        {
            ui.ComponentCache.GetInstance().Pool<HeroHeadComponent>(this.heroCom.gameObject);
        }
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
