/*
 * Shows fragment progress as a slider fill and a "current/max" label; for example, 3 and 10 give
 * 0.3 and "3/10".
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class FragmentProgress : MonoBehaviour {

    public UILabel fragCountLabel;

	public void SetProgress(int currentCount, int maxCount) {
		// Multiplying by 1.0f forces float division.
		this.gameObject.GetComponent<UISlider> ().value = currentCount * 1.0f / maxCount;
        SetFragCount(string.Format("{0}/{1}", currentCount, maxCount));
	}

    private void SetFragCount (string text) 
    {
        if (fragCountLabel != null)
        {
            fragCountLabel.text = text;
        }
    }
}
