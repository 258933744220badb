/*
 * Shows short text tips through one panel that persists across scenes. GetInstance creates a
 * holder object carrying the component on first use. ShowTips finds the centre anchor under UIRoot
 * once, creates the panel if needed and parents it to that anchor. It then sets the text and
 * closes the panel if it is active.
 */
using UnityEngine;

public class TipsManager : MonoBehaviour {
    private const string MSG_PREFAB = "GUI/UIMessage/messageTips";
    private static GameObject _managerHolder;

    private UIAnchor uiCenter;
    private GameObject messagePanel;

    private TipsManager() {}

    public static TipsManager GetInstance() {
        if (_managerHolder == null) {
            _managerHolder = new GameObject();
            _managerHolder.name = "_tipsManager";
            _managerHolder.AddComponent<TipsManager>();
        }
        // Unity's null check is true for a destroyed holder, so a fresh one is built in that case.
        return _managerHolder.GetComponent<TipsManager>();
    }

    private void InitMessagePanel() {
        if (messagePanel == null) {
            messagePanel = Instantiate( Resources.Load( MSG_PREFAB ) ) as GameObject;
            // Kept across scene loads; it is reparented under the current centre anchor on every
            // call.
            DontDestroyOnLoad( messagePanel );
		}

		messagePanel.transform.parent = uiCenter.transform;
		messagePanel.transform.localScale = Vector3.one;
    }

    public void ShowTips(string tips){
		if(uiCenter == null){
			GameObject uiRoot = GameObject.Find("UIRoot");
			UIAnchor[] anchors = uiRoot.GetComponentsInChildren<UIAnchor>();
			// The first anchor whose side is Center is used.
			foreach(UIAnchor anchor in anchors){
				if(anchor.side == UIAnchor.Side.Center){
					uiCenter = anchor;
					break;
				}
			}
		}

		InitMessagePanel();

		messagePanel.GetComponent<MessageTip>().SetText(tips);
        HideMessagePanel();
    }

    private void HideMessagePanel() {
        if (messagePanel != null && messagePanel.activeSelf) {
            messagePanel.GetComponent<MessageTip>().Close();
        }
    }
}
