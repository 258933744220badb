/*
 * Test harness that opens "UIBarrackMenu" under parent one second after Start by invoking init,
 * with isStart limiting it to one open. Once the window is instantiated, its UIOffMsgBox gets two
 * hero heads, a name and a text, and its UIPanel is pushed onto UIPopManager.
 */
using UnityEngine;
using ui;
using CYMEZO.Game;
using OBRONEX.BundleManager;

public class TestBarrackMenu : MonoBehaviour
{
    bool isStart = false;
    public Transform parent = null;
    GameObject window;
    // Use this for initialization
    void Start()
    {
        AssetBundleLoader.getInstance();
        UIManager uiMgr = UIManager.getInstance();
        // init is invoked by its name string, so renaming the method stops the delayed call
        // without a compile error.
        Invoke("init", 1.0f);
    }

    void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            UIOffMsgBox msgBox = this.window.GetComponent<UIOffMsgBox>();

            msgBox.setHeroHead("offHead_0", true);
            msgBox.setHeroHead("offHead_1", false);
            msgBox.setHeroName("haha");
            msgBox.setHeroTxt("hehe");

            UIPanel panel = this.window.GetComponent<UIPanel>();

            UIPopManager.getInstence().pushWindows(panel);
        }
    }

    void init()
    {
        if (!isStart)
        {
            isStart = true;
            UIManager.getInstance().openUI("UIBarrackMenu", onOpenCompleted, onInstantiated, parent);
        }
    }

    void onOpenCompleted(GameObject go)
    {

    }
}
