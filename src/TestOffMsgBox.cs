/*
 * Test harness that opens "UIOffMsgBox" under parent five seconds after Start, with isStart
 * allowing only one open. When the window is instantiated, it sets two hero heads, a name and a
 * text, then pushes the window's UIPanel onto UIPopManager.
 */
using UnityEngine;
using ui;
using CYMEZO.Game;
using OBRONEX.BundleManager;

public class TestOffMsgBox : MonoBehaviour
{
    bool isStart = false;
    public Transform parent = null;
    GameObject window;
    // Use this for initialization
    void Start()
    {
        AssetBundleLoader.getInstance();
        UIManager uiMgr = UIManager.getInstance();
        Invoke("init", 5.0f);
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
            UIManager.getInstance().openUI("UIOffMsgBox", onOpenCompleted, onInstantiated, parent);
        }
    }

    void onOpenCompleted(GameObject go)
    {

    }
}
