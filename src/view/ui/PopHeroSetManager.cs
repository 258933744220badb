/*
 * Opens a small hero action popup at a given position and shows the hero's name, level and
 * calculated power. open reads five positional arguments (the set, cancel and change callbacks, a
 * position and the hero object) before it requests the prefab, so onInstantiated can place the
 * window and fill it. Each of the set, change and cancel buttons closes the popup and then passes
 * the stored hero object, not the click argument, to its callback.
 */
using UnityEngine;

using utils;
using model;
using ui;
using model.hero;

namespace view.ui
{
public class PopHeroSetManager : PopManager
{
	protected const string UI_PREFAB = "PopHeroSetMenu";
	
    protected PopHeroSetMenu menu;
    protected GameObject window;
	
	protected OnEvent setCallBack;
	protected OnEvent cancelCallBack;
    protected OnEvent changeCallBack;

    protected Vector3 position = Vector3.zero;
    public Transform parent;
	protected object heroObject; //! the object of hero
    private Configuration config;
	
	public PopHeroSetManager()
	{}
	
    private void onOpenCompleted(GameObject go)
    {
    }
	private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopHeroSetMenu>();
            menu.registSetClick(onSetClick);
            menu.registChangeClick(onChangeClick);
            menu.registCancelClick(onCancelClick);
            menu.registCloseClick(close);
            // Placed after the buttons are wired and before initData, using the position given to
            // open or else Vector3.zero.
            this.window.transform.position = position;
            initData();
        }
    }

    /*!
     * \brief
     * registed onset event, set hero or equip into target.
     * \param arg
     * hero container.
     */
    private void onSetClick(object arg)
    {
        close(null);
        if (setCallBack != null)
            setCallBack(heroObject);
    }
    /*!
     * \brief
     * unload the hero or equip from squad.
     * \param arg
     * hero container.
     */
    private void onCancelClick(object arg)
    {
        close(null);
		if(cancelCallBack != null)
			cancelCallBack(heroObject);
    }
    /*!
     * \brief
     * registed onchange event, change the hero or equip of target.
     * \param arg
     * hero container.
     */
    private void onChangeClick(object arg)
    {
        close(null);
        if (changeCallBack != null)
            changeCallBack(heroObject);
    }
    /*!
     *\brief
     * init the icon data.
     */
    private void initData()
    {
		if(heroObject != null && menu != null)
		{
			// heroObject must be a HeroContainer; the cast throws for any other type.
			HeroContainer hero = (HeroContainer)heroObject;
			menu.setHeroName(hero.Hero.Data.Name);
			menu.setHeroLv(hero.Hero.Level);

            int power = CYMEZO.Game.Calculation.Instance().CalculateHeroPower(hero.Hero);
			menu.setPower(power);
		}
    }

    public override void open(System.Object arg)
    {
        // config is loaded even when arg is null, but without arguments the method returns before
        // it opens any UI.
        config = CYMEZO.UIData.UIDataManager.getInstance().getConfig();

        if (arg == null)
            return;
        // Expects an object array of at least five entries. A null entry keeps the current field
        // value.
        object[] args = (object[])arg;
        if (args[0] != null)
            setCallBack = (OnEvent)args[0];
        if (args[1] != null)
            cancelCallBack = (OnEvent)args[1];
        if (args[2] != null)
            changeCallBack = (OnEvent)args[2];
        if (args[3] != null)
            position = (Vector3)args[3];
        if (args[4] != null)
            heroObject = args[4];

        UIManager.getInstance().openUI(UI_PREFAB, onOpenCompleted, onInstantiated, anchor);
    }

    public override void destory(System.Object arg)
    {
        if (menu != null)
            menu.close();
        GameObject.Destroy(gameObject);
    }
}
}
