/*
 * Test harness that opens "UIBuilderMenu" under parent one second after Start, with isStart
 * allowing only one open. When the window is instantiated, its UIBuilderMenu receives three items
 * at indexes 0 to 2, the last carrying a gem cost.
 */
using UnityEngine;
using ui;
using CYMEZO.Game;
using model;
using OBRONEX.BundleManager;

public class TestBuilderMenu : MonoBehaviour
{
	bool isStart = false;
	public Transform parent = null;
	GameObject window;
	// Use this for initialization
	void Start()
	{
		AssetBundleLoader.getInstance();
		UIManager uiMgr = UIManager.getInstance();
		Invoke("init", 1.0f);
	}
	
	void onInstantiated(GameObject window)
	{
		this.window = window;
		if (this.window != null)
		{
			UIBuilderMenu menu = this.window.GetComponent<UIBuilderMenu>();
			menu.addMenuItem(0, "BMListitem_info");
			menu.addMenuItem(1, "BMListitem_collect");
			// The finish-now item is priced at 1000 GEM through a ResourceCost.
			menu.addMenuItem(2, "BMListitem_finishnow", new ResourceCost(GameResource.GEM, 1000));
		}
	}
	
	void init()
	{
		if (!isStart)
		{
			isStart = true;
			UIManager.getInstance().openUI("UIBuilderMenu", onOpenCompleted, onInstantiated, parent);
		}
	}
	
	void onOpenCompleted(GameObject go)
	{
		
	}
}
