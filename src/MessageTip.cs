/*
 * Shows a text tip and hides it through its fade tweens. SetText makes the object active and
 * visible and sets the label. Close replays every UITweener on this object, and OnFadeOut
 * deactivates the object and detaches it from its parent.
 */
using UnityEngine;

public class MessageTip : MonoBehaviour
{

    public UILabel label;
    public EventDelegate callOnClose;
    public GameObject bg;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetText(string text)
    {
        if (!this.gameObject.activeSelf)
            this.gameObject.SetActive(true);

        // Resetting alpha undoes an earlier fade, so a reused tip becomes visible again.
        if (null != this.gameObject.GetComponent<UIPanel>())
            this.gameObject.GetComponent<UIPanel>().alpha = 1;

        this.label.text = text;
        bg.GetComponent<UIStretch>().enabled = true;
    }

    public void Close()
    {
        UITweener[] tweens = this.transform.GetComponents<UITweener>();
        foreach (UITweener t in tweens)
        {
            // Rewinding before playing makes each close run the tweens from their start.
            t.ResetToBeginning();
            t.Play();
        }
    }

    public void OnFadeOut()
    {
        this.gameObject.SetActive(false);
        // Detaching leaves the object without a parent until something re-parents it.
        this.gameObject.transform.parent = null;
    }
}
