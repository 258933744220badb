/*
 * Opens the arena rule popup with a title and description looked up in LanguageCache by the two
 * key fields.
 */
using UnityEngine;
using ui;

public class UIButtonRuleControl : MonoBehaviour
{

    public string title_zh;
    public string desc_zh;

    //window打开
    private void onRuleClick(object arg)
    {

        RuleTxt rule = new RuleTxt(LanguageCache.Get(title_zh), LanguageCache.Get(desc_zh));

        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/arenaRuleControl", rule, false, false);
    }
}
