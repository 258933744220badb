/*
 * Fills in the arena power bar's two name labels and hands out its two thumb objects. Each of
 * these is found through a UIRefrence component on the same GameObject, whose objs list is indexed
 * by the slot constants below. Every call repeats the GetComponent lookup instead of keeping it.
 */
using UnityEngine;


public class UIArenaPowerBar : UIComponent
{
    private int index = 0;

    /// <summary>
    /// Slot positions in UIRefrence.objs. The objs list set on the object must follow this order,
    /// or the name labels and thumbs come from the wrong entries.
    /// </summary>
    protected static int MENU_PROGRASSBARSELF = 0;
    protected static int MENU_POSNAMESELF = 1;
    protected static int MENU_POSNAMEENEMY = 2;
    protected static int MENU_LABELENEMYNAME = 3;
    protected static int MENU_LABELSELFNAME = 4;
    protected static int MENU_PROGRASSBARENEMY = 5;
    protected static int MENU_THUMBSELF = 6;
    protected static int MENU_THUMBENEMY = 7;

    

    public void setNameSelfTxt( string name )
    {
        UIRefrence objReference = GetComponent<UIRefrence>();

        UILabel label = objReference.objs[MENU_LABELSELFNAME].GetComponent<UILabel>();
        label.text = name;
    }

    public void setNameEnemyTxt(string name)
    {
        UIRefrence objReference = GetComponent<UIRefrence>();
        
        UILabel label = objReference.objs[MENU_LABELENEMYNAME].GetComponent<UILabel>();

        label.text = name;
    }
    

    public GameObject getSelfThumb()
    {
        UIRefrence objReference = GetComponent<UIRefrence>();
        return objReference.objs[MENU_THUMBSELF];
    }

    public GameObject getEnemyThumb()
    {
        UIRefrence objReference = GetComponent<UIRefrence>();
        return objReference.objs[MENU_THUMBENEMY];
    }

    public float getSelfPower()
    {
        return 0f;
    }

    public float getEnemyPower()
    {
        return 0f;
    }

    public void updateSelfPower( float val )
    {
        
    }

    public void updateEnemyPower( float val )
    {

    }
}
