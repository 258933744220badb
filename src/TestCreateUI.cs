/*
 * Keyboard test for opening two UI windows together. Holding A opens "generalBG" and "listExample"
 * under parent with one instantiation callback each, which store the created objects, and holding
 * S closes whichever objects were stored.
 */
using UnityEngine;
using ui;
using model;
using OBRONEX.BundleManager;

public class TestCreateUI : MonoBehaviour
{
    public Transform parent = null;
    GameObject list = null;
    GameObject bg;
    // Use this for initialization
    void Start()
    {
        AssetBundleLoader loader = AssetBundleLoader.getInstance();
        UIManager uiMgr = UIManager.getInstance();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void onComplete(GameObject go)
    {
        Debug.Log("openoveR");
    }

    void onInstantiated(GameObject window)
    {
        list = window;
    }

    void OnBGInstantiated(GameObject bg)
    {
        this.bg = bg;
    }

    void OnGUI()
    {
        // GetKey is true on every frame the key is held, and OnGUI can run several times per
        // frame, so holding A calls openUI repeatedly.
        if (Input.GetKey(KeyCode.A))
        {
            string[] uile = { "generalBG", "listExample" };
            OnInstantiateOver[] oiols = { onInstantiated, OnBGInstantiated };
            UIManager.getInstance().openUI(uile, onComplete, oiols, parent, true);
        }
        else if (Input.GetKey(KeyCode.S))
        {
            if (list != null)
            {
                list.GetComponent<UIComponent>().close();
            }
            if (bg != null)
            {
                bg.GetComponent<UIComponent>().close();
            }
        }
    }
}
